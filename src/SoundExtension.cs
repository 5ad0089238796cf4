using GameFramework;
using GameFramework.DataTable;
using GameFramework.Sound;
using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// Plays UI sounds by their UISound table id, and mutes or sets the volume of a sound group.
    /// Mute and volume are stored in the settings, so ProcedureLaunch can restore them.
    /// </summary>
    public static class SoundExtension
    {
        private const string UISoundGroupName = "UISound";

        /// <summary>
        /// Plays the sound of that UISound row in the UISound group. Returns its serial id, or null
        /// when the id has no row.
        /// </summary>
        public static int? PlayUISound(this SoundComponent soundComponent, int uiSoundId, object userData = null)
        {
            IDataTable<DRUISound> dtUISound = GameEntry.DataTable.GetDataTable<DRUISound>();
            DRUISound drUISound = dtUISound.GetDataRow(uiSoundId);
            if (drUISound == null)
            {
                Log.Warning(string.Format("Can not load UI sound '{0}' from data table.", uiSoundId));
                return null;
            }

            PlaySoundParams playSoundParams = new PlaySoundParams
            {
                Priority = drUISound.Priority,
                Loop = false,
                VolumeInSoundGroup = drUISound.Volume
            };
            return soundComponent.PlaySound(drUISound.AssetName, UISoundGroupName, drUISound.Priority, playSoundParams, userData);
        }

        /// <summary>
        /// An unknown group counts as muted.
        /// </summary>
        public static bool IsMuted(this SoundComponent soundComponent, string soundGroupName)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundComponent, soundGroupName);
            if (soundGroup == null)
            {
                return true;
            }

            return soundGroup.Mute;
        }

        public static void Mute(this SoundComponent soundComponent, string soundGroupName, bool mute)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundComponent, soundGroupName);
            if (soundGroup == null)
            {
                return;
            }

            soundGroup.Mute = mute;
            GameEntry.Setting.SetBool(string.Format("Setting.{0}Muted", soundGroupName), mute);
        }

        /// <summary>
        /// An unknown group has volume 0.
        /// </summary>
        public static float GetVolume(this SoundComponent soundComponent, string soundGroupName)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundComponent, soundGroupName);
            if (soundGroup == null)
            {
                return 0f;
            }

            return soundGroup.Volume;
        }

        public static void SetVolume(this SoundComponent soundComponent, string soundGroupName, float volume)
        {
            ISoundGroup soundGroup = GetSoundGroup(soundComponent, soundGroupName);
            if (soundGroup == null)
            {
                return;
            }

            soundGroup.Volume = volume;
            GameEntry.Setting.SetFloat(string.Format("Setting.{0}Volume", soundGroupName), volume);
        }

        private static ISoundGroup GetSoundGroup(SoundComponent soundComponent, string soundGroupName)
        {
            if (string.IsNullOrEmpty(soundGroupName))
            {
                Log.Warning("Sound group name is invalid.");
                return null;
            }

            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            if (soundGroup == null)
            {
                Log.Warning(string.Format("Sound group '{0}' is invalid.", soundGroupName));
            }

            return soundGroup;
        }
    }
}
