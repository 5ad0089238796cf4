using DG.Tweening;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Base of the game's panels and list items: Awake reaches OnAwake, each frame reaches
    /// UpdateFrame with the frame time, and Close hides the panel.
    /// </summary>
    public class XMonoBehavior : MonoBehaviour
    {
        private const float CloseTweenTime = 0.2f;

        private Tween m_CloseTween;

        private void Awake()
        {
            OnAwake();
        }

        private void Update()
        {
            UpdateFrame(Time.deltaTime);
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void UpdateFrame(float time)
        {
        }

        /// <summary>
        /// Hides the panel. With isTween it first shrinks to nothing over 0.2 s, then it is hidden
        /// and its scale restored for the next showing.
        /// </summary>
        public void Close(bool isTween)
        {
            if (m_CloseTween != null)
            {
                m_CloseTween.Kill();
                m_CloseTween = null;
            }

            if (!isTween || !gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
                return;
            }

            m_CloseTween = transform.DOScale(Vector3.zero, CloseTweenTime).OnComplete(() =>
            {
                m_CloseTween = null;
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
            });
        }
    }
}
