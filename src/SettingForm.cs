/*
 * Shows and edits the mute state and volume of three sound groups: Music, Sound and UISound.
 * OnOpen reads each group's current state into a toggle and a slider, and the handlers wired in
 * OnInit write any change straight back through GameEntry.Sound. A toggle that is on means the
 * group is not muted, so the mute value is inverted both when reading and when writing.
 */
using GameFramework;
using GameFramework.Resource;

using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SettingForm : UGuiForm
    {
        /// <summary>
        /// Each toggle's isOn is the inverse of its group's mute flag.
        /// </summary>
        [SerializeField]
        private Toggle m_music;
        [SerializeField]
        private Toggle m_sound;
        [SerializeField]
        private Toggle m_soundUI;

        /// <summary>
        /// Slider values go to SetVolume unchanged, so the slider range is the volume range passed
        /// to the sound component.
        /// </summary>
        [SerializeField]
        private Slider m_musicVolume;
        [SerializeField]
        private Slider m_soundVolume;
        [SerializeField]
        private Slider m_soundUIVolume;

        [SerializeField]
        private GameObject m_backBtn;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            Log.Info("SettingForm-OnInit");
            this.m_musicVolume.onValueChanged.AddListener(OnMusicVolumeChanged);
            this.m_soundVolume.onValueChanged.AddListener(OnSoundVolumeChanged);
            this.m_soundUIVolume.onValueChanged.AddListener(OnUISoundVolumeChanged);

            this.m_music.onValueChanged.AddListener(OnMusicMuteChanged);
            this.m_sound.onValueChanged.AddListener(OnSoundMuteChanged);
            this.m_soundUI.onValueChanged.AddListener(OnUISoundMuteChanged);

            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_backBtn), OnClick);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            Log.Info("SettingForm-OnOpen");
            // Listeners are already attached, so assigning isOn or value here fires the handlers
            // whenever the new value differs, writing the state just read back to the same group.
            this.m_music.isOn = !GameEntry.Sound.IsMuted("Music");
            this.m_musicVolume.value = GameEntry.Sound.GetVolume("Music");

            this.m_sound.isOn = !GameEntry.Sound.IsMuted("Sound");
            this.m_soundVolume.value = GameEntry.Sound.GetVolume("Sound");

            this.m_soundUI.isOn = !GameEntry.Sound.IsMuted("UISound");
            this.m_soundUIVolume.value = GameEntry.Sound.GetVolume("UISound");

            GameEntry.Reporter.SettingClick();
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            Log.Info("SettingForm-OnClose");
        }

        public void OnClick(GameObject go)
        {
            Close();
        }

        public void OnMusicMuteChanged(bool isOn)
        {
            // The group name strings must match those read in OnOpen; turning a toggle off mutes
            // its group.
            GameEntry.Sound.Mute("Music", !isOn);
        }

        public void OnMusicVolumeChanged(float volume)
        {
            GameEntry.Sound.SetVolume("Music", volume);
        }

        public void OnSoundMuteChanged(bool isOn)
        {
            GameEntry.Sound.Mute("Sound", !isOn);
        }

        public void OnSoundVolumeChanged(float volume)
        {
            GameEntry.Sound.SetVolume("Sound", volume);
        }

        public void OnUISoundMuteChanged(bool isOn)
        {
            GameEntry.Sound.Mute("UISound", !isOn);
        }

        public void OnUISoundVolumeChanged(float volume)
        {
            GameEntry.Sound.SetVolume("UISound", volume);
        }
    }
}
