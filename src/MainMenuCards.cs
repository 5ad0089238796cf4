/*
 * Drives one card slot on the main menu. SetData binds a CollectCardData and the owning
 * MainMenuForm, Init lays out the icon, flag and timer bar, and Update refreshes the countdown
 * text and fill each frame. A negative Id marks an empty slot waiting for a replacement card. A
 * click dispatches on that Id and the timer state: a finished timer grants the card's output, a
 * running one opens LookOverCardForm, and an empty slot opens SelectHaveCardForm or
 * PreviewHaveCardForm with this component as user data, so those forms can write back into the
 * slot.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class MainMenuCards : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon = null;
        [SerializeField]
        private Image m_Flag = null;
        [SerializeField]
        private Image m_TimeBar = null;
        [SerializeField]
        private Text m_Text = null;

        private CollectCardData m_CollectCardData;
        private MainMenuForm m_MainMenuForm;

        private void Awake()
        {
            // OnClickCard reads m_CollectCardData, so SetData must run before the card can be
            // clicked.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.gameObject), OnClickCard);
        }

        /// <summary>
        /// Reads m_CollectCardData every frame, so SetData must have been called before this
        /// component is enabled.
        /// </summary>
        private void Update()
        {
            //更新时间
            if (!m_CollectCardData.IsTimerFinish)
            {
                m_Text.text = m_CollectCardData.Timer.GetTime_HMS();
                m_TimeBar.fillAmount = m_CollectCardData.Progress;
            }
            else
            {
                // Once the timer is done, a placed card (Id >= 0) shows the collect label over a
                // full bar, while an empty slot shows the new-friends label over an empty bar.
                m_Text.text = m_CollectCardData.Id >= 0 ? GameEntry.Localization.GetString("MainMenu.Collect") : GameEntry.Localization.GetString("MainMenu.NewFriends");
                m_TimeBar.fillAmount   = m_CollectCardData.Id >= 0 ? 1 : 0;
            }

            //更新flag
            m_Flag.enabled = m_CollectCardData.IsTimerFinish;
        }

        /// <summary>
        /// Calls Init at once, so the visuals match the new data within the same call; mainMenuForm
        /// may be null, which only skips the currency refresh after collecting.
        /// </summary>
        public void SetData(CollectCardData cardData, MainMenuForm mainMenuForm)
        {
            m_CollectCardData = cardData;
            m_MainMenuForm      = mainMenuForm;
            Init();
        }

        private void OnClickCard(GameObject go)
        {
            // Id = -1则是替换上去的，否则是之前卡
            if (m_CollectCardData.Id >= 0)
            {
                // 正计时，需要收集
                if (m_CollectCardData.IsTimerFinish)
                {
                    Log.Info("收集 1生命2钻石3金币");
                    // OutputType picks the reward: 1 adds lives, 2 diamonds and 3 coins, each by
                    // OutputNum; any other value grants nothing but still reaches SelectCard.
                    if (m_CollectCardData.DRCollectCard.OutputType == 1)
                    {
                        GameEntry.GM.PlayerInfo.AddLife(m_CollectCardData.DRCollectCard.OutputNum);
                    }
                    else if (m_CollectCardData.DRCollectCard.OutputType == 2)
                    {
                        GameEntry.GM.PlayerInfo.AddDimand(m_CollectCardData.DRCollectCard.OutputNum);
                    }
                    else if (m_CollectCardData.DRCollectCard.OutputType == 3)
                    {
                        GameEntry.GM.PlayerInfo.AddCoin(m_CollectCardData.DRCollectCard.OutputNum);
                    }

                    if (m_MainMenuForm != null)
                    {
                        m_MainMenuForm.SetCurrency();
                    }
                    
                    m_CollectCardData.SelectCard();
                }
                else//正在计时，则查看详情，或者替换
                {
                    Log.Info("查看详情，或者替换");
                    GameEntry.UI.OpenUIForm(UIFormId.LookOverCardForm, this);
                }
            }
            else //进行替换
            {
                Log.Info("替换");
                
                //有没有card替换
                bool hasUnplacedCard = false;
                // The slot can be filled only if some owned card is not already on the main menu.
                // For example, owned ids 1, 2 and 5 with 1 and 2 in CollectCardArray leave 5
                // unplaced, so the select form opens; if every owned card is placed, the preview
                // form opens instead.
                var haveList = GameEntry.GM.GameAllCardsList.FindAll(x => x.IsHave);
                foreach (var item in haveList)
                {
                    if (!IsMainMenuCard(item.Id))
                    {
                        hasUnplacedCard = true;
                    }
                }
                
                if (hasUnplacedCard)
                {
                    GameEntry.UI.OpenUIForm(UIFormId.SelectHaveCardForm, this);
                }
                else
                {
                    GameEntry.UI.OpenUIForm(UIFormId.PreviewHaveCardForm, this);
                }
            }
        }

        /// <summary>
        /// Linear scan of CollectCardArray by Id; returns false when no entry has that id.
        /// </summary>
        private static bool IsMainMenuCard(int id)
        {
            foreach (var item in GameEntry.GM.CollectCardArray)
            {
                if (item.Id == id)
                    return true;
            }

            return false;
        }

        //初始化初赛页面应该显示的数据
        public void Init()
        {
            // The object name carries the Id, so an empty slot with Id -1 shows as "Card - -1" in
            // the hierarchy.
            this.gameObject.name = string.Format("Card - {0}", m_CollectCardData.Id);

            // 显示数据开始
            // Id小于0则是替换识别
            if (m_CollectCardData.Id < 0)
            {
                m_Flag.enabled       = false;
                m_TimeBar.fillAmount = 0f;
                // Hides the timer bar's parent container for an empty slot and returns before any
                // icon or flag sprite is loaded.
                m_TimeBar.transform.parent.gameObject.SetActive(false);
                return;
            }
            
            m_Flag.enabled = true;

            //图标
            ResourceUtility.LoadUISprite(m_CollectCardData.DRCollectCard.LightIconPath, m_Icon);
            m_Icon.transform.localScale = new Vector3(0.26f, 0.26f, 1f);

            //Flag
            ResourceUtility.LoadUISprite(GameEntry.GM.GetCurrencyPath(m_CollectCardData.DRCollectCard.OutputType), m_Flag, false);
            // The flag sprite comes from the currency path for the card's OutputType, so it
            // matches the reward granted on collect. Update then toggles only the Image's enabled
            // state, while this GameObject stays active.
            m_Flag.gameObject.SetActive(true);

            //时间
            m_TimeBar.fillAmount = m_CollectCardData.Progress;
            // Reactivates the timer container, which an earlier Init for an empty slot may have
            // hidden, because the same component is reinitialised when a card fills the slot.
            m_TimeBar.transform.parent.gameObject.SetActive(true);
            m_Text.text = m_CollectCardData.Timer.GetTime_HMS();
        }
        
        /// <summary>
        /// Exposes the bound data so forms opened with this component as user data can reinitialise
        /// the slot.
        /// </summary>
        public CollectCardData CollectCardData
        {
            get { return m_CollectCardData; }
        }
    }
}
