/*
 * Runs the classic-mode round screen. A turntable spin picks a subject, and a character panel then
 * lets the player play it or spin once more, through a reward ad when one is ready. Once enough
 * stars are gathered, a star-progress check switches to a subject-selection view. OnOpen reads the
 * RoomData passed in and subscribes to the turntable, the character panel and, after FadeTime,
 * reward-ad close events. OnClose removes all of these, so a reopened form holds one subscription
 * each. Entering a subject fetches a question, closes the panel and this form, and opens
 * AnswerForm.
 */
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class ClassicModeForm : UGuiForm
    {
        #region 通信数据
        /// <summary>
        /// 正常界面的数据
        /// </summary>
        [SerializeField]
        private GameObject m_NormalRoot;
        /// <summary>
        /// 选人界面的数据
        /// </summary>
        [SerializeField]
        private GameObject m_SelectRoot;

        [SerializeField]
        private Turntable m_Turntable;
        [SerializeField]
        private ShowCharacter m_ShowCharacter;
        [SerializeField]
        private WhatDoPlay m_WhatDoPlay;

        [SerializeField]
        private Button m_PointerBtn;
        /// <summary>
        /// Filled image whose fillAmount shows CurStarNum as a fraction of GlobalData.MaxStar.
        /// </summary>
        [SerializeField]
        private Image m_AnCrownFill;

        [SerializeField]
        private GameObject m_SelectEnterGameBtn;
        [SerializeField]
        private GameObject m_BackBtn;

        /// <summary>
        /// 金币购买按钮
        /// </summary>
        [SerializeField]
        private GameObject m_CoinBtn;

        /// <summary>
        /// 确认答案按钮
        /// </summary>
        [SerializeField]
        private GameObject m_AnswerBtn;

        /// <summary>
        /// 认输按钮
        /// </summary>
        [SerializeField]
        private GameObject m_GiveupBtn;

        /// <summary>
        /// 统计图表按钮
        /// </summary>
        [SerializeField]
        private GameObject m_StatisticsBtn;

        [SerializeField]
        private Text m_CoinText;
        [SerializeField]
        private Text m_AnswerText;
        [SerializeField]
        private Text m_Round;
        /// <summary>
        /// 玩家名字
        /// </summary>
        [SerializeField]
        private Text m_PlayerName;
        /// <summary>
        /// 对手名字
        /// </summary>
        [SerializeField]
        private Text m_OpponentName;

        /// <summary>
        ///玩家头像
        /// </summary>
        [SerializeField]
        private Image m_PlayerHead;
        /// <summary>
        /// 对手头像
        /// </summary>
        [SerializeField]
        private Image m_OpponentHead;
        /// <summary>
        /// 玩家头饰
        /// </summary>
        [SerializeField]
        private Image m_PlayerHeadwear;
        /// <summary>
        /// 对手头饰
        /// </summary>
        [SerializeField]
        private Image m_OpponentHeadwear;
        #endregion

        /// <summary>
        /// 收集图标
        /// </summary>
        [SerializeField]
        private Image[] m_PlayerCollectImage;
        /// <summary>
        /// Indexed in parallel with RoomData.OpponentCollect, just as m_PlayerCollectImage is with
        /// PlayerCollect.
        /// </summary>
        [SerializeField]
        private Image[] m_OpponentCollectImage;
        /// <summary>
        /// Coloured sprite per subject index, used where the collect count is non-zero;
        /// m_SubjectCharacterGray holds the grey ones for a zero count. Both arrays need at least
        /// as many entries as the collect arrays.
        /// </summary>
        [SerializeField]
        private Sprite[] m_SubjectCharacter;
        [SerializeField]
        private Sprite[] m_SubjectCharacterGray;
        /// <summary>
        /// 玩家收集用的toggle
        /// </summary>
        [SerializeField]
        private Toggle[] m_CollectToggles;

        /// <summary>
        /// 当前数据
        /// </summary>
        private RoomData m_RoomData;
        /// <summary>
        /// 收集的科目
        /// </summary>
        private SubjectType m_SelectedSubjectType;

        /// <summary>
        /// Set when the player takes the extra spin. OnFinishCallback reads it to hide the again
        /// button, and Classic_Init clears it on every open, so each visit offers one extra spin.
        /// </summary>
        private bool m_AnotherChanceUsed;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            m_PointerBtn.onClick.AddListener(ClickPointer);

            // Each toggle reports a fixed subject, while Classic_Init converts index i straight to
            // SubjectType. Both mappings therefore rely on the same index order.
            m_CollectToggles[0].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.Geography); });
            m_CollectToggles[1].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.Science); });
            m_CollectToggles[2].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.History); });
            m_CollectToggles[3].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.Sports); });
            m_CollectToggles[4].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.Art); });
            m_CollectToggles[5].onValueChanged.AddListener((bool IsOn) => { OnValueChangeCollect(IsOn, SubjectType.Entertainment); });

            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_SelectEnterGameBtn), OnClickSelectEnterGameBtn);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_BackBtn), OnClickBack);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_CoinBtn), OnClickCoin);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AnswerBtn), OnClickRightAnswer);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_StatisticsBtn), OnClickStatistics);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_GiveupBtn), OnClickGiveup);
        }

        /// <summary>
        /// 界面打开
        /// </summary>
        /// <param name="userData"></param>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // This RoomData drives every view below; Classic_Init and Classic_ProgressFill read it
            // directly.
            m_RoomData = (RoomData)userData;
            if (m_RoomData == null)
            {
                Log.Warning("RoomData is invalid when open ClassicModeForm.");
            }

            // Subscribed on every open and removed in OnClose, so each callback fires once per
            // event even though the form instance is reused.
            m_Turntable.SubOnFinishCallback(OnFinishCallback);
            m_ShowCharacter.SubOnAgainChance(OnAgainChance);
            m_ShowCharacter.SubOnEnterGame(OnEnterGame);

            // Classic_Init runs first so the toggles and m_SelectedSubjectType are in place before
            // Classic_ProgressFill may show the selection view, whose enter button uses that
            // subject.
            Classic_Init();

            Classic_ProgressFill();

            GameEntry.Reporter.ClassicShow();

            // Reward-ad close events are only handled once FadeTime has passed since opening.
            // OnClose cancels the delayed call or removes the handler again.
            Invoke("DelaySubscribeAds", FadeTime);
        }

        /// <summary>
        /// Called by name through Invoke in OnOpen, so renaming this method means changing that
        /// string too.
        /// </summary>
        private void DelaySubscribeAds()
        {
            NORDETRARewardsAds.onCloseHandler += RewardAdOnShowFinish;
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        /// <param name="userData"></param>
        protected override void OnClose(object userData)
        {
            // A close within FadeTime cancels the delayed subscription.
            CancelInvoke();
            // Removing a handler that was never added, as when the form closes within FadeTime,
            // leaves the event unchanged.
            NORDETRARewardsAds.onCloseHandler -= RewardAdOnShowFinish;
            m_Turntable.UnSubCallback(OnFinishCallback);
            m_ShowCharacter.UnSubOnAgainChance(OnAgainChance);
            m_ShowCharacter.UnSubOnEnterGame(OnEnterGame);
            base.OnClose(userData);
        }

        #region CallBack
        /// <summary>
        /// 转盘的回调
        /// </summary>
        private void ClickPointer()
        {
            // Uses Unity's object bool test, so the spin is skipped when the turntable is missing
            // or destroyed.
            if (m_Turntable)
            {
                // Advances the guide step on every spin, including the extra spin granted after an
                // ad.
                GameEntry.GM.NextGuide();
                // The random index is cast straight to SubjectType. Whatever value it lands on
                // goes to OnFinishCallback once the wheel stops, where SubjectType.Random is
                // treated separately.
                SubjectType subject = (SubjectType)Utility.Random.GetRandom(0, 7);
                m_Turntable.SpinTo(subject);

                SoundExtension.PlayUISound(GameEntry.Sound, 10006);
                GameEntry.Reporter.ClassicRotateClick();
            }
        }

        /// <summary>
        /// 转盘回调
        /// </summary>
        private void OnFinishCallback(SubjectType subjectType)
        {
            // A Random result skips the character panel and opens the selection view, with
            // ChooseCharacter recorded in the room.
            if (subjectType == SubjectType.Random)
            {
                Classic_Choose(GameSelectCharacterType.ChooseCharacter);
                return;
            }
            if (m_ShowCharacter)
            {
                m_ShowCharacter.OpenForm(subjectType);
                // Before the extra spin, the again button and the side enter button show; after
                // it, only the centre enter button does.
                m_ShowCharacter.HaveAnotherChance(!m_AnotherChanceUsed);
            }
        }
        /// <summary>
        /// 再来一次的回调
        /// </summary>
        private void OnAgainChance()
        {
            // Marked as used before any ad plays, so the next character panel in this visit hides
            // the again button whatever the ad's outcome.
            m_AnotherChanceUsed = true;
            // With an ad ready, the new spin happens later in RewardAdOnShowFinish if the ad
            // closes with a reward. With none ready, the player spins again at once.
            if (GameEntry.AdsMgr.RewardAdsIsReady("51002"))
            {
                GameEntry.AdsMgr.PlayRewardAds("51002");
            }
            else
            {
                ClickPointer();
            }
        }

        /// <summary>
        /// toggle选择的回调
        /// </summary>
        /// <param name="IsOn"></param>
        /// <param name="subjectType"></param>
        private void OnValueChangeCollect(bool IsOn, SubjectType subjectType)
        {
            // Only switching on records a subject and off events are ignored, so the most recent
            // toggle turned on decides what the select button enters.
            if (IsOn)
            {
                SoundExtension.PlayUISound(GameEntry.Sound, 10001);
                m_SelectedSubjectType = subjectType;
            }
        }
        /// <summary>
        /// 自动从转盘或选中的toggle自动选择为答题
        /// </summary>
        /// <param name="subjectType"></param>
        private void OnEnterGame(SubjectType subjectType, bool isSelect)
        {
            // Closes the character panel and this form before AnswerForm opens, so neither stays
            // over the answer screen.
            GameEntry.GM.NextGuide();
            DRQuestionQueue question = GameEntry.GM.Question(subjectType);

            m_ShowCharacter.Close(false);
            Close();
            GameEntry.UI.OpenUIForm(UIFormId.AnswerForm, new AnswerData(question, false));
        }
        /// <summary>
        /// 返回主界面
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBack(GameObject go)
        {
            DoBack();
            SoundExtension.PlayUISound(GameEntry.Sound, 10002);
        }

        /// <summary>
        /// 返回主界面
        /// </summary>
        private void DoBack()
        {
            // The room is cleared before the procedure moves on, and the procedure is only
            // advanced when one is current.
            Close();
            GameEntry.GM.ClearRoomNull();
            ProcedureGame procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
        }

        /// <summary>
        ///自选科目进入游戏
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSelectEnterGameBtn(GameObject go)
        {
            OnEnterGame(m_SelectedSubjectType, true);
        }
        /// <summary>
        /// 购买金币（钱）
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCoin(GameObject go)
        {
            Log.Info("弹出购买广告");
            // The AdvertiseForm shows localized coin texts. Both its confirm and cancel handlers
            // only log and hide the character panel.
            GameEntry.UI.OpenUIForm(UIFormId.AdvertiseForm, new AdvertiseParams
            {
                Mode = AdvertiseType.PurchaseCoin,

                Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinTitle"),
                Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinMessage"),
                ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinConfirm"),
                IsVideoIconActive = false,

                OnClickConfirm = () =>
                {
                    Log.Warning("观看广告");
                    m_ShowCharacter.Close(false);
                },
                OnClickCancel = () =>
                {
                    Log.Warning("取消");
                    m_ShowCharacter.Close(false);
                }
            });
        }

        /// <summary>
        /// 购买正确答案
        /// </summary>
        /// <param name="go"></param>
        private void OnClickRightAnswer(GameObject go)
        {
            Log.Info("弹出购买广告");
            // Same flow as OnClickCoin with the correct-answer texts. Either outcome only logs and
            // hides the character panel.
            GameEntry.UI.OpenUIForm(UIFormId.AdvertiseForm, new AdvertiseParams
            {
                Mode = AdvertiseType.PurchaseRightAnswer,

                Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrect"),
                Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrectMessage"),
                ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrectConfirm"),
                IsVideoIconActive = false,

                OnClickConfirm = () =>
                {
                    Log.Warning("观看广告");
                    m_ShowCharacter.Close(false);
                },
                OnClickCancel = () =>
                {
                    Log.Warning("取消");
                    m_ShowCharacter.Close(false);
                }
            });
        }

        /// <summary>
        /// 打开统计图标
        /// </summary>
        /// <param name="go"></param>
        private void OnClickStatistics(GameObject go)
        {
            // Passes this form's RoomData, so StatisticsForm reads this room's per-subject answer
            // counts.
            GameEntry.UI.OpenUIForm(UIFormId.StatisticsForm, m_RoomData);
        }

        /// <summary>
        /// 放弃游戏
        /// </summary>
        /// <param name="go"></param>
        private void OnClickGiveup(GameObject go)
        {
            // Nothing changes until the dialog is confirmed. On confirm, the give-up is recorded
            // on the player, the room is set to CloseRoom, this form closes and the current
            // ProcedureGame moves on.
            GameEntry.UI.OpenUIForm(UIFormId.DialogForm, new DialogParams()
            {
                Mode = 2,
                Title = GameEntry.Localization.GetString("Dialog.Warning"),
                Message = GameEntry.Localization.GetString("Dialog.GiveupGame"),
                OnClickConfirm = (object obj) =>
                {
                    GameEntry.GM.PlayerInfo.Giveup();
                    GameEntry.GM.SetCurRoomState(RoomStateType.CloseRoom);
                    Close();
                    ProcedureGame procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
                    if (procedure != null)
                    {
                        procedure.EnterNextProcedure();
                    }
                }
            });

            // The sound plays when the dialog opens, not on confirm.
            SoundExtension.PlayUISound(GameEntry.Sound, 10001);
        }
        #endregion

        /// <summary>
        /// 经典模式初始显示设置
        /// </summary>
        private void Classic_Init()
        {
            //初始选中收集角色
            for (int i = 0; i < m_RoomData.PlayerCollect.Length; i++)
            {
                // The first subject with a zero count is preselected. If no count is zero, no
                // toggle is turned on and m_SelectedSubjectType keeps its previous value.
                if (m_RoomData.PlayerCollect[i] == 0)
                {
                    m_CollectToggles[i].isOn = true;
                    m_SelectedSubjectType = (SubjectType)i;
                    break;
                }
            }

            #region 收藏状态
            //玩家收集
            for (int i = 0; i < m_RoomData.PlayerCollect.Length; i++)
            {
                // Only subjects with a zero count keep a visible toggle, so the player picks among
                // those alone; their image is grey, others coloured. m_CollectToggles,
                // m_PlayerCollectImage and both sprite arrays need at least PlayerCollect.Length
                // entries.
                m_CollectToggles[i].gameObject.SetActive(m_RoomData.PlayerCollect[i] == 0);//是否可选
                m_PlayerCollectImage[i].sprite = m_RoomData.PlayerCollect[i] == 0 ? m_SubjectCharacterGray[i] : m_SubjectCharacter[i];
            }
            //对手收集
            for (int i = 0; i < m_RoomData.OpponentCollect.Length; i++)
            {
                m_OpponentCollectImage[i].sprite = m_RoomData.OpponentCollect[i] == 0 ? m_SubjectCharacterGray[i] : m_SubjectCharacter[i];
            }
            #endregion

            ////轮|回合数
            m_Round.text = GameEntry.Localization.GetString("ClassicMode.xRound", m_RoomData.Round, GlobalData.MaxClassicRound);

            // The spin button accepts clicks only while the room is UnderWay.
            m_PointerBtn.interactable = m_RoomData.CurRoomState == RoomStateType.UnderWay;
            //hud层数据显示
            m_CoinText.text = GameEntry.GM.PlayerInfo.Coin.ToString();
            m_AnswerText.text = GameEntry.GM.PlayerInfo.CorrectAnswer.ToString();
            m_PlayerName.text = GameEntry.GM.PlayerInfo.PlayerName;
            m_OpponentName.text = m_RoomData.OpponentPlayer.PlayerName;
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(GameEntry.GM.PlayerInfo.PlayerHeadID), m_PlayerHead);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadPath(m_RoomData.OpponentPlayer.PlayerHeadID), m_OpponentHead);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(GameEntry.GM.PlayerInfo.PlayerHeadwearID), m_PlayerHeadwear);
            ResourceUtility.LoadUISprite(GameEntry.GM.GetHeadwearPath(m_RoomData.OpponentPlayer.PlayerHeadwearID), m_OpponentHeadwear);

            // Reset on each open, which gives every visit to this screen one extra spin.
            m_AnotherChanceUsed = false;
        }

        /// <summary>
        ///经典模式进度
        /// </summary>
        private void Classic_ProgressFill()
        {
            // The float cast avoids integer division. With 2 stars and a maximum of 3, the fill is
            // about 0.667 rather than 0; Image clamps anything above 1.
            m_AnCrownFill.fillAmount = (float)m_RoomData.CurStarNum / GlobalData.MaxStar;

            // Reaching the maximum leads to the selection view. Below it, the normal spin view is
            // shown and any earlier choose-or-steal choice in the room is reset to None.
            if (m_RoomData.CurStarNum >= GlobalData.MaxStar)
            {
                // When PlayerCollectNum() returns zero, choosing is forced without asking.
                if (m_RoomData.PlayerCollectNum() == 0)
                {
                    //都收集了，随机一个选择
                    Classic_Choose(GameSelectCharacterType.ChooseCharacter);
                }
                else
                {
                    // When IsRandom(50) is true, the choose view is forced. Otherwise a choice
                    // already stored in the room is replayed, and only an unset choice opens
                    // WhatDoPlay.
                    if (GlobalData.IsRandom(50))
                    {
                        //触发默认的选择
                        Classic_Choose(GameSelectCharacterType.ChooseCharacter);
                    }
                    else
                    {
                        //没有选择过才弹出选择界面
                        switch (m_RoomData.GameSelectCharacterType)
                        {
                            case GameSelectCharacterType.None:
                                // WhatDoPlay calls back into Classic_Choose or Classic_Steal,
                                // which store the choice in the room so a later reopen replays it.
                                m_WhatDoPlay.OpenForm(Classic_Choose, Classic_Steal);
                                break;
                            case GameSelectCharacterType.ChooseCharacter:
                                Classic_Choose(GameSelectCharacterType.ChooseCharacter);
                                break;
                            case GameSelectCharacterType.StealCharacter:
                                Classic_Steal(GameSelectCharacterType.StealCharacter);
                                break;
                        }
                    }
                }
            }
            else
            {
                m_RoomData.SelectOrSteal(GameSelectCharacterType.None);
                m_NormalRoot.SetActive(true);
                m_SelectRoot.SetActive(false);
            }
        }

        /// <summary>
        /// 选择角色
        /// </summary>
        private void Classic_Choose(GameSelectCharacterType type)
        {
            // Records the choice in the room before swapping the normal view for the selection
            // view; Classic_Steal does the same with its own type.
            m_RoomData.SelectOrSteal(type);

            m_NormalRoot.SetActive(false);
            m_SelectRoot.SetActive(true);
        }
        /// <summary>
        /// 盗取角色
        /// </summary>
        private void Classic_Steal(GameSelectCharacterType type)
        {
            m_RoomData.SelectOrSteal(type);

            m_NormalRoot.SetActive(false);
            m_SelectRoot.SetActive(true);
        }

        /// <summary>
        /// 广告监听
        /// </summary>
        /// <param name="slotId"></param>
        private void RewardAdOnShowFinish(string slotId, bool isReward)
        {
            // Only the reward slot used by OnAgainChance is handled. A rewarded close grants the
            // extra spin, and any other close of that slot leaves this screen through DoBack.
            if (isReward)
            {
                if (slotId.Equals("51002"))
                {
                    ClickPointer();
                }
            }
            else
            {
                if (slotId.Equals("51002"))
                {
                    DoBack();
                }
            }
        }
    }
}
