using LitJson;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Its children are visible only while GM.GuideIndex equals m_Index. The object itself stays
    /// active, so Update keeps running and a later step shows once the guide reaches it.
    /// </summary>
    public class Guide : MonoBehaviour
    {
        [SerializeField]
        private int m_Index;
        
        private void Start()
        {
            Show(GameEntry.GM.GuideIndex == m_Index);
        }

        private void Update()
        {
            Show(GameEntry.GM.GuideIndex == m_Index);
        }

        private void Show(bool visible)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(visible);
            }
        }
    }
}
