/*
 * Runs one quiz question screen that the classic, challenge, marathon and duel game modes share.
 * Opening or refreshing fills the title, the four answers, a header for the mode and the prop
 * buttons from an AnswerData, and OnUpdate then runs a countdown. A click, a prop or the timer
 * ends the question through AnswerSuccess or AnswerFailed. These record statistics, and one second
 * later ButtonMoveOutScreen hands off to what comes next in the mode: another question,
 * settlement, a second-chance ad offer or another form. m_IsChoose locks input and the countdown
 * once a result is in, and the close events of rewarded and interstitial ads feed back into the
 * classic and marathon follow-ups.
 */
using DG.Tweening;
using GameFramework;
using GameFramework.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MyGame
{
    public class AnswerForm : UGuiForm
    {
        /// <summary>
        /// The numeric values index m_ButtonStateSprites, so that array needs at least four sprites
        /// in this order. The same values are stored in m_AnswerButtonState.
        /// </summary>
        public enum ButtonState
        {
            Normal = 0,
            Failed,
            Success,
            Eliminate
        }
        /// <summary>
        /// Shown for every mode except duel; ShowDuelUI swaps it with m_DuelTopRoot.
        /// </summary>
        [SerializeField]
        private GameObject m_TopRoot;
        [SerializeField]
        private GameObject m_DuelTopRoot;
        /// <summary>
        /// Optional: InitAnswer checks it for null before setting the sprite for the subject.
        /// </summary>
        [SerializeField]
        private Image m_SubjectIcon;
        [SerializeField]
        private Text m_SubjectName;
        /// <summary>
        /// Both this and m_DuelCountDownTime get the same seconds text each frame, whichever one is
        /// visible.
        /// </summary>
        [SerializeField]
        private Text m_CountDownTime;
        [SerializeField]
        private Text m_AnswerTilet;
        [SerializeField]
        private Button m_AnswerA;
        [SerializeField]
        private Button m_AnswerB;
        [SerializeField]
        private Button m_AnswerC;
        [SerializeField]
        private Button m_AnswerD;
        [SerializeField]
        private Button m_BoringBtn;
        [SerializeField]
        private Button m_InterestingBtn;
        [SerializeField]
        private Button m_ContinueBtn;
        /// <summary>
        /// Holds the prop row. It slides down in the classic wrong-answer animation, and
        /// InitButtonPosition puts it back at the anchored origin.
        /// </summary>
        [SerializeField]
        private RectTransform m_DownProp;
        [SerializeField]
        private Button m_PropBoomBtn;
        [SerializeField]
        private Button m_PropChanceBtn;
        [SerializeField]
        private Button m_PropSkipBtn;
        [SerializeField]
        private Text m_PropBoomMoney;
        [SerializeField]
        private Text m_PropChanceMoney;
        [SerializeField]
        private Text m_PropSkipMoney;
        [SerializeField]
        private Text m_CoinNum;
        [SerializeField]
        private Text m_CorrectNum;
        /// <summary>
        /// Indexed by the int value of ButtonState: Normal, Failed, Success, Eliminate.
        /// </summary>
        [SerializeField]
        private Sprite[] m_ButtonStateSprites;
        /// <summary>
        /// Plays the sprite sequence for the right or wrong verdict. InitAnswer pauses and hides
        /// it, and AnswerSuccess and AnswerFailed swap in their sprites and rewind it.
        /// </summary>
        [SerializeField]
        private UISpriteAnimation m_EffectJudge;
        [SerializeField]
        private Sprite[] m_JudgeSuccessSprites;
        [SerializeField]
        private Sprite[] m_JudgeFailedSprites;
        [SerializeField]
        private Image m_PlayerIcon;
        [SerializeField]
        private Text m_PlayerNameText;
        [SerializeField]
        private Image m_OpponentIcon;
        [SerializeField]
        private Text m_OpponentNameText;
        [SerializeField]
        private Text m_DuelRound;
        [SerializeField]
        private Text m_DuelCountDownTime;
        /// <summary>
        /// Indexed by the int value of the question's Subject, so its order has to follow that
        /// enum.
        /// </summary>
        [SerializeField]
        private Sprite[] m_SubjectSprites;

        /// <summary>
        /// Label children of the four answer buttons, looked up once in OnInit.
        /// </summary>
        private Text m_AText;
        private Text m_BText;
        private Text m_CText;
        private Text m_DText;
        private AnswerData m_AnswerData;
        /// <summary>
        /// Set once the question has a result. It freezes the countdown in OnUpdate and blocks
        /// further answer clicks until InitAnswer clears it for the next question.
        /// </summary>
        private bool m_IsChoose;
        /// <summary>
        /// Counts down the seconds left for the current question. InitAnswer resets and starts it,
        /// and AnswerSuccess and AnswerFailed stop it.
        /// </summary>
        private TimerUtility m_Timer;
        private bool m_IsCorrect;
        /// <summary>
        /// Seconds left when the timer was last read in OnUpdate. ChallengeJumpADV uses it to work
        /// out how long the answer took.
        /// </summary>
        private int m_SurplusTime;
        private bool m_HasUseFreeProp;

        /// <summary>
        /// Holds one ButtonState value per answer, with index 0 to 3 for A to D. Answer ids run 1
        /// to 4, so lookups subtract one.
        /// </summary>
        private int[] m_AnswerButtonState = new int[4];

        /// <summary>
        /// Runs once per form instance. It wires every button and builds the timer; per-question
        /// setup is left to InitAnswer.
        /// </summary>
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            m_AText = m_AnswerA.GetComponentInChildren<Text>();
            m_BText = m_AnswerB.GetComponentInChildren<Text>();
            m_CText = m_AnswerC.GetComponentInChildren<Text>();
            m_DText = m_AnswerD.GetComponentInChildren<Text>();

            // The ids 1 to 4 match the answer ids used by CorrectId and GetAnswerButton, and
            // OnClickAnswerABCD receives one of them as i.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AnswerA.gameObject, 1), OnClickAnswerABCD, false);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AnswerB.gameObject, 2), OnClickAnswerABCD, false);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AnswerC.gameObject, 3), OnClickAnswerABCD, false);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_AnswerD.gameObject, 4), OnClickAnswerABCD, false);

            // All three preference buttons share one handler, which only looks at the game mode
            // and ignores which button was pressed.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_BoringBtn.gameObject), OnClickPreference, true);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_InterestingBtn.gameObject), OnClickPreference, true);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(m_ContinueBtn.gameObject), OnClickPreference, true);

            // Prop codes are 1 for boom, 2 for chance and 3 for skip, as OnClickProp branches on
            // them.
            m_PropBoomBtn.onClick.AddListener(() => { OnClickProp(1); });
            m_PropChanceBtn.onClick.AddListener(() => { OnClickProp(2); });
            m_PropSkipBtn.onClick.AddListener(() => { OnClickProp(3); });

            // AnswerFailed is the timer's tick handler, so when the timer fires it the question
            // ends as wrong and the correct button is revealed.
            m_Timer = new TimerUtility(GlobalData.AnswerMaxTime, false);
            m_Timer.tick = AnswerFailed;

            // Puts the answer and preference buttons at their start positions before the first
            // open.
            InitButtonPosition();
        }

        /// <summary>
        /// userData has to be an AnswerData, because the cast throws for any other type. After the
        /// question is set up, an analytics show event is reported for the classic, challenge and
        /// marathon modes; duel reports none.
        /// </summary>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            m_AnswerData = (AnswerData)userData;

            InitAnswer();
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                GameEntry.Reporter.ClassicAnswerShow();
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.ChallengeMode)
            {
                GameEntry.Reporter.ChallengeAnswerShow();
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode)
            {
                GameEntry.Reporter.SoloAnswerShow();
            }

            // Starts an interstitial load if none is flagged as loaded, so that one may be ready
            // when a wrong answer ends the question.
            TryLoadAds();
            // The ad close handlers are attached by method name after FadeTime, so renaming
            // DelaySubscribeAds breaks this without a compile error. OnClose cancels the call or
            // detaches them.
            Invoke("DelaySubscribeAds", FadeTime);
        }

        /// <summary>
        /// Attaches the handlers for ad close events. OnClose detaches them, so they stay active
        /// for as long as the form is open, across any RefreshAnswer calls.
        /// </summary>
        private void DelaySubscribeAds()
        {
            NORDETRARewardsAds.onCloseHandler += RewardAdOnShowFinish;
            NORDETRAInterstitialAds.onCloseHandler += InterAdOnClose;
        }

        /// <summary>
        /// Loads only when the load-success flag is false. InterAdOnClose clears that flag and
        /// starts the next load after an interstitial is shown.
        /// </summary>
        private static void TryLoadAds()
        {
            if (!GameEntry.AdsMgr.ad_01_load_success)
            {
                GameEntry.AdsMgr.LoadInterAds("51001");
            }
        }

        /// <summary>
        /// CancelInvoke has to run before the handlers are removed. Otherwise a pending
        /// DelaySubscribeAds could attach them again after the form has closed.
        /// </summary>
        protected override void OnClose(object userData)
        {
            CancelInvoke();
            NORDETRARewardsAds.onCloseHandler -= RewardAdOnShowFinish;
            NORDETRAInterstitialAds.onCloseHandler -= InterAdOnClose;

            // KillAll stops every active DOTween tween, not only this form's, and the button
            // positions are then reset for the next open.
            DOTween.KillAll(false);
            InitButtonPosition();

            base.OnClose(userData);
        }

        /// <summary>
        /// Counting stops once a choice is made. The last m_SurplusTime therefore stays as it was
        /// when the result came in.
        /// </summary>
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);

            if (m_IsChoose)
            {
                return;
            }
            m_Timer.Update(elapseSeconds);
            m_SurplusTime = m_Timer.GetCurTime();
            // The trailing double quote is the seconds mark; for example, 7 seconds left shows as
            // 7".
            m_CountDownTime.text = m_DuelCountDownTime.text = m_SurplusTime.ToString() + "\"";

            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ChallengeMode)
            {
                // The round is the number of answered questions plus the current one. The used
                // time is the total from earlier questions plus what this one has taken. E.g. with
                // AnswerMaxTime 15, 10 seconds left and 45 recorded, it shows 00:50.
                m_ChallengeRound = GameEntry.GM.CurRoom.AnswerSuccessCount + GameEntry.GM.CurRoom.AnswerFailedCount + 1;
                m_CurUseTime = GameEntry.GM.CurRoom.AnswerTotalTime + (GlobalData.AnswerMaxTime - m_SurplusTime);
                m_SubjectName.text = string.Format(ChallengeFormatText, m_ChallengeRound, GlobalData.MaxChallengeRound, ChallengeGetTime_MS(m_CurUseTime));
            }
        }

        /// <summary>
        /// Loads a new question into the form while it stays open; the challenge, marathon and
        /// ad-revive paths use it. Tweens are killed and positions reset first, so that leftover
        /// slide-out tweens don't fight the new entry animation.
        /// </summary>
        private void RefreshAnswer(DRQuestionQueue question, bool hasFree)
        {
            DOTween.KillAll(false);
            InitButtonPosition();

            m_AnswerData = new AnswerData(question, hasFree);
            InitAnswer();

            // Checks the interstitial again for the new question, since an earlier one may have
            // been shown and used up.
            TryLoadAds();

            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                GameEntry.Reporter.ClassicReplaceShow();
            }
        }

        /// <summary>
        /// Resets all per-question state and fills the UI from m_AnswerData. OnOpen and
        /// RefreshAnswer both call it, so everything a new question needs has to be set here.
        /// </summary>
        private void InitAnswer()
        {
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                m_SubjectName.fontSize = 70;
                m_SubjectName.text = GameEntry.GM.SubjectName(m_AnswerData.Subject);
                if (m_SubjectIcon != null)
                {
                    m_SubjectIcon.sprite = m_SubjectSprites[(int)m_AnswerData.Subject];
                    m_SubjectIcon.SetNativeSize();
                }
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.ChallengeMode)
            {
                m_SubjectName.fontSize = 50;
                // Same round formula as OnUpdate. The used time starts at 00:00 until the first
                // frame updates it.
                int round = GameEntry.GM.CurRoom.AnswerSuccessCount + GameEntry.GM.CurRoom.AnswerFailedCount + 1;
                m_SubjectName.text = string.Format(ChallengeFormatText, round, GlobalData.MaxChallengeRound, "00:00");
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode)
            {
                // The marathon header shows the localized mode name and the current run's success
                // count, e.g. "Marathon - 12".
                m_SubjectName.text = GameEntry.Localization.GetString("GameMode.Marathon") + " - " + GameEntry.GM.CurRoom.AnswerSuccessCount;
            }
            m_CountDownTime.text = GlobalData.AnswerMaxTime.ToString() + "\"";
            m_AnswerTilet.text = m_AnswerData.Title;

            m_AnswerA.image.sprite = m_ButtonStateSprites[(int)ButtonState.Normal];
            m_AnswerB.image.sprite = m_ButtonStateSprites[(int)ButtonState.Normal];
            m_AnswerC.image.sprite = m_ButtonStateSprites[(int)ButtonState.Normal];
            m_AnswerD.image.sprite = m_ButtonStateSprites[(int)ButtonState.Normal];

            m_AText.text = m_AnswerData.A;
            m_BText.text = m_AnswerData.B;
            m_CText.text = m_AnswerData.C;
            m_DText.text = m_AnswerData.D;

            // The buttons start at zero scale and the enlarge tweens grow them with delays of 0,
            // 0.1 and 0.2 seconds, and FadeTime for D. DoTweenScaleSound is each tween's action.
            m_AnswerA.transform.localScale = Vector3.zero;
            m_AnswerB.transform.localScale = Vector3.zero;
            m_AnswerC.transform.localScale = Vector3.zero;
            m_AnswerD.transform.localScale = Vector3.zero;
            DoTweenUtility.ToEnlargeDelayAction(m_AnswerA.transform, new Vector3(1.3f, 1.2f, 1.2f), DoTweenScaleSound, 0f, FadeTime, Ease.Linear);
            DoTweenUtility.ToEnlargeDelayAction(m_AnswerB.transform, new Vector3(1.3f, 1.2f, 1.2f), DoTweenScaleSound, 0.1f, FadeTime, Ease.Linear);
            DoTweenUtility.ToEnlargeDelayAction(m_AnswerC.transform, new Vector3(1.3f, 1.2f, 1.2f), DoTweenScaleSound, 0.2f, FadeTime, Ease.Linear);
            DoTweenUtility.ToEnlargeDelayAction(m_AnswerD.transform, new Vector3(1.3f, 1.2f, 1.2f), DoTweenScaleSound, FadeTime, FadeTime, Ease.Linear);

            // Clears the answered lock so that clicks and the countdown work again for the new
            // question.
            m_IsChoose = false;
            m_EffectJudge.Pause();
            m_EffectJudge.gameObject.SetActive(false);

            // Classic and challenge get the full AnswerMaxTime. Marathon and duel get half, e.g.
            // 15 becomes 7.5.
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode || GameEntry.GM.CurRoom.GameMode == GameModeType.ChallengeMode)
            {
                m_Timer.SetCurTime(GlobalData.AnswerMaxTime);
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode || GameEntry.GM.CurRoom.GameMode == GameModeType.DuelMode)
            {
                m_Timer.SetCurTime(GlobalData.AnswerMaxTime / 2f);
            }
            m_Timer.Start();

            m_IsCorrect = false;

            // Clears any Eliminate, Failed or Success marks left by the previous question, so that
            // FindWrongAnswer and the click guard start fresh.
            for (int i = 0; i < m_AnswerButtonState.Length; i++)
            {
                m_AnswerButtonState[i] = (int)ButtonState.Normal;
            }

            // Duplicate of the question's free-prop flag; OnClickProp reads and clears
            // m_AnswerData.HasFreeProp itself.
            m_HasUseFreeProp = m_AnswerData.HasFreeProp;

            // Decides which props show and which prices they display. Marathon hides chance, duel
            // hides all three, and interactable is turned back on in every mode after a previous
            // prop use.
            switch (GameEntry.GM.CurRoom.GameMode)
            {
                case GameModeType.ClassicMode:
                case GameModeType.ChallengeMode:
                    ShowDuelUI(false);
                    m_PropBoomBtn.gameObject.SetActive(true);
                    m_PropChanceBtn.gameObject.SetActive(true);
                    m_PropSkipBtn.gameObject.SetActive(true);
                    m_PropBoomBtn.interactable = true;
                    m_PropChanceBtn.interactable = true;
                    m_PropSkipBtn.interactable = true;
                    m_PropBoomMoney.text = GlobalData.ClassicBoomMoney.ToString();
                    m_PropChanceMoney.text = GlobalData.ClassicChanceMoney.ToString();
                    m_PropSkipMoney.text = GlobalData.ClassicSkipMoney.ToString();
                    break;
                case GameModeType.MarathonMode:
                    ShowDuelUI(false);
                    m_PropBoomBtn.gameObject.SetActive(true);
                    m_PropChanceBtn.gameObject.SetActive(false);
                    m_PropSkipBtn.gameObject.SetActive(true);
                    m_PropBoomBtn.interactable = true;
                    m_PropChanceBtn.interactable = true;
                    m_PropSkipBtn.interactable = true;
                    m_PropBoomMoney.text = GlobalData.MarathonBoomMoney.ToString();
                    m_PropChanceMoney.text = GlobalData.MarathonChanceMoney.ToString();
                    m_PropSkipMoney.text = GlobalData.MarathonSkipMoney.ToString();
                    break;
                case GameModeType.DuelMode:
                    ShowDuelUI(true);
                    m_PropBoomBtn.gameObject.SetActive(false);
                    m_PropChanceBtn.gameObject.SetActive(false);
                    m_PropSkipBtn.gameObject.SetActive(false);
                    m_PropBoomBtn.interactable = true;
                    m_PropChanceBtn.interactable = true;
                    m_PropSkipBtn.interactable = true;
                    m_PropBoomMoney.text = GlobalData.DuelBoomMoney.ToString();
                    m_PropChanceMoney.text = GlobalData.DuelChanceMoney.ToString();
                    m_PropSkipMoney.text = GlobalData.DuelSkipMoney.ToString();
                    break;
            }
            RefreshCurrency();
        }

        /// <summary>
        /// Swaps between the normal header and the duel header. Names and round text are filled
        /// only when the duel header is shown, e.g. "2/5" in round 2 of 5.
        /// </summary>
        private void ShowDuelUI(bool value)
        {
            m_TopRoot.SetActive(!value);
            m_DuelTopRoot.SetActive(value);
            m_DuelCountDownTime.enabled = value;

            if (value)
            {
                m_PlayerNameText.text = GameEntry.GM.PlayerInfo.PlayerName;
                m_OpponentNameText.text = GameEntry.GM.CurRoom.OpponentPlayer.PlayerName;
                m_DuelRound.text = string.Format("{0}/{1}", GameEntry.GM.CurRoom.Round, GlobalData.MaxDuelRound);
            }
        }
        /// <summary>
        /// Passed to each enlarge tween in InitAnswer as its action, so it plays once per answer
        /// button.
        /// </summary>
        private void DoTweenScaleSound()
        {
            GameEntry.Sound.PlayUISound(10000, null);
        }

        #region 本次答题回答结果

        /// <summary>
        /// Stops the timer, sets the correct flag and the answered lock before Statistic reads
        /// m_IsCorrect, and starts the one-second hand-off coroutine.
        /// </summary>
        private void AnswerSuccess()
        {
            m_EffectJudge.gameObject.SetActive(true);
            m_EffectJudge.SetSprites(m_JudgeSuccessSprites);
            m_EffectJudge.Rewind();
            m_Timer.Stop();
            m_IsCorrect = true;

            m_IsChoose = true;
            Statistic();
            // Only a correct answer grants experience, one point each time.
            GameEntry.GM.PlayerInfo.AddExp(1);
            StartCoroutine(ButtonMoveOutScreen());
            GameEntry.Sound.PlayUISound(10004, null);
        }

        /// <summary>
        /// Both a wrong click and the timer end up here. The correct button is turned to the
        /// Success sprite, so the player sees the right answer next to the one they picked.
        /// </summary>
        private void AnswerFailed()
        {
            // GetAnswerButton returns null for an id outside 1 to 4, which the check below guards.
            Button correctButton = GetAnswerButton(m_AnswerData.CorrectId);
            if (correctButton != null)
            {
                correctButton.image.sprite = m_ButtonStateSprites[(int)ButtonState.Success];
            }
            m_EffectJudge.gameObject.SetActive(true);
            m_EffectJudge.SetSprites(m_JudgeFailedSprites);
            m_EffectJudge.Rewind();
            m_Timer.Stop();
            m_IsCorrect = false;

            m_IsChoose = true;
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                GameEntry.Reporter.ClassicFailShow();
            }
            // Statistic runs after m_IsCorrect is set to false, so a timeout counts as a wrong
            // answer for the subject.
            Statistic();
            StartCoroutine(ButtonMoveOutScreen());
            GameEntry.Sound.PlayUISound(10003, null);
        }
        #endregion

        /// <summary>
        /// Locks the props at once and waits one second, so the verdict effect can play before the
        /// mode's follow-up runs.
        /// </summary>
        IEnumerator ButtonMoveOutScreen()
        {
            m_PropBoomBtn.interactable = false;
            m_PropChanceBtn.interactable = false;
            m_PropSkipBtn.interactable = false;
            yield return new WaitForSeconds(1f);
            // The mode-specific JumpADV methods each check the mode again and return early if it
            // doesn't match.
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode)
            {
                MarathonJumpADV();
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.DuelMode)
            {
                Duel();
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.ChallengeMode)
            {
                ChallengeJumpADV();
            }
            else
            {
                // A correct classic answer skips the preference buttons and goes straight on
                // through ClassicModePreference. A wrong one slides the answers and props away and
                // brings in the preference buttons.
                if (m_IsCorrect)
                {
                    ClassicJumpADV();

                    ClassicModePreference();
                }
                else
                {
                    DoTweenUtility.ToMoveLocalX(m_AnswerA.transform, -1500, 0.25f);
                    DoTweenUtility.ToMoveLocalX(m_AnswerB.transform, -1500, 0.25f, 0.1f);
                    DoTweenUtility.ToMoveLocalX(m_AnswerC.transform, -1500, 0.25f, 0.2f);
                    // PreferenceMoveInScreen is the completion callback of the last answer's
                    // tween, so the preference buttons move only after all four answers have left.
                    DoTweenUtility.ToMoveLocalX(m_AnswerD.transform, -1500, 0.25f, FadeTime, PreferenceMoveInScreen);
                    DoTweenUtility.ToMoveLocalY(m_DownProp, -1500, 0.25f);
                    ClassicJumpADV();
                }
            }
        }

        /// <summary>
        /// Slides the three preference buttons with delays of 0, 0.1 and 0.2 seconds, starting from
        /// the offsets InitButtonPosition gives them.
        /// </summary>
        private void PreferenceMoveInScreen()
        {

            DoTweenUtility.ToMoveLocalX(m_BoringBtn.transform, -1500, 0.25f);
            DoTweenUtility.ToMoveLocalX(m_InterestingBtn.transform, -1500, 0.25f, 0.1f);
            DoTweenUtility.ToMoveLocalX(m_ContinueBtn.transform, -1500, 0.25f, 0.2f);
        }

        /// <summary>
        /// Code 1 removes two wrong answers and code 2 removes one and adds ten seconds. Code 3
        /// answers correctly using the correct-answer currency. Boom and chance cost nothing while
        /// the question's free prop is unused, and that use spends it.
        /// </summary>
        private void OnClickProp(int i)
        {
            GameEntry.Sound.PlayUISound(10001, null);
            // correctId is copied at click time. The purchase callbacks below therefore act on
            // this question's answer even if m_AnswerData is replaced before they run.
            int correctId = m_AnswerData.CorrectId;
            if (i == 1)
            {
                if (m_AnswerData.HasFreeProp)
                {
                    PropLogic_Boom(correctId);
                    m_AnswerData.HasFreeProp = false;
                }
                else
                {
                    // Marathon uses its own price and every other mode pays the classic price. The
                    // first callback runs the prop once the coins are spent, and the second offers
                    // a coin purchase instead.
                    GameEntry.GM.PlayerInfo.UseCoin(GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode ? GlobalData.MarathonBoomMoney : GlobalData.ClassicBoomMoney,
                        new GameFrameworkAction(() =>
                        {
                            PropLogic_Boom(correctId);
                            RefreshCurrency();
                        }),
                        new GameFrameworkAction(() =>
                        {
                            UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm,
                                new AdvertiseParams
                                {
                                    Mode = AdvertiseType.PurchaseCoin,
                                    Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinTitle"),
                                    Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinMessage"),
                                    ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinConfirm"),
                                    IsVideoIconActive = false,
                                    OnClickConfirm = new GameFrameworkAction(() => { RefreshCurrency(); }),
                                    OnClickCancel = new GameFrameworkAction(() => { Log.Warning("取消"); })
                                });
                        })
                    );
                }
            }
            else if (i == 2)
            {
                if (m_AnswerData.HasFreeProp)
                {
                    PropLogic_Chance(correctId);
                    m_AnswerData.HasFreeProp = false;
                }
                else
                {
                    GameEntry.GM.PlayerInfo.UseCoin(GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode ? GlobalData.MarathonChanceMoney : GlobalData.ClassicChanceMoney,
                        new GameFrameworkAction(() =>
                        {
                            PropLogic_Chance(correctId);
                            RefreshCurrency();
                        }),
                        new GameFrameworkAction(() =>
                        {
                            UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm,
                                new AdvertiseParams
                                {
                                    Mode = AdvertiseType.PurchaseCoin,
                                    Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinTitle"),
                                    Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinMessage"),
                                    ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCoinConfirm"),
                                    IsVideoIconActive = false,
                                    OnClickConfirm = new GameFrameworkAction(() => { RefreshCurrency(); }),
                                    OnClickCancel = new GameFrameworkAction(() => { Log.Warning("取消"); })
                                });
                        })
                    );
                }
            }
            else if (i == 3)
            {
                // Skip is refused while a free prop is still available, so the player is told to
                // use the free boom or chance first.
                if (m_AnswerData.HasFreeProp)
                {
                    UIExtension.OpenDialog(GameEntry.UI,
                        new DialogParams
                        {
                            Mode = 1,
                            Title = GameEntry.Localization.GetString("Dialog.Warning"),
                            Message = GameEntry.Localization.GetString("Dialog.NotAFreeItem"),
                            OnClickCancel = obj => { Log.Warning("取消"); }
                        });
                    return;
                }

                // Charges the correct-answer currency rather than coins. If none is left, a
                // purchase form for that currency opens.
                GameEntry.GM.PlayerInfo.UseCorrectAnswer(
                    new GameFrameworkAction(() =>
                    {
                        PropLogic_Skip(correctId);
                        RefreshCurrency();
                    }),
                    new GameFrameworkAction(() =>
                    {
                        UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm,
                            new AdvertiseParams
                            {
                                Mode = AdvertiseType.PurchaseRightAnswer,
                                Title = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrect"),
                                Message = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrectMessage"),
                                ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.MoreCorrectConfirm"),
                                IsVideoIconActive = false,
                                OnClickConfirm = new GameFrameworkAction(() => { RefreshCurrency(); }),
                                OnClickCancel = new GameFrameworkAction(() => { Log.Warning("取消"); })
                            });
                    })
                );
            }
        }
        #region 道具逻辑
        /// <summary>
        /// Every prop, this one included, disables all three prop buttons, so at most one prop is
        /// used per question.
        /// </summary>
        private void PropLogic_Boom(int correctId)
        {
            // Two passes are made because the first marks a button Eliminate, so the second finds
            // the next one. Removal goes in A-to-D order: with correctId 2, A and C go and D
            // stays. If fewer than two wrong answers are still Normal, a -1 result skips that
            // pass.
            for (int i = 0; i < 2; i++)
            {
                int index = FindWrongAnswer(0, correctId);
                if (index != -1)
                {
                    Button wrong = GetAnswerButton(index + 1);
                    if (wrong != null)
                    {
                        wrong.image.sprite = m_ButtonStateSprites[(int)ButtonState.Eliminate];
                    }
                    m_AnswerButtonState[index] = (int)ButtonState.Eliminate;
                }
            }
            m_PropBoomBtn.interactable = false;
            m_PropChanceBtn.interactable = false;
            m_PropSkipBtn.interactable = false;
        }
        /// <summary>
        /// Eliminates one wrong answer as Boom does, then extends the timer: with 6 seconds left it
        /// becomes 16.
        /// </summary>
        private void PropLogic_Chance(int correctId)
        {
            for (int i = 0; i < 1; i++)
            {
                int index = FindWrongAnswer(0, correctId);
                if (index != -1)
                {
                    Button wrong = GetAnswerButton(index + 1);
                    if (wrong != null)
                    {
                        wrong.image.sprite = m_ButtonStateSprites[(int)ButtonState.Eliminate];
                    }
                    m_AnswerButtonState[index] = (int)ButtonState.Eliminate;
                }
            }
            m_Timer.SetCurTime(m_Timer.GetCurTime() + 10);
            m_PropBoomBtn.interactable = false;
            m_PropChanceBtn.interactable = false;
            m_PropSkipBtn.interactable = false;
        }
        /// <summary>
        /// Goes through the normal click path with the correct id. The question therefore ends
        /// through AnswerSuccess and counts as a correct answer with experience and statistics.
        /// </summary>
        private void PropLogic_Skip(int correctId)
        {
            Button answer = GetAnswerButton(correctId);
            OnClickAnswerABCD(answer.gameObject, correctId);
            m_PropBoomBtn.interactable = false;
            m_PropChanceBtn.interactable = false;
            m_PropSkipBtn.interactable = false;
        }
        #endregion

        #region 四个答案 选择逻辑
        /// <summary>
        /// Applies the chosen answer. The answered lock stops a second pick, and eliminated buttons
        /// ignore clicks.
        /// </summary>
        private void OnClickAnswerABCD(GameObject go, int i)
        {
            if (m_IsChoose)
            {
                return;
            }

            if (m_AnswerButtonState[i - 1] == (int)ButtonState.Eliminate)
            {
                return;
            }

            int correctId = m_AnswerData.CorrectId;
            // The sprite is picked by GameObject name. The buttons therefore have to be named
            // AnswerA to AnswerD in the scene, or the result is applied without the sprite
            // changing.
            if (string.Equals(go.name, "AnswerA"))
            {
                m_AnswerA.image.sprite = m_ButtonStateSprites[i == correctId ? (int)ButtonState.Success : (int)ButtonState.Failed];
            }
            else if (string.Equals(go.name, "AnswerB"))
            {
                m_AnswerB.image.sprite = m_ButtonStateSprites[i == correctId ? (int)ButtonState.Success : (int)ButtonState.Failed];
            }
            else if (string.Equals(go.name, "AnswerC"))
            {
                m_AnswerC.image.sprite = m_ButtonStateSprites[i == correctId ? (int)ButtonState.Success : (int)ButtonState.Failed];
            }
            else if (string.Equals(go.name, "AnswerD"))
            {
                m_AnswerD.image.sprite = m_ButtonStateSprites[i == correctId ? (int)ButtonState.Success : (int)ButtonState.Failed];
            }

            // The result is applied before the state is stored, so AnswerSuccess and AnswerFailed
            // still see this button as Normal.
            if (i == correctId)
            {
                AnswerSuccess();
                m_AnswerButtonState[i - 1] = (int)ButtonState.Success;
            }
            else
            {
                AnswerFailed();
                m_AnswerButtonState[i - 1] = (int)ButtonState.Failed;
            }
        }
        #endregion

        #region 页面选择逻辑

        /// <summary>
        /// All three preference buttons end up here. Duel has no preference step, so nothing
        /// happens in that mode.
        /// </summary>
        private void OnClickPreference(GameObject go)
        {
            switch (GameEntry.GM.CurRoom.GameMode)
            {
                case GameModeType.ClassicMode:
                    ClassicModePreference();
                    break;
                case GameModeType.ChallengeMode:
                    ChallengeModePreference();
                    break;
                case GameModeType.MarathonMode:
                    MarathonModePreference();
                    break;
                case GameModeType.DuelMode:
                default:
                    break;
            }
        }
        /// <summary>
        /// 继续 - 经典
        /// </summary>
        private void ClassicModePreference()
        {
            // After a correct answer, PlayerHasCollectThree picks one of two callbacks: the first
            // sets the room waiting and leaves to the main menu. In the second the room either
            // settles and shows the settlement form or goes back to the classic form. A wrong
            // answer leaves to the main menu straight away.
            if (m_IsCorrect)
            {
                GameEntry.GM.CurRoom.PlayerHasCollectThree(new GameFrameworkAction(() =>
                {
                    GameEntry.GM.SetCurRoomState(RoomStateType.WaitingCompetr);
                    CloseBackMainMenu();
                }), new GameFrameworkAction(() =>
                {
                    if (GameEntry.GM.CurRoom.ClassicModeIsEnd())
                    {
                        GameEntry.GM.CurRoom.ClassicModeSettle();
                        Log.Info("经典模式结束");

                        GameEntry.GM.SetCurRoomState(RoomStateType.CloseRoom);
                        // Both buttons of the settlement form lead back to the main menu.
                        UIExtension.OpenUIForm(GameEntry.UI, UIFormId.SettlementForm, new SettlementParams
                        {
                            RoomData = GameEntry.GM.CurRoom,
                            OnClickClose = new GameFrameworkAction(CloseBackMainMenu),
                            OnClickStart = new GameFrameworkAction(CloseBackMainMenu)
                        });
                    }
                    else
                    {
                        Close();
                        UIExtension.OpenUIForm(GameEntry.UI, UIFormId.ClassicModeForm, GameEntry.GM.CurRoom);
                    }
                }));
            }
            else
            {
                CloseBackMainMenu();
            }

            // Achievements are processed on every path, even though the form may already be
            // closed.
            GameEntry.GM.ProcedureAchievement();
        }
        /// <summary>
        /// 继续 - 挑战
        /// </summary>
        private void ChallengeModePreference()
        {
            RoomData curRoomData = GameEntry.GM.CurRoom;
            if (curRoomData.AnswerSuccessCount + curRoomData.AnswerFailedCount < GlobalData.MaxChallengeRound)
            {
                Log.Info("挑战模式 - 继续答题");
                RefreshAnswer(GameEntry.GM.Question(), false);
            }
            else
            {
                GameEntry.Reporter.ChallengeResultShow(GameEntry.GM.CurRoom.AnswerSuccessCount);
                Log.Info("挑战模式 - 答题结束");
                GameEntry.GM.SetCurRoomState(RoomStateType.WaitingCompetr);
                CloseBackMainMenu();
            }

            GameEntry.GM.ProcedureAchievement();
        }
        /// <summary>
        /// 继续 - 马拉松
        /// </summary>
        private void MarathonModePreference()
        {
            GameEntry.Reporter.SoloResultShow(GameEntry.GM.CurRoom.AnswerSuccessCount);
        }
        #endregion

        /// <summary>
        /// Maps answer ids 1 to 4 to buttons A to D; any other id gives null.
        /// </summary>
        private Button GetAnswerButton(int answerId)
        {
            if (answerId == 1)
            {
                return m_AnswerA;
            }
            if (answerId == 2)
            {
                return m_AnswerB;
            }
            if (answerId == 3)
            {
                return m_AnswerC;
            }
            if (answerId == 4)
            {
                return m_AnswerD;
            }
            return null;
        }

        /// <summary>
        /// Scans recursively from startID for the first index whose state is still Normal and whose
        /// answer id, index plus one, isn't the correct one. It returns -1 once the index passes 3,
        /// e.g. when C is correct and A, B and D are already eliminated.
        /// </summary>
        private int FindWrongAnswer(int startID, int correctId)
        {
            if (startID >= m_AnswerButtonState.Length)
            {
                return -1;
            }
            if (m_AnswerButtonState[startID] == (int)ButtonState.Normal && startID + 1 != correctId)
            {
                return startID;
            }
            return FindWrongAnswer(startID + 1, correctId);
        }

        /// <summary>
        /// Only X is reset and Y and Z are kept, so the vertical layout from the scene stays. The
        /// preference buttons are placed at X 1300, 1700 and 1500, apart from the answers, for
        /// PreferenceMoveInScreen to move later.
        /// </summary>
        private void InitButtonPosition()
        {
            m_AnswerA.transform.localPosition = new Vector3(0f, m_AnswerA.transform.localPosition.y, m_AnswerA.transform.localPosition.z);
            m_AnswerB.transform.localPosition = new Vector3(0f, m_AnswerB.transform.localPosition.y, m_AnswerB.transform.localPosition.z);
            m_AnswerC.transform.localPosition = new Vector3(0f, m_AnswerC.transform.localPosition.y, m_AnswerC.transform.localPosition.z);
            m_AnswerD.transform.localPosition = new Vector3(0f, m_AnswerD.transform.localPosition.y, m_AnswerD.transform.localPosition.z);
            m_BoringBtn.transform.localPosition = new Vector3(1300f, m_BoringBtn.transform.localPosition.y, m_BoringBtn.transform.localPosition.z);
            m_InterestingBtn.transform.localPosition = new Vector3(1700f, m_InterestingBtn.transform.localPosition.y, m_InterestingBtn.transform.localPosition.z);
            m_ContinueBtn.transform.localPosition = new Vector3(1500f, m_ContinueBtn.transform.localPosition.y, m_ContinueBtn.transform.localPosition.z);
            m_DownProp.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Closes the form before moving on. The cast expects the current procedure to be
        /// ProcedureGame, and EnterNextProcedure is only called when that is non-null.
        /// </summary>
        private void CloseBackMainMenu()
        {
            Close();
            ProcedureGame procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
        }

        /// <summary>
        /// Returns to the marathon form with IsNormal false and the current room data.
        /// </summary>
        private void CloseBackMarathon()
        {
            Close();
            UIExtension.OpenUIForm(GameEntry.UI, UIFormId.MarathonModeForm, new MarathonParams
            {
                IsNormal = false,
                RoomData = GameEntry.GM.CurRoom
            });
        }

        /// <summary>
        /// Returns to the duel form with both players' answer arrays and the round. A true
        /// settlement flag tells that form the duel is over.
        /// </summary>
        private void CloseBackDuel(bool settlement = false)
        {
            Close();
            UIExtension.OpenUIForm(GameEntry.UI, UIFormId.DuelModeForm, new DuelModeParams
            {
                IsNormal = false,
                IsSettlement = settlement,
                DifficultyChoiceID = GameEntry.GM.CurRoom.DuelDifficultyChoice,
                PlayerCorrects = GameEntry.GM.CurRoom.PlayerCollect,
                OpponentCorrects = GameEntry.GM.CurRoom.OpponentCollect,
                Round = GameEntry.GM.CurRoom.Round,
                PlayerInfo = GameEntry.GM.PlayerInfo,
                OpponentInfo = GameEntry.GM.CurRoom.OpponentPlayer
            });
        }

        #region 经典页面需求

        /// <summary>
        /// Classic only. After a wrong answer with a second chance pending, the second-chance form
        /// is offered; otherwise an interstitial is shown if loaded, or the failure is applied
        /// directly. A correct answer applies the success logic.
        /// </summary>
        private void ClassicJumpADV()
        {
            if (GameEntry.GM.CurRoom.GameMode != GameModeType.ClassicMode)
            {
                return;
            }

            if (!m_IsCorrect)
            {
                Log.Warning("经典模式 - 答错，是否可以观看广告再来一把");

                if (GameEntry.GM.CurRoom.FaildNeedLookADV)
                {
                    UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm, new AdvertiseParams
                    {
                        Mode = AdvertiseType.SecondChance,
                        Title = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceTitle"),
                        Message = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceMessage"),
                        ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceConfirm"),
                        IsVideoIconActive = true,
                        OnClickConfirm = new GameFrameworkAction(() =>
                        {
                            Log.Warning("观看广告");
                            // The second chance is marked as used before the ad plays, even if the
                            // ad isn't ready and the failure path runs instead.
                            GameEntry.GM.CurRoom.LookSecondChanceADV();

                            if (GameEntry.AdsMgr.RewardAdsIsReady("51003"))
                            {
                                // The reward outcome comes back through RewardAdOnShowFinish,
                                // which either loads a new question on this subject or applies the
                                // failure.
                                GameEntry.AdsMgr.PlayRewardAds("51003");
                            }
                            else
                            {
                                ClassicFailedLogic();
                            }
                            GameEntry.Reporter.ClassicResurrectionClick();
                        }),
                        OnClickCancel = new GameFrameworkAction(() => { Log.Warning("取消"); ClassicFailedLogic(); })
                    });
                    if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
                    {
                        GameEntry.Reporter.ClassicResurrectionShow();
                    }
                }
                else
                {
                    if (GameEntry.AdsMgr.ad_01_load_success)
                    {
                        // InterAdOnClose then applies the classic failure and preference when the
                        // ad closes.
                        GameEntry.AdsMgr.PlayInterAds("51001");
                    }
                    else
                    {
                        ClassicFailedLogic();
                    }
                }
            }
            else
            {
                ClassicSuccessLogic();
            }

            // Records the result as soon as this method runs, before the player has acted on any
            // ad or second-chance form.
            GameEntry.GM.CurRoom.AddAnswerCorrect(m_IsCorrect);
        }

        /// <summary>
        /// With no character selection active, a correct answer earns a star. While choosing or
        /// stealing, the subject is collected, the stars are cleared and the selection type goes
        /// back to None.
        /// </summary>
        private void ClassicSuccessLogic()
        {
            switch (GameEntry.GM.CurRoom.GameSelectCharacterType)
            {
                case GameSelectCharacterType.None:
                    GameEntry.GM.CurRoom.AddStarNum();
                    break;
                case GameSelectCharacterType.ChooseCharacter:
                    GameEntry.GM.CurRoom.SelectSubjectCollect(m_AnswerData.Subject, true);
                    GameEntry.GM.CurRoom.ClearStarNum();
                    GameEntry.GM.CurRoom.SelectOrSteal(GameSelectCharacterType.None);
                    break;
                case GameSelectCharacterType.StealCharacter:
                    GameEntry.GM.CurRoom.SelectSubjectCollect(m_AnswerData.Subject, true);
                    GameEntry.GM.CurRoom.ClearStarNum();
                    GameEntry.GM.CurRoom.SelectOrSteal(GameSelectCharacterType.None);
                    break;
            }
        }

        /// <summary>
        /// Mirrors ClassicSuccessLogic with a false collection result. A plain answer without a
        /// character selection changes nothing, and the room is set to waiting in every case.
        /// </summary>
        private void ClassicFailedLogic()
        {
            switch (GameEntry.GM.CurRoom.GameSelectCharacterType)
            {
                case GameSelectCharacterType.None:
                    break;
                case GameSelectCharacterType.ChooseCharacter:
                    GameEntry.GM.CurRoom.SelectSubjectCollect(m_AnswerData.Subject, false);
                    GameEntry.GM.CurRoom.ClearStarNum();
                    GameEntry.GM.CurRoom.SelectOrSteal(GameSelectCharacterType.None);
                    break;
                case GameSelectCharacterType.StealCharacter:
                    GameEntry.GM.CurRoom.SelectSubjectCollect(m_AnswerData.Subject, false);
                    GameEntry.GM.CurRoom.ClearStarNum();
                    GameEntry.GM.CurRoom.SelectOrSteal(GameSelectCharacterType.None);
                    break;
            }
            GameEntry.GM.SetCurRoomState(RoomStateType.WaitingCompetr);
        }

        #endregion

        #region 挑战页面需求

        /// <summary>
        /// The header shows round, total rounds and used time, e.g. "3/10 - 00:50" under the mode
        /// title.
        /// </summary>
        private const string ChallengeFormatText = "Random challenge\n<size=30>{0}/{1} - {2}</size>";
        private int m_ChallengeRound = 0;
        private int m_CurUseTime = 0;
        /// <summary>
        /// Adds the seconds this answer took, AnswerMaxTime minus m_SurplusTime: 15 minus 4 left
        /// adds 11. The result is passed as well, and ChallengeModePreference then decides whether
        /// another question follows.
        /// </summary>
        private void ChallengeJumpADV()
        {
            if (GameEntry.GM.CurRoom.GameMode != GameModeType.ChallengeMode)
            {
                return;
            }
            GameEntry.GM.CurRoom.AddTotalTime(GlobalData.AnswerMaxTime - m_SurplusTime, m_IsCorrect);
            ChallengeModePreference();
        }

        /// <summary>
        /// Formats whole seconds as two-digit minutes and seconds from the TimeSpan's Minutes and
        /// Seconds parts. 75 gives "01:15"; hours are not shown, so 3700 gives "01:40".
        /// </summary>
        private string ChallengeGetTime_MS(int time)
        {
            var oTimeSpan = new System.TimeSpan(0, 0, time);
            int min = oTimeSpan.Minutes;
            int sec = oTimeSpan.Seconds;

            string minText = min >= 10 ? min.ToString() : "0" + min.ToString();
            string secText = sec >= 10 ? sec.ToString() : "0" + sec.ToString();

            return minText + ":" + secText;
        }

        #endregion

        #region 马拉松页面专用提示

        /// <summary>
        /// Marathon only. A wrong answer goes to the second-chance form, an interstitial or back to
        /// the marathon form; a correct one records the result and loads the next question in
        /// place. Afterwards the player's best is raised if this run's success count is higher.
        /// </summary>
        private void MarathonJumpADV()
        {
            if (GameEntry.GM.CurRoom.GameMode != GameModeType.MarathonMode)
            {
                return;
            }

            if (!m_IsCorrect)
            {
                Log.Warning("马拉松模式 - 答错，是否可以观看广告再来一把");

                if (GameEntry.GM.CurRoom.FaildNeedLookADV)
                {
                    UIExtension.OpenUIForm(GameEntry.UI, UIFormId.AdvertiseForm, new AdvertiseParams
                    {
                        Mode = AdvertiseType.SecondChance,
                        Title = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceTitle"),
                        Message = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceMessage"),
                        ConfirmText = GameEntry.Localization.GetString("AdvertiseForm.AnotherChanceConfirm"),
                        IsVideoIconActive = true,
                        OnClickConfirm = new GameFrameworkAction(() =>
                        {
                            Log.Warning("观看广告");

                            if (GameEntry.AdsMgr.RewardAdsIsReady("51006"))
                            {
                                GameEntry.AdsMgr.PlayRewardAds("51006");
                            }
                            else
                            {
                                CloseBackMarathon();
                            }
                            // Here the second chance is marked after the ad decision; the classic
                            // path marks it before.
                            GameEntry.GM.CurRoom.LookSecondChanceADV();
                            GameEntry.Reporter.SoloResurrectionClick();
                        }),
                        OnClickCancel = new GameFrameworkAction(() => { Log.Warning("取消"); CloseBackMarathon(); })
                    });
                    if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode)
                    {
                        GameEntry.Reporter.SoloResurrectionShow();
                    }
                }
                else
                {
                    if (GameEntry.AdsMgr.ad_01_load_success)
                    {
                        GameEntry.AdsMgr.PlayInterAds("51001");
                    }
                    else
                    {
                        CloseBackMarathon();
                    }
                }
            }
            else
            {
                // Only correct answers are recorded here. The wrong answer is not passed to
                // AddAnswerCorrect on this path.
                GameEntry.GM.CurRoom.AddAnswerCorrect(m_IsCorrect);
                RefreshAnswer(GameEntry.GM.Question(), false);
            }

            if (GameEntry.GM.CurRoom.AnswerSuccessCount > GameEntry.GM.PlayerInfo.MarathonMaxCorrect)
            {
                GameEntry.GM.PlayerInfo.RecoverMarathonMaxCorrect(GameEntry.GM.CurRoom.AnswerSuccessCount);
            }
        }

        #endregion

        /// <summary>
        /// Stores 2 for a correct and 1 for a wrong answer, for the player and for an opponent
        /// decided by GlobalData.IsRandom(50). Each value goes at index Round - 1 and again at
        /// index MaxDuelRound. After AddRound the duel continues while Round is within MaxDuelRound
        /// and neither side has three entries of 2; otherwise the duel form opens in settlement
        /// mode.
        /// </summary>
        private void Duel()
        {
            int playerCorrect = m_IsCorrect ? 2 : 1;
            GameEntry.GM.CurRoom.SetPlayerAnswerCorrect(GameEntry.GM.CurRoom.Round - 1, playerCorrect);
            GameEntry.GM.CurRoom.SetPlayerAnswerCorrect(GlobalData.MaxDuelRound, playerCorrect);
            int opponentCorrect = GlobalData.IsRandom(50) ? 2 : 1;
            GameEntry.GM.CurRoom.SetOpponentAnswerCorrect(GameEntry.GM.CurRoom.Round - 1, opponentCorrect);
            GameEntry.GM.CurRoom.SetOpponentAnswerCorrect(GlobalData.MaxDuelRound, opponentCorrect);

            // Counts the entries equal to 2 with GetArrayAppointNum, passing each array's Length -
            // 1.
            int playerOccupy = GlobalData.GetArrayAppointNum(GameEntry.GM.CurRoom.PlayerCollect, GameEntry.GM.CurRoom.PlayerCollect.Length - 1, 2);
            int opponentOccupy = GlobalData.GetArrayAppointNum(GameEntry.GM.CurRoom.OpponentCollect, GameEntry.GM.CurRoom.OpponentCollect.Length - 1, 2);

            GameEntry.GM.CurRoom.AddRound();

            if (GameEntry.GM.CurRoom.Round <= GlobalData.MaxDuelRound && playerOccupy < 3 && opponentOccupy < 3)
            {
                CloseBackDuel();
            }
            else
            {
                CloseBackDuel(true);
            }
        }

        /// <summary>
        /// Updates per-subject results for the player and the room, then posts the score and
        /// overall accuracy. Accuracy stays 0 when no answers are recorded, which avoids dividing
        /// by zero; 30 correct of 40 posts 0.75.
        /// </summary>
        private void Statistic()
        {
            GameEntry.GM.PlayerInfo.AddPerformanceBySubject(m_AnswerData.Subject, m_IsCorrect);
            GameEntry.GM.CurRoom.AddPerformanceBySubject(m_AnswerData.Subject, m_IsCorrect);

            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                GameEntry.Reporter.ClassicResultShow(m_IsCorrect, GameEntry.GM.SubjectName(m_AnswerData.Subject));
            }

            XMonoSingleton<HttpHelper>.Instance.PostScore(GameEntry.GM.PlayerInfo.Score);
            float accuracy = 0;
            if (GameEntry.GM.PlayerInfo.AnswerTotalNum != 0)
            {
                accuracy = GameEntry.GM.PlayerInfo.AnswerSuccessNum / (float)GameEntry.GM.PlayerInfo.AnswerTotalNum;
            }
            XMonoSingleton<HttpHelper>.Instance.PostAccuracy(accuracy);
        }

        /// <summary>
        /// Redraws coin and correct-answer counts from PlayerInfo. Prop and purchase callbacks call
        /// it after spending or buying.
        /// </summary>
        private void RefreshCurrency()
        {
            m_CoinNum.text = GameEntry.GM.PlayerInfo.Coin.ToString();
            m_CorrectNum.text = GameEntry.GM.PlayerInfo.CorrectAnswer.ToString();
        }

        /// <summary>
        /// A rewarded slot 51003 (the classic revive) loads a new question on the same subject, and
        /// 51006 (the marathon revive) loads any question. Without the reward, the classic path
        /// applies the failure and leaves through ClassicModePreference, and marathon returns to
        /// its form. Other slot ids are ignored.
        /// </summary>
        private void RewardAdOnShowFinish(string slotId, bool isReward)
        {
            if (isReward)
            {
                if (slotId.Equals("51003"))
                {
                    RefreshAnswer(GameEntry.GM.Question(m_AnswerData.Subject), false);
                }
                else if (slotId.Equals("51006"))
                {
                    RefreshAnswer(GameEntry.GM.Question(), false);
                }
            }
            else if (slotId.Equals("51003"))
            {
                ClassicFailedLogic();
                ClassicModePreference();
            }
            else if (slotId.Equals("51006"))
            {
                CloseBackMarathon();
            }
        }

        /// <summary>
        /// Acts by game mode rather than slot: classic applies the failure and its preference step,
        /// and marathon returns to its form. The closed slot is then loaded again, and slot 51001's
        /// loaded flag is cleared first so that TryLoadAds sees it as not ready.
        /// </summary>
        private void InterAdOnClose(string slotId)
        {
            if (GameEntry.GM.CurRoom.GameMode == GameModeType.ClassicMode)
            {
                ClassicFailedLogic();
                ClassicModePreference();
            }
            else if (GameEntry.GM.CurRoom.GameMode == GameModeType.MarathonMode)
            {
                CloseBackMarathon();
            }

            if (slotId.Equals("51001"))
            {
                GameEntry.AdsMgr.ad_01_load_success = false;
            }
            GameEntry.AdsMgr.LoadInterAds(slotId);
        }
    }
}
