// Replacement for UnityGameFramework.Runtime.SettingComponent (written from this project's calls): settings kept as strings in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GameFramework;
using LitJson;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Named settings, each stored as a string. Awake loads them from Settings.json under
    /// Application.persistentDataPath; every Set writes the file again, so a restart finds them.
    /// </summary>
    public sealed class SettingComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Settings = new Dictionary<string, string>();

        private static string FilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "Settings.json");
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (!File.Exists(FilePath))
            {
                return;
            }

            try
            {
                JsonData data = JsonMapper.ToObject(File.ReadAllText(FilePath));
                foreach (string key in data.Keys)
                {
                    if (data[key] != null)
                    {
                        m_Settings[key] = data[key].ToString();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Warning("Settings file '" + FilePath + "' cannot be read: " + exception.Message);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonMapper.ToJson(m_Settings));
        }

        public bool HasSetting(string settingName)
        {
            return m_Settings.ContainsKey(settingName);
        }

        public bool GetBool(string settingName, bool defaultValue = false)
        {
            bool value;
            return bool.TryParse(GetString(settingName), out value) ? value : defaultValue;
        }

        public void SetBool(string settingName, bool value)
        {
            SetString(settingName, value.ToString());
        }

        public int GetInt(string settingName, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(settingName), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SetInt(string settingName, int value)
        {
            SetString(settingName, value.ToString(CultureInfo.InvariantCulture));
        }

        public float GetFloat(string settingName, float defaultValue = 0f)
        {
            float value;
            return float.TryParse(GetString(settingName), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SetFloat(string settingName, float value)
        {
            SetString(settingName, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public string GetString(string settingName, string defaultValue = null)
        {
            string value;
            return m_Settings.TryGetValue(settingName, out value) ? value : defaultValue;
        }

        public void SetString(string settingName, string value)
        {
            m_Settings[settingName] = value;
            // Each set writes the whole file at once, whereas the framework's component keeps
            // changes in memory until Save is called.
            Save();
        }

        /// <summary>
        /// The setting read as JSON through Utility.Json; default(T) when it does not exist.
        /// </summary>
        public T GetObject<T>(string settingName)
        {
            string json = GetString(settingName);
            return json == null ? default(T) : Utility.Json.ToObject<T>(json);
        }

        public void SetObject<T>(string settingName, T obj)
        {
            SetString(settingName, Utility.Json.ToJson(obj));
        }
    }
}
