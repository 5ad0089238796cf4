using System.Collections.Generic;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// One section of the home screen's scroll content. Its items sit under m_Root: room rows
    /// stacked downwards one item height apart, cards side by side. The panel is as high as its
    /// rows, and SetOffsetY places it that far below the top of the content.
    /// </summary>
    public class NodeData : MonoBehaviour
    {
        private const float CardWidth = 240f;

        [SerializeField]
        private RectTransform m_Root = null;

        private List<GameObject> m_Items = new List<GameObject>();

        private int m_ItemHeight;

        private float m_PanelHeight;

        /// <summary>
        /// Height of the panel: the row count given to SetPanelHeight times the item height.
        /// </summary>
        public float PanelHeight
        {
            get
            {
                return m_PanelHeight;
            }
        }

        public bool IsActive
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public void SetItemHeight(int itemHeight)
        {
            m_ItemHeight = itemHeight;
        }

        public void SetPanelHeight(int count)
        {
            m_PanelHeight = count * m_ItemHeight;
            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, m_PanelHeight);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetOffsetY(float offsetY)
        {
            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -offsetY);
        }

        /// <summary>
        /// Takes a loaded room row into the next row of this section and gives it its room.
        /// </summary>
        public PlayerItem Instance(GameObject go, RoomData roomData, MainMenuForm mainMenuForm)
        {
            RectTransform rectTransform = AddItem(go);
            rectTransform.anchoredPosition = new Vector2(0f, -(m_Items.Count - 1) * m_ItemHeight);

            PlayerItem playerItem = go.GetOrAddComponent<PlayerItem>();
            playerItem.SetData(roomData, mainMenuForm);
            return playerItem;
        }

        /// <summary>
        /// Makes a card slot from the template, next to the section's other cards, and gives it
        /// its card.
        /// </summary>
        public MainMenuCards Instance(GameObject template, CollectCardData collectCardData, MainMenuForm mainMenuForm)
        {
            GameObject go = Object.Instantiate(template, m_Root);
            go.SetActive(true);
            RectTransform rectTransform = AddItem(go);
            rectTransform.anchoredPosition = new Vector2((m_Items.Count - 1) * CardWidth, 0f);

            MainMenuCards mainMenuCards = go.GetOrAddComponent<MainMenuCards>();
            mainMenuCards.SetData(collectCardData, mainMenuForm);
            return mainMenuCards;
        }

        /// <summary>
        /// Destroys every item of this section.
        /// </summary>
        public void ClearRootItems()
        {
            foreach (GameObject item in m_Items)
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }

            m_Items.Clear();
        }

        private RectTransform AddItem(GameObject go)
        {
            go.transform.SetParent(m_Root, false);
            go.transform.localScale = Vector3.one;
            m_Items.Add(go);
            return (RectTransform)go.transform;
        }
    }
}
