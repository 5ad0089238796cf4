// Replacement for the Game Framework's sound types (written from this project's calls): ISoundGroup, PlaySoundParams.
namespace GameFramework.Sound
{
    /// <summary>
    /// A named group of sounds with its own mute and volume.
    /// </summary>
    public interface ISoundGroup
    {
        string Name
        {
            get;
        }

        bool Mute
        {
            get;
            set;
        }

        float Volume
        {
            get;
            set;
        }
    }

    /// <summary>
    /// How one sound is played.
    /// </summary>
    public class PlaySoundParams
    {
        public PlaySoundParams()
        {
            VolumeInSoundGroup = 1f;
        }

        public int Priority
        {
            get;
            set;
        }

        public bool Loop
        {
            get;
            set;
        }

        public float VolumeInSoundGroup
        {
            get;
            set;
        }
    }
}
