// Replacement for UnityGameFramework.Runtime.LocalizationComponent (written from this project's calls): a key/value dictionary with format arguments.
using System;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.Localization;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Loads Localization/{name}.txt from the program's folder: lines "key TAB value", '#' starts a comment,
    /// a written "\n" in a value is a line break. GetString formats the value with its arguments.
    /// </summary>
    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();
        private Language m_Language = Language.English;

        public Language Language
        {
            get
            {
                return m_Language;
            }
            set
            {
                m_Language = value;
            }
        }

        public void LoadDictionary(string dictionaryName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Localization", dictionaryName + ".txt");
            if (!File.Exists(path))
            {
                throw new GameFrameworkException("Dictionary file '" + path + "' does not exist.");
            }

            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (line.TrimStart().StartsWith("#", StringComparison.Ordinal) || tab <= 0)
                {
                    continue;
                }

                m_Dictionary[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// The value of key, formatted with args when there are any; "&lt;NoKey&gt;key" when the key is missing,
        /// "&lt;Error&gt;key" when the value does not fit the arguments.
        /// </summary>
        public string GetString(string key, params object[] args)
        {
            string value;
            if (key == null || !m_Dictionary.TryGetValue(key, out value))
            {
                return "<NoKey>" + key;
            }

            if (args == null || args.Length == 0)
            {
                return value;
            }

            try
            {
                return string.Format(value, args);
            }
            catch (FormatException)
            {
                return "<Error>" + key;
            }
        }
    }
}
