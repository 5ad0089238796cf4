/*
 * A framework component that sends analytics events through the static Reporter API. Awake
 * initialises Reporter with a fixed endpoint and credentials, turns its debug mode off and at once
 * sends a real-activation event. The event methods below depend on that setup having run. Each
 * public helper sends one event under the constant AppName category with a fixed action string.
 * Any detail goes in the label or value slot, and every other slot is an empty string.
 */
using UnityEngine;
using GameFramework;
using UnityGameFramework.Runtime;

namespace MyGame
{
    public class DReporter : GameFrameworkComponent
    {
        /// <summary>
        /// Every helper below uses this as the event category, so their events share one category
        /// and differ only by action.
        /// </summary>
        private const string AppName = "Brain Crack";

        public DReporter() 
        {
        }

        /// <summary>
        /// Init runs during Awake, so Reporter is set up before any scene component's Start can
        /// call the event helpers.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Init();
        }

        void Start()
        {
        }

        /// <summary>
        /// This method is public, so it can be called again. Each call re-runs Reporter.Init and
        /// sends another activation event.
        /// </summary>
        public void Init()
        {
            string url = "http://stats.example";
            // 初始化
            Reporter.Init(url, "YOUR_APP_TOKEN", "YOUR_APP_ID", "gp", "YOUR_PACKAGE_KEY", "YOUR_SECRET_ID", "YOUR_SECRET_KEY", "YOUR_EVENT_TOKEN", string.Empty);
            Reporter.SetDebug(false);
            SendRealActive();
        }

        /// <summary>
        /// 设备激活, 实际方法。
        /// </summary>
        void SendRealActive()
        {
            Reporter.SendRealActiveEvent();
        }

        /// <summary>
        /// Passes its arguments straight to Reporter.SendEvent. The optional parameters default to
        /// empty strings, so callers may omit trailing slots, though every helper below passes all
        /// six.
        /// </summary>
        public void SendEvent(string cat, string act, string lab = "", string val = "", string extra = "", string eid = "")
        {
            Reporter.SendEvent(cat, act, lab, val, extra, eid);
        }

        /// <summary>
        /// 首页展示
        /// </summary>
        public void HomeShow()
        {
            // Every show helper sends empty label, value and remaining slots, except
            // ClassicResultShow, ChallengeResultShow, SoloResultShow and ShopShow, which add
            // detail.
            SendEvent(AppName, "Home_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 模式选择
        /// </summary>
        public void BattleModeShow()
        {
            SendEvent(AppName, "Battle_Mode_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关(经典)首页展示
        /// </summary>
        public void ClassicShow()
        {
            SendEvent(AppName, "Classic_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 对战 (挑战)首页展示
        /// </summary>
        public void ChallengeShow()
        {
            SendEvent(AppName, "Challenge_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关 (个人挑战)首页展示
        /// </summary>
        public void SoloShow()
        {
            SendEvent(AppName, "Solo_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关 (经典)开始界面
        /// </summary>
        public void ClassicAnswerShow()
        {
            SendEvent(AppName, "Classic_Answer_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 对战  (挑战)开始界面
        /// </summary>
        public void ChallengeAnswerShow()
        {
            SendEvent(AppName, "Challenge_Answer_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关 (个人挑战)开始界面
        /// </summary>
        public void SoloAnswerShow()
        {
            SendEvent(AppName, "Solo_Answer_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 替换
        /// </summary>
        public void ClassicReplaceShow()
        {
            SendEvent(AppName, "Classic_Replace_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 复活弹窗
        /// </summary>
        public void ClassicResurrectionShow()
        {
            SendEvent(AppName, "Classic_Resurrection_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Fail弹窗
        /// </summary>
        public void ClassicFailShow()
        {
            SendEvent(AppName, "Classic_Fail_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 结算界面
        /// </summary>
        public void ClassicResultShow(bool res, string subtype)
        {
            // The result flag goes in the label slot as the text "true" or "false", and subtype
            // goes in the value slot. For example, a win with subtype "x" sends label "true" and
            // value "x".
            SendEvent(AppName, "Classic_Result_Show", res ? "true" : "false", subtype, string.Empty, string.Empty);
        }

        /// <summary>
        /// 转盘弹窗
        /// </summary>
        public void ClassicFailRotateShow()
        {
            SendEvent(AppName, "Classic_Fail_Rotate_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 结算界面
        /// </summary>
        public void ChallengeResultShow(int num)
        {
            // The number goes in the label slot as text. For example, num 7 sends label "7" with
            // an empty value slot.
            SendEvent(AppName, "Challenge_Result_Show", num.ToString(), string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 转盘弹窗
        /// </summary>
        public void ChallengeFailRotateShow()
        {
            SendEvent(AppName, "Challenge_Fail_Rotate_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// No Full弹窗
        /// </summary>
        public void NoFullShow()
        {
            // This action starts with an upper-case "NO_", the same prefix NoFullClick uses below.
            SendEvent(AppName, "NO_Full_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 复活弹窗
        /// </summary>
        public void SoloResurrectionShow()
        {
            SendEvent(AppName, "Solo_Resurrection_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 结算界面
        /// </summary>
        public void SoloResultShow(int num)
        {
            // Uses the same layout as ChallengeResultShow, with num as text in the label slot.
            SendEvent(AppName, "Solo_Result_Show", num.ToString(), string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 商城展示
        /// </summary>
        /// <param name="page">Shop页面</param>
        public void ShopShow(string page)
        {
            // page is sent unchanged as the label.
            SendEvent(AppName, "Shop_Show", page, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 排行榜
        /// </summary>
        public void RankingShow()
        {
            SendEvent(AppName, "Ranking_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Personal
        /// </summary>
        public void PersonalShow()
        {
            SendEvent(AppName, "Personal_Show", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 对战模式按钮
        /// </summary>
        public void BattleModeClick()
        {
            // Click events follow the same pattern as the show events, with actions ending in
            // "_Click" instead of "_Show".
            SendEvent(AppName, "Battle_Mode_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关(个人挑战)模式按钮
        /// </summary>
        public void SoloClick()
        {
            SendEvent(AppName, "Solo_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关(经典)模式按钮
        /// </summary>
        public void ClassicClick()
        {
            SendEvent(AppName, "Classic_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 转盘按钮
        /// </summary>
        public void ClassicRotateClick()
        {
            SendEvent(AppName, "Classic_Rotate_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关按钮
        /// </summary>
        public void ClassicResurrectionClick()
        {
            SendEvent(AppName, "Classic_Resurrection_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Fail转盘按钮
        /// </summary>
        public void ClassicFailRotateClick()
        {
            SendEvent(AppName, "Classic_Fail_Rotate_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 对战 (挑战)模式按钮
        /// </summary>
        public void ChallengeClick()
        {
            SendEvent(AppName, "Challenge_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 对战 (挑战)开始按钮
        /// </summary>
        public void ChallengeStartClick()
        {
            SendEvent(AppName, "Challenge_Start_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 转盘按钮
        /// </summary>
        public void ChallengeFailRotateClick()
        {
            SendEvent(AppName, "Challenge_Fail_Rotate_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 闯关 (个人挑战)开始按钮
        /// </summary>
        public void SoloStartClick()
        {
            SendEvent(AppName, "Solo_Start_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 挑战按钮
        /// </summary>
        public void SoloResurrectionClick()
        {
            SendEvent(AppName, "Solo_Resurrection_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// No Full弹出按钮
        /// </summary>
        public void NoFullClick()
        {
            SendEvent(AppName, "NO_Full_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// 商城按钮
        /// </summary>
        public void ShopBuyClick(string page, int num)
        {
            // page goes in the label slot and num, as text, in the value slot. For example, page
            // "coin" and num 3 send label "coin" and value "3".
            SendEvent(AppName, "Shop_Buy_Click", page, num.ToString(), string.Empty, string.Empty);
        }

        /// <summary>
        /// Setting按钮
        /// </summary>
        public void SettingClick()
        {
            // Like most click helpers, this sends only the category and action, with every detail
            // slot empty.
            SendEvent(AppName, "Setting_Click", string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }
}
