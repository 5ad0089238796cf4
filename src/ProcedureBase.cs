namespace MyGame
{
    /// <summary>
    /// 流程基类。
    /// </summary>
    public abstract class ProcedureBase : GameFramework.Procedure.ProcedureBase
    {
        /// <summary>
        /// 是否使用原生对话框。
        /// </summary>
        public abstract bool UseNativeDialog
        {
            get;
        }

        /// <summary>
        /// 是否可以进入下一个流程。
        /// </summary>
        public abstract bool m_EnterNextProcedure
        {
            get; set;
        }

        /// <summary>
        /// 进入下一个流程。
        /// </summary>
        public virtual void EnterNextProcedure()
        {

            m_EnterNextProcedure = true;
        }
    }
}
