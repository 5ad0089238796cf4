/*
 * Runs a four-tab menu where each toggle opens its own form (main, shop, rank, player) and turning
 * a toggle off closes the form stored for it. Opening with a ProcedureBase stores it for the main
 * tab, and opening with an int switches straight to that tab. Because the new form may not exist
 * yet, a coroutine waits 0.2 s and then polls each frame until it can store the form in m_curComp,
 * the form the next toggle-off closes.
 */
using System.Collections;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace MyGame
{
    public class MainGameMenuForm : UGuiForm
    {
        [SerializeField]
        private Toggle m_MainBtn;
        [SerializeField]
        private Toggle m_ShopBtn;
        [SerializeField]
        private Toggle m_RankBtn;
        [SerializeField]
        private Toggle m_SettingBtn;

        /// <summary>
        /// The current tab's form; null until the coroutine or SetCurrentComp fills it, and reset
        /// after closing.
        /// </summary>
        private UGuiForm m_curComp;
        private ProcedureBase m_procedure;
        /// <summary>
        /// Shop tab to open next; OpenShop sets it, and it returns to 0 after one use.
        /// </summary>
        private int m_shopIndex;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            m_MainBtn.onValueChanged.AddListener(isOn => OnMenuClicked(isOn, 0));
            m_ShopBtn.onValueChanged.AddListener(isOn => OnMenuClicked(isOn, 1));
            m_RankBtn.onValueChanged.AddListener(isOn => OnMenuClicked(isOn, 2));
            m_SettingBtn.onValueChanged.AddListener(isOn => OnMenuClicked(isOn, 3));
        }

        protected override void OnOpen(object userData)
        {
            // Only the ProcedureBase path calls base.OnOpen; the other path just switches tab.
            if (userData is ProcedureBase)
            {
                base.OnOpen(userData);
                m_procedure = userData as ProcedureBase;
                return;
            }

            // Here userData must be a boxed int, and only values 0 to 3 select a tab.
            OnMenuClicked(true, (int) userData);
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        private void OnMenuClicked(bool isOn, int index)
        {
            if (isOn)
            {
                //打开新界面
                StartCoroutine(DelaySetCurrentComp(index));
                if (index == 0) GameEntry.UI.OpenUIForm(UIFormId.MainMenuForm, m_procedure);
                else if (index == 1)
                {
                    GameEntry.UI.OpenUIForm(UIFormId.ShopForm, m_shopIndex);
                    m_shopIndex = 0;
                }
                else if (index == 2) GameEntry.UI.OpenUIForm(UIFormId.RankForm, null);
                else if (index == 3) GameEntry.UI.OpenUIForm(UIFormId.PlayerForm, null);
                
                GameEntry.Sound.PlayUISound(10001);
            }
            else
            {
                //关闭上一个界面
                // A second switch within 0.2 s comes before the coroutine has found this tab's form.
                if (m_curComp == null) m_curComp = GameEntry.UI.GetUIForm(new[] { UIFormId.MainMenuForm,
                    UIFormId.ShopForm, UIFormId.RankForm, UIFormId.PlayerForm }[index]);
                if (m_curComp != null)
                {
                    GameEntry.UI.CloseUIForm(m_curComp);
                    m_curComp = null;
                }
            }
        }

        private IEnumerator DelaySetCurrentComp(int index)
        {
            yield return new WaitForSeconds(0.2f);
            // Ends as soon as m_curComp is non-null, whichever path set it.
            while (m_curComp == null)
            {
                if (index == 0) m_curComp = GameEntry.UI.GetUIForm(UIFormId.MainMenuForm);
                else if (index == 1) m_curComp = GameEntry.UI.GetUIForm(UIFormId.ShopForm);
                else if (index == 2) m_curComp = GameEntry.UI.GetUIForm(UIFormId.RankForm);
                else if (index == 3) m_curComp = GameEntry.UI.GetUIForm(UIFormId.PlayerForm);
                yield return null;
            }
        }

        public void SetCurrentComp(UGuiForm form)
        {
            m_curComp = form;
        }

        public void OpenShop(int index)
        {
            m_shopIndex = index;
            // Setting isOn raises onValueChanged only when the value changes; if the shop tab is
            // already on, nothing reopens and m_shopIndex stays set.
            m_ShopBtn.isOn = true;
        }
    }
}
