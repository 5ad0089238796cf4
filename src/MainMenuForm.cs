/*
 * Home screen of the menu procedure. On open it builds four stacked sections in a scroll content:
 * rooms under way, collect cards, rooms waiting on the competitor, and closed rooms. OffsetY then
 * positions them and sizes the content. Refresh, subscribed to GM.OnRefreshCallBack only while the
 * form is open, clears and rebuilds the same sections. The currency texts are rewritten every
 * frame. The mode buttons close this form and advance the ProcedureMenu received at init. The
 * currency buttons instead ask MainGameMenuForm to open its shop. With no lives, starting a game
 * goes through a rewarded ad whose close handler starts the game.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Resource;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class MainMenuForm : UGuiForm
    {
        [SerializeField]
        private GameObject m_TemplateMainmenuCard = null;
        [SerializeField]
        private GameObject m_NewGameBtn = null;
        [SerializeField]
        private GameObject m_MarathonGameBtn = null;
        [SerializeField]
        private GameObject m_DuelGameBtn = null;
        [SerializeField]
        private RectTransform m_ContentRTS = null;
        [SerializeField]
        private RectTransform m_PivotRTS = null;
        [SerializeField]
        private NodeData m_YourNodeData = null;
        [SerializeField]
        private NodeData m_CollectCardData = null;
        [SerializeField]
        private NodeData m_TheirNodeData = null;
        [SerializeField]
        private NodeData m_EndNodeData = null;
        [SerializeField]
        private Text m_LifeText = null;
        [SerializeField]
        private Text m_LifeTimeText = null;
        [SerializeField]
        private Text m_DimandText = null;
        [SerializeField]
        private Text m_CoinText = null;
        [SerializeField]
        private GameObject m_AddLifeBtn = null;
        [SerializeField]
        private GameObject m_AddDiamondBtn = null;
        [SerializeField]
        private GameObject m_AddCoinBtn = null;

        [SerializeField]
        private GameObject m_MyCardsBtn;

        [SerializeField]
        private GameObject m_MoreCardsBtn;

        /// <summary>
        /// Receives the PlayerItem returned by NodeData.Instance in each load callback, and is
        /// emptied together with the sections in ClearItems.
        /// </summary>
        private List<PlayerItem> m_PlayerItemList = new List<PlayerItem>();

        private ProcedureMenu m_ProcedureMenu = null;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // The explicit cast throws for a userData of another type. A null userData only logs a
            // warning here, while DoNewGame, OnClickMarathonGame and OnClickDuelGame later call
            // EnterNextProcedure on this field.
            m_ProcedureMenu = (ProcedureMenu)userData;
            if (m_ProcedureMenu == null)
            {
                Log.Warning("ProcedureMenu is invalid when open MainMenuForm.");
            }

            // These listeners are registered at init rather than in OnOpen, so they are not added
            // again on each open.
            EventTriggerListener.Get(m_NewGameBtn).AddClick(OnClickNewGame);
            EventTriggerListener.Get(m_MarathonGameBtn).AddClick(OnClickMarathonGame);
            EventTriggerListener.Get(m_DuelGameBtn).AddClick(OnClickDuelGame);

            EventTriggerListener.Get(m_AddLifeBtn).AddClick(OnClickAddLife);
            EventTriggerListener.Get(m_AddDiamondBtn).AddClick(OnClickAddDiamond);
            EventTriggerListener.Get(m_AddCoinBtn).AddClick(OnClickAddCoin);

            EventTriggerListener.Get(m_MyCardsBtn).AddClick(ClickMyCardsBtn);

            EventTriggerListener.Get(m_MoreCardsBtn).AddClick(ClickMoreCardsBtn);

            m_PlayerItemList.Clear();
        }

        private void ClickMyCardsBtn(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.PreviewHaveCardForm);
        }

        private void ClickMoreCardsBtn(GameObject go)
        {
            GameEntry.UI.OpenUIForm(UIFormId.CardShopForm);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            GameEntry.GM.ClearRoomNull();

            // The creation calls must run before OffsetY, which reads each section's IsActive and
            // PanelHeight. Item counts are taken when loads are requested, not in the callbacks,
            // so the heights are already set when OffsetY runs.
            CreateYourItems();
            CreateCollectCard();
            CreateTheirItems();
            CreateEndItems();

            OffsetY();
            SetCurrency();

            // Removed again in OnClose, which keeps one subscription per open period.
            GameEntry.GM.OnRefreshCallBack += Refresh;
            GameEntry.Reporter.HomeShow();
            // Invoke finds the method by its name string, so renaming DelaySetCurrentComp or
            // DelaySubscribeAds breaks these calls without a compile error.
            Invoke("DelaySetCurrentComp", 0.2f);
            // The ad close handler is attached only after FadeTime. CancelInvoke in OnClose stops
            // it from being attached if the form closes sooner.
            Invoke("DelaySubscribeAds", FadeTime);
        }

        private void DelaySubscribeAds()
        {
            NORDETRARewardsAds.onCloseHandler += RewardAdOnShowFinish;
        }

        private void DelaySetCurrentComp()
        {
            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.SetCurrentComp(this);
            }
        }


        protected override void OnClose(object userData)
        {
            // A delayed call still pending would act for the closed form.
            CancelInvoke();
            // Removing a handler that was never added does nothing in C#, so closing before
            // FadeTime is harmless.
            NORDETRARewardsAds.onCloseHandler -= RewardAdOnShowFinish;
            ClearItems();

            GameEntry.GM.OnRefreshCallBack -= Refresh;
            base.OnClose(userData);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Runs every frame so the life countdown text keeps ticking while the menu is shown.
            SetCurrency();
        }

        private void OnClickNewGame(GameObject go)
        {
            // NextGuide runs on every click, before the life check.
            GameEntry.GM.NextGuide();
            // With fewer than one life the game does not start here. If the rewarded ad for slot
            // "51005" is ready it is played, and RewardAdOnShowFinish starts the game after a
            // rewarded close. Otherwise a warning dialog is opened.
            if (GameEntry.GM.PlayerInfo.Life < 1)
            {
                if (GameEntry.AdsMgr.RewardAdsIsReady("51005"))
                {
                    GameEntry.AdsMgr.PlayRewardAds("51005");

                }
                else
                {
                    GameEntry.UI.OpenUIForm(UIFormId.DialogForm, new DialogParams()
                    {
                        Mode = 1,
                        Title = GameEntry.Localization.GetString("Dialog.Warning"),
                        Message = GameEntry.Localization.GetString("Dialog.LifeShortage")
                    });
                }
                return;
            }
            DoNewGame();
            GameEntry.Reporter.BattleModeClick();
        }

        /// <summary>
        /// Shared by the button path and the ad reward path. It closes this form, advances the
        /// procedure, opens SelectModeForm and closes MainGameMenuForm if it is open. No life is
        /// spent in this file.
        /// </summary>
        private void DoNewGame()
        {
            Close();
            m_ProcedureMenu.EnterNextProcedure();

            GameEntry.UI.OpenUIForm(UIFormId.SelectModeForm);

            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.Close();
            }
        }

        /// <summary>
        /// Unlike DoNewGame, this closes MainGameMenuForm before advancing the procedure and makes
        /// no life check. The room returned by StartMarathonGame goes to MarathonModeForm with
        /// IsNormal set.
        /// </summary>
        private void OnClickMarathonGame(GameObject go)
        {
            Close();
            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.Close();
            }
            m_ProcedureMenu.EnterNextProcedure();

            RoomData room = GameEntry.GM.StartMarathonGame();

            GameEntry.UI.OpenUIForm(UIFormId.MarathonModeForm, new MarathonParams()
            {
                IsNormal = true,
                RoomData = room
            });

            GameEntry.Reporter.SoloClick();
        }

        private void OnClickDuelGame(GameObject go)
        {
            Close();
            m_ProcedureMenu.EnterNextProcedure();
            GameEntry.UI.OpenUIForm(UIFormId.SelectDuelForm);
        }

        /// <summary>
        /// Each of the three currency buttons closes the menu and passes OpenShop a different
        /// argument: 1, 2 or 3. If MainGameMenuForm is not open, the menu only closes.
        /// </summary>
        private void OnClickAddLife(GameObject go)
        {
            Close();
            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.OpenShop(1);
            }
        }

        private void OnClickAddDiamond(GameObject go)
        {
            Close();
            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.OpenShop(2);
            }
        }

        private void OnClickAddCoin(GameObject go)
        {
            Close();
            MainGameMenuForm mainGameMenuForm = GameEntry.UI.GetUIForm(UIFormId.MainGameMenuForm) as MainGameMenuForm;
            if (mainGameMenuForm != null)
            {
                mainGameMenuForm.OpenShop(3);
            }
        }

        /// <summary>
        /// The signature matches OnRefreshCallBack, and userData is ignored. Clearing first keeps a
        /// rebuild from adding a second copy of every row.
        /// </summary>
        public void Refresh(object userData)
        {
            ClearItems();

            CreateYourItems();
            CreateCollectCard();
            CreateTheirItems();
            CreateEndItems();

            OffsetY();
            SetCurrency();
        }

        /// <summary>
        /// Lists rooms in the UnderWay state. CreateTheirItems and CreateEndItems repeat the same
        /// pattern for WaitingCompetr and CloseRoom rooms.
        /// </summary>
        private void CreateYourItems()
        {
            int itemCount = 0;
            m_YourNodeData.SetItemHeight(150);
            for (int i = 0; i < GameEntry.GM.RoomList.Count; i++)
            {
                if (GameEntry.GM.RoomList[i].CurRoomState == RoomStateType.UnderWay)
                {
                    // The room travels as the loader's userData and is cast back in the callback.
                    // The callback does not use i, whose value has moved on by the time an
                    // asynchronous load completes.
                    ResourceUtility.LoadUIItem("PlayerItem", delegate (GameObject go, object userData)
                    {
                        m_PlayerItemList.Add(m_YourNodeData.Instance(go, (RoomData)userData, this));
                    },
                                                GameEntry.GM.RoomList[i]);
                    itemCount++;
                }
            }

            // SetPanelHeight receives the row count. A section with no matching rooms is hidden,
            // which OffsetY then treats as zero height.
            m_YourNodeData.SetPanelHeight(itemCount);
            m_YourNodeData.SetActive(itemCount > 0);
        }

        private void CreateCollectCard()
        {
            // Cards are created synchronously from the template in the scene. The section is sized
            // as a single 300-high row whatever the array length, and it is never hidden here.
            m_CollectCardData.SetItemHeight(300);
            for (int i = 0; i < GameEntry.GM.CollectCardArray.Length; i++)
            {
                m_CollectCardData.Instance(m_TemplateMainmenuCard, GameEntry.GM.CollectCardArray[i], this);
            }

            m_CollectCardData.SetPanelHeight(1);
        }

        private void CreateTheirItems()
        {
            int itemCount = 0;
            m_TheirNodeData.SetItemHeight(150);
            for (int i = 0; i < GameEntry.GM.RoomList.Count; i++)
            {
                if (GameEntry.GM.RoomList[i].CurRoomState == RoomStateType.WaitingCompetr)
                {
                    ResourceUtility.LoadUIItem("PlayerItem", delegate (GameObject go, object userData)
                    {
                        m_PlayerItemList.Add(m_TheirNodeData.Instance(go, (RoomData)userData, this));
                    }, 
                        
                        GameEntry.GM.RoomList[i]);
                    itemCount++;
                }
            }

            m_TheirNodeData.SetPanelHeight(itemCount);
            m_TheirNodeData.SetActive(itemCount > 0);
        }

        private void CreateEndItems()
        {
            int itemCount = 0;
            m_EndNodeData.SetItemHeight(150);
            for (int i = 0; i < GameEntry.GM.RoomList.Count; i++)
            {
                if (GameEntry.GM.RoomList[i].CurRoomState == RoomStateType.CloseRoom)
                {
                    ResourceUtility.LoadUIItem("PlayerItem", delegate (GameObject go, object userData)
                    {
                        m_PlayerItemList.Add(m_EndNodeData.Instance(go, (RoomData)userData, this));
                    },
                            GameEntry.GM.RoomList[i]);
                    itemCount++;
                }
            }

            m_EndNodeData.SetPanelHeight(itemCount);
            m_EndNodeData.SetActive(itemCount > 0);
        }

        private void OffsetY()
        {
            // A hidden section adds no offset. For example, if the under-way panel is 300 high and
            // the card panel 300, the waiting section starts at 600, and the closed section starts
            // at 600 plus the waiting panel only when that panel is active.
            float yourItemsPanelHeight = m_YourNodeData.IsActive ? m_YourNodeData.PanelHeight : 0;
            float theirItemsPanelHeight = m_TheirNodeData.IsActive ? m_TheirNodeData.PanelHeight : 0;

            m_CollectCardData.SetOffsetY(yourItemsPanelHeight);
            m_TheirNodeData.SetOffsetY(yourItemsPanelHeight + m_CollectCardData.PanelHeight);
            m_EndNodeData.SetOffsetY(yourItemsPanelHeight + m_CollectCardData.PanelHeight + theirItemsPanelHeight);

            // Unlike the offsets, the content height adds all four PanelHeight values without
            // checking IsActive, plus the pivot's distance from the top.
            float contentHeight = Mathf.Abs(m_PivotRTS.anchoredPosition.y) + m_YourNodeData.PanelHeight + m_CollectCardData.PanelHeight + m_TheirNodeData.PanelHeight + m_EndNodeData.PanelHeight;
            // An x of 0 in sizeDelta leaves the width equal to the span between the anchors.
            m_ContentRTS.sizeDelta = new Vector2(0, contentHeight);
        }

        public void SetCurrency()
        {
            m_LifeText.text = GameEntry.GM.PlayerInfo.Life.ToString();
            // The countdown is shown only while lives are below MaxFreeLife.
            m_LifeTimeText.gameObject.SetActive(GameEntry.GM.PlayerInfo.Life < PlayerInfo.MaxFreeLife);
            m_LifeTimeText.text = TimerUtility.GetTime(GameEntry.GM.GetCountdown());
            m_DimandText.text = GameEntry.GM.PlayerInfo.Dimand.ToString();
            m_CoinText.text = GameEntry.GM.PlayerInfo.Coin.ToString();
        }

        private void ClearItems()
        {
            // The four node containers are cleared along with the list, so the next creation pass
            // starts from empty sections.
            m_YourNodeData.ClearRootItems();
            m_CollectCardData.ClearRootItems();
            m_TheirNodeData.ClearRootItems();
            m_EndNodeData.ClearRootItems();
            m_PlayerItemList.Clear();
        }

        private void RewardAdOnShowFinish(string slotId, bool isReward)
        {
            // Only a rewarded close of slot "51005" gives the life the start spends and starts a
            // game; other slots and unrewarded closes do nothing. The id must match the one in
            // OnClickNewGame.
            if (isReward)
            {
                if (slotId.Equals("51005"))
                {
                    // The added life replaces the one the ad stood in for, and then the game
                    // starts exactly as from the button.
                    GameEntry.GM.PlayerInfo.AddLife(1);
                    DoNewGame();
                }
            }
        }
    }
}
