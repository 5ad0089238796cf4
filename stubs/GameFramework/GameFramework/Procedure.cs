// Replacement for the Game Framework's procedure types (written from this project's calls): IProcedureManager, ProcedureBase.
namespace GameFramework.Procedure
{
    /// <summary>
    /// The owner of the procedures: knows the current one and changes to another.
    /// </summary>
    public interface IProcedureManager
    {
        ProcedureBase CurrentProcedure
        {
            get;
        }

        void ChangeProcedure<T>() where T : ProcedureBase;
    }

    /// <summary>
    /// A state of the game's procedure state machine. OnInit runs once for every procedure at start-up,
    /// OnEnter/OnLeave around each stay, OnUpdate every frame while current, OnDestroy at shutdown.
    /// </summary>
    public abstract class ProcedureBase
    {
        protected internal virtual void OnInit(IProcedureManager procedureOwner)
        {
        }

        protected internal virtual void OnEnter(IProcedureManager procedureOwner)
        {
        }

        protected internal virtual void OnUpdate(IProcedureManager procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnLeave(IProcedureManager procedureOwner, bool isShutdown)
        {
        }

        protected internal virtual void OnDestroy(IProcedureManager procedureOwner)
        {
        }

        /// <summary>
        /// Leaves this procedure (OnLeave) and enters TState (OnEnter).
        /// </summary>
        protected void ChangeState<TState>(IProcedureManager procedureOwner) where TState : ProcedureBase
        {
            if (procedureOwner == null)
            {
                throw new GameFrameworkException("Procedure owner is invalid.");
            }

            procedureOwner.ChangeProcedure<TState>();
        }
    }
}
