// Replacement for UnityGameFramework.Runtime.SoundComponent (written from this project's calls): sound groups with mute and volume; playing is silent.
using System.Collections.Generic;
using GameFramework;
using GameFramework.Sound;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Keeps the sound groups' mute and volume. PlaySound plays nothing and only hands out a serial id.
    /// </summary>
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, SoundGroup> m_SoundGroups = new Dictionary<string, SoundGroup>();
        private int m_Serial = 0;

        public void AddSoundGroup(string soundGroupName)
        {
            if (m_SoundGroups.ContainsKey(soundGroupName))
            {
                Log.Warning("Sound group '" + soundGroupName + "' already exists.");
                return;
            }

            m_SoundGroups.Add(soundGroupName, new SoundGroup(soundGroupName));
        }

        public bool HasSoundGroup(string soundGroupName)
        {
            return m_SoundGroups.ContainsKey(soundGroupName);
        }

        /// <summary>
        /// The group of that name, or null.
        /// </summary>
        public ISoundGroup GetSoundGroup(string soundGroupName)
        {
            SoundGroup soundGroup;
            return m_SoundGroups.TryGetValue(soundGroupName, out soundGroup) ? soundGroup : null;
        }

        public int PlaySound(string soundAssetName, string soundGroupName, int priority, PlaySoundParams playSoundParams, object userData)
        {
            if (!HasSoundGroup(soundGroupName))
            {
                Log.Warning("Sound group '" + soundGroupName + "' does not exist.");
            }

            return ++m_Serial;
        }

        /// <summary>
        /// A named group; volume starts at 1, unmuted.
        /// </summary>
        private sealed class SoundGroup : ISoundGroup
        {
            public SoundGroup(string name)
            {
                Name = name;
                Volume = 1f;
            }

            public string Name
            {
                get;
                private set;
            }

            public bool Mute
            {
                get;
                set;
            }

            public float Volume
            {
                get;
                set;
            }
        }
    }
}
