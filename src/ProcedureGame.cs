using GameFramework.Procedure;

namespace MyGame
{
    /// <summary>
    /// Procedure while a game form is up. The forms open themselves; it changes back to
    /// ProcedureMenu once EnterNextProcedure was called.
    /// </summary>
    public class ProcedureGame : ProcedureBase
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

        protected override void OnUpdate(IProcedureManager procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            if (m_EnterNextProcedure)
            {
                ChangeState<ProcedureMenu>(procedureOwner);
            }
        }

        protected override void OnLeave(IProcedureManager procedureOwner, bool isShutdown)
        {
            m_EnterNextProcedure = false;

            base.OnLeave(procedureOwner, isShutdown);
        }
    }
}
