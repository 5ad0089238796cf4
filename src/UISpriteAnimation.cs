/*
 * Each Update turns the time since Rewind into a frame index, and ShowFrame shows that frame's
 * sprite, adding an Image to the object the first time it is needed; SetSprites loads a sequence,
 * Rewind starts it from frame 0, and Pause halts it where it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    /// <summary>
    /// Plays a sprite sequence on the Image of its object at m_FrameRate frames a second, once
    /// (stopping on the last frame).
    /// </summary>
    public class UISpriteAnimation : MonoBehaviour
    {
        [SerializeField]
        private int m_FrameRate = 20;

        private Image m_Image;
        private Sprite[] m_Sprites;
        private float m_PlayTime;
        private int m_FrameIndex;
        private bool m_IsPlaying;

        /// <summary>
        /// Resets the clock but neither shows frame 0 nor changes m_IsPlaying; call Rewind to show
        /// and play the new sequence.
        /// </summary>
        public void SetSprites(Sprite[] sprites)
        {
            m_Sprites = sprites;
            m_PlayTime = 0f;
            m_FrameIndex = 0;
        }

        /// <summary>
        /// Shows the first frame and plays from there.
        /// </summary>
        public void Rewind()
        {
            m_PlayTime = 0f;
            m_IsPlaying = true;
            ShowFrame(0);
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        private void Update()
        {
            if (!m_IsPlaying || m_Sprites == null || m_Sprites.Length == 0 || m_FrameRate <= 0)
            {
                return;
            }

            m_PlayTime += Time.deltaTime;
            // At 20 frames a second, 0.12 s played gives frame 2.
            int frameIndex = (int)(m_PlayTime * m_FrameRate);
            // Past the end it holds the last frame and stops: 10 sprites at 20 frames a second end
            // after 0.5 s.
            if (frameIndex >= m_Sprites.Length)
            {
                frameIndex = m_Sprites.Length - 1;
                m_IsPlaying = false;
            }

            if (frameIndex != m_FrameIndex)
            {
                ShowFrame(frameIndex);
            }
        }

        private void ShowFrame(int frameIndex)
        {
            m_FrameIndex = frameIndex;
            if (m_Sprites == null || frameIndex >= m_Sprites.Length)
            {
                return;
            }

            if (m_Image == null)
            {
                m_Image = gameObject.GetOrAddComponent<Image>();
            }

            m_Image.sprite = m_Sprites[frameIndex];
        }
    }
}
