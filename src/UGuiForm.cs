using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// Base of every UI form of the game. The framework drives OnInit, OnOpen, OnClose and
    /// OnUpdate; a form closes itself with Close.
    /// </summary>
    public abstract class UGuiForm : UIFormLogic
    {
        /// <summary>
        /// Seconds a form takes to fade in or out; forms wait this long before they take ad
        /// callbacks and use it for their opening tweens.
        /// </summary>
        public const float FadeTime = 0.3f;

        /// <summary>
        /// Fades the form out, then closes it through the UI component (the instance is kept for
        /// the next open). The caller's code after Close still runs with the form's state intact.
        /// </summary>
        public void Close()
        {
            StartCoroutine(CloseAfterFade());
        }

        private IEnumerator CloseAfterFade()
        {
            yield return new WaitForSeconds(FadeTime);
            GameEntry.UI.CloseUIForm(this);
        }
    }
}
