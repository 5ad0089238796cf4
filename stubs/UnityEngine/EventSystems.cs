// Stand-in for Unity's UnityEngine.EventSystems (not the real engine): pointer handler interfaces; Engine.Click delivers them.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Marks a component that takes pointer events.
    /// </summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>
    /// Takes a click (press and release on the object).
    /// </summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>
    /// Takes a press.
    /// </summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>
    /// Takes a release.
    /// </summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// Takes the pointer entering (never sent by Engine.Click).
    /// </summary>
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>
    /// Takes the pointer leaving (never sent by Engine.Click).
    /// </summary>
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>
    /// The data of a pointer event; no position is tracked.
    /// </summary>
    public class PointerEventData
    {
    }
}
