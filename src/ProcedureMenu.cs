using GameFramework.Procedure;

namespace MyGame
{
    /// <summary>
    /// Home procedure. It opens the tab bar and the home screen with itself as user data, and
    /// changes to ProcedureGame once EnterNextProcedure was called.
    /// </summary>
    public class ProcedureMenu : ProcedureBase
    {
        public override bool UseNativeDialog
        {
            get
            {
                return false;
            }
        }

        public override bool m_EnterNextProcedure
        {
            get;
            set;
        }

        protected override void OnEnter(IProcedureManager procedureOwner)
        {
            base.OnEnter(procedureOwner);
            GameEntry.UI.OpenUIForm(UIFormId.MainGameMenuForm, this);
            GameEntry.UI.OpenUIForm(UIFormId.MainMenuForm, this);
        }

        protected override void OnUpdate(IProcedureManager procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            if (m_EnterNextProcedure)
            {
                ChangeState<ProcedureGame>(procedureOwner);
            }
        }

        protected override void OnLeave(IProcedureManager procedureOwner, bool isShutdown)
        {
            m_EnterNextProcedure = false;

            base.OnLeave(procedureOwner, isShutdown);
        }
    }
}
