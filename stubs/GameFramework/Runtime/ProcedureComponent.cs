// Replacement for UnityGameFramework.Runtime.ProcedureComponent (written from this project's calls): the procedure state machine.
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Procedure;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Start makes one instance of every procedure named in AvailableProcedureTypeNames (full or simple type
    /// names, set by the host as the inspector would) and calls OnInit on each; one frame later the entrance
    /// procedure is entered. The current procedure gets OnUpdate every frame; ChangeProcedure (ChangeState)
    /// calls OnLeave on the old one, then OnEnter on the new. OnDestroy leaves and destroys them all.
    /// </summary>
    public sealed class ProcedureComponent : GameFrameworkComponent, IProcedureManager
    {
        private readonly List<ProcedureBase> m_Procedures = new List<ProcedureBase>();
        private ProcedureBase m_CurrentProcedure = null;

        public string[] AvailableProcedureTypeNames
        {
            get;
            set;
        }

        public string EntranceProcedureTypeName
        {
            get;
            set;
        }

        public ProcedureBase CurrentProcedure
        {
            get
            {
                return m_CurrentProcedure;
            }
        }

        public void ChangeProcedure<T>() where T : ProcedureBase
        {
            ProcedureBase procedure = m_Procedures.Find(p => p is T);
            if (procedure == null)
            {
                throw new GameFrameworkException("Procedure '" + typeof(T).FullName + "' is not available.");
            }

            Enter(procedure);
        }

        private void Start()
        {
            foreach (string typeName in AvailableProcedureTypeNames ?? new string[0])
            {
                System.Type type = AssetLoader.FindType(typeName, typeof(ProcedureBase));
                if (type == null)
                {
                    throw new GameFrameworkException("Procedure type '" + typeName + "' is not found.");
                }

                ProcedureBase procedure = (ProcedureBase)System.Activator.CreateInstance(type);
                m_Procedures.Add(procedure);
            }

            ProcedureBase entrance = m_Procedures.Find(p => p.GetType().FullName == EntranceProcedureTypeName || p.GetType().Name == EntranceProcedureTypeName);
            if (entrance == null)
            {
                throw new GameFrameworkException("Entrance procedure '" + EntranceProcedureTypeName + "' is not available.");
            }

            foreach (ProcedureBase procedure in m_Procedures)
            {
                procedure.OnInit(this);
            }

            StartCoroutine(EnterEntrance(entrance));
        }

        private IEnumerator EnterEntrance(ProcedureBase entrance)
        {
            yield return null;
            Enter(entrance);
        }

        private void Enter(ProcedureBase procedure)
        {
            ProcedureBase previous = m_CurrentProcedure;
            if (previous != null)
            {
                previous.OnLeave(this, false);
            }

            m_CurrentProcedure = procedure;
            procedure.OnEnter(this);
        }

        private void Update()
        {
            if (m_CurrentProcedure != null)
            {
                m_CurrentProcedure.OnUpdate(this, Time.deltaTime, Time.unscaledDeltaTime);
            }
        }

        private void OnDestroy()
        {
            if (m_CurrentProcedure != null)
            {
                m_CurrentProcedure.OnLeave(this, true);
                m_CurrentProcedure = null;
            }

            foreach (ProcedureBase procedure in m_Procedures)
            {
                procedure.OnDestroy(this);
            }

            m_Procedures.Clear();
        }
    }
}
