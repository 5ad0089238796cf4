// Replacement for UnityGameFramework.Runtime.UIComponent (written from this project's calls): UI forms in groups, opened, closed and reused.
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.UI;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Opens UI forms by asset name into groups. Each opening gets a new serial id. An instance is built from
    /// the prefab the asset names (under "UI Form Instances", named after the asset's file name); a closed
    /// instance is kept inactive and reused by the next opening of the same asset, so OnInit runs only on an
    /// instance's first open. Open forms get OnUpdate every frame.
    /// </summary>
    public sealed class UIComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, UIGroup> m_UIGroups = new Dictionary<string, UIGroup>();
        private readonly List<UIForm> m_OpenForms = new List<UIForm>();
        private readonly List<UIForm> m_ClosedForms = new List<UIForm>();
        private Transform m_InstanceRoot = null;
        private int m_Serial = 0;

        protected override void Awake()
        {
            base.Awake();
            m_InstanceRoot = new GameObject("UI Form Instances").transform;
            m_InstanceRoot.SetParent(transform);
        }

        public void AddUIGroup(string uiGroupName, int depth)
        {
            if (m_UIGroups.ContainsKey(uiGroupName))
            {
                Log.Warning("UI group '" + uiGroupName + "' already exists.");
                return;
            }

            m_UIGroups.Add(uiGroupName, new UIGroup(uiGroupName, depth));
        }

        /// <summary>
        /// The form opens at once: the instance is built and OnInit and OnOpen have run before the
        /// serial id is returned, whereas the framework's component may first load the asset and
        /// open the form only when that load finishes.
        /// </summary>
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData)
        {
            UIGroup uiGroup;
            if (!m_UIGroups.TryGetValue(uiGroupName, out uiGroup))
            {
                throw new GameFrameworkException("UI group '" + uiGroupName + "' does not exist.");
            }

            m_ClosedForms.RemoveAll(form => form == null);
            UIForm uiForm = m_ClosedForms.Find(form => form.UIFormAssetName == uiFormAssetName);
            bool isNew = uiForm == null;
            if (isNew)
            {
                uiForm = CreateInstance(uiFormAssetName);
            }
            else
            {
                m_ClosedForms.Remove(uiForm);
            }

            uiForm.SerialId = ++m_Serial;
            uiForm.UIGroup = uiGroup;
            m_OpenForms.Add(uiForm);
            if (isNew)
            {
                uiForm.Logic.OnInit(userData);
            }

            uiForm.Logic.OnOpen(userData);
            return uiForm.SerialId;
        }

        public void CloseUIForm(int serialId)
        {
            UIForm uiForm = GetUIForm(serialId);
            if (uiForm == null)
            {
                // An id that is not open only logs a warning here; the framework's component
                // throws a GameFrameworkException for a form it cannot find.
                Log.Warning("UI form '" + serialId + "' is not open.");
                return;
            }

            CloseUIForm(uiForm);
        }

        public void CloseUIForm(UIForm uiForm)
        {
            if (uiForm == null || !m_OpenForms.Remove(uiForm))
            {
                Log.Warning("UI form '" + (uiForm == null ? "null" : uiForm.name) + "' is not open.");
                return;
            }

            uiForm.Logic.OnClose(null);
            // Closed instances stay in this list for reuse until their objects are destroyed;
            // nothing releases them after a while, as the framework's object pool does.
            m_ClosedForms.Add(uiForm);
        }

        public void CloseAllLoadedUIForms()
        {
            foreach (UIForm uiForm in m_OpenForms.ToArray())
            {
                CloseUIForm(uiForm);
            }
        }

        public UIForm GetUIForm(int serialId)
        {
            return m_OpenForms.Find(form => form != null && form.SerialId == serialId);
        }

        public UIForm GetUIForm(string uiFormAssetName)
        {
            return m_OpenForms.Find(form => form != null && form.UIFormAssetName == uiFormAssetName);
        }

        public bool HasUIForm(string uiFormAssetName)
        {
            return GetUIForm(uiFormAssetName) != null;
        }

        /// <summary>
        /// The open forms, by group depth, then in the order they were opened.
        /// </summary>
        public UIForm[] GetAllLoadedUIForms()
        {
            m_OpenForms.RemoveAll(form => form == null);
            List<UIForm> forms = new List<UIForm>(m_OpenForms);
            forms.Sort((a, b) => a.UIGroup.Depth != b.UIGroup.Depth ? a.UIGroup.Depth.CompareTo(b.UIGroup.Depth) : a.SerialId.CompareTo(b.SerialId));
            return forms.ToArray();
        }

        private void Update()
        {
            foreach (UIForm uiForm in m_OpenForms.ToArray())
            {
                if (uiForm != null && m_OpenForms.Contains(uiForm))
                {
                    uiForm.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }
        }

        private UIForm CreateInstance(string uiFormAssetName)
        {
            GameObject prefab = AssetLoader.GetPrefab(uiFormAssetName);
            if (prefab == null)
            {
                throw new GameFrameworkException("UI form asset '" + uiFormAssetName + "' does not name a component class.");
            }

            GameObject instance = Object.Instantiate(prefab, m_InstanceRoot);
            instance.name = Path.GetFileNameWithoutExtension(uiFormAssetName);
            UIForm uiForm = instance.AddComponent<UIForm>();
            uiForm.UIFormAssetName = uiFormAssetName;
            uiForm.Logic = instance.GetComponent<UIFormLogic>();
            if (uiForm.Logic == null)
            {
                Object.Destroy(instance);
                throw new GameFrameworkException("UI form asset '" + uiFormAssetName + "' has no UIFormLogic.");
            }

            return uiForm;
        }

        /// <summary>
        /// A named group with its depth.
        /// </summary>
        private sealed class UIGroup : IUIGroup
        {
            public UIGroup(string name, int depth)
            {
                Name = name;
                Depth = depth;
            }

            public string Name
            {
                get;
                private set;
            }

            public int Depth
            {
                get;
                private set;
            }
        }
    }
}
