using LitJson;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Visible only while GM.GuideIndex equals m_Index. Once the object is hidden, Unity stops
    /// calling Update, so it cannot show itself again.
    /// </summary>
    public class Guide : MonoBehaviour
    {
        [SerializeField]
        private int m_Index;
        
        private void Start()
        {
            gameObject.SetActive(GameEntry.GM.GuideIndex == m_Index);
        }

        private void Update()
        {
            gameObject.SetActive(GameEntry.GM.GuideIndex == m_Index);
        }
    }
}
