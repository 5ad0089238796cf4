/*
 * Logs each lifecycle stage of this UGuiForm-derived form (init, open, close), calling the base
 * implementation first each time, and adds no behaviour of its own.
 */
using UnityEngine;

namespace MyGame
{
    public class ConnectForm : UGuiForm
    {
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            GameFramework.Log.Info("ConnectForm-OnInit");
        }
        
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameFramework.Log.Info("ConnectForm-OnOpen");
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            GameFramework.Log.Info("ConnectForm-OnClose");
        }
    }
}
