using DG.Tweening;
using GameFramework;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// The subject wheel: seven equal sectors in SubjectType order. SpinTo spins it for about two
    /// seconds to land on the given subject, then reports that subject to every subscribed
    /// callback. A call while it spins is ignored.
    /// </summary>
    public class Turntable : MonoBehaviour
    {
        private const int SectorCount = 7;
        private const int SpinRounds = 3;
        private const float SpinTime = 2f;

        private GameFrameworkAction<SubjectType> m_OnFinishCallback;

        private Tween m_SpinTween;

        public void SubOnFinishCallback(GameFrameworkAction<SubjectType> callback)
        {
            m_OnFinishCallback += callback;
        }

        public void UnSubCallback(GameFrameworkAction<SubjectType> callback)
        {
            m_OnFinishCallback -= callback;
        }

        public void SpinTo(SubjectType subject)
        {
            if (m_SpinTween != null && m_SpinTween.IsActive())
            {
                return;
            }

            // Start from the current angle within one turn, so each spin has the same length.
            float startAngle = transform.localEulerAngles.z % 360f;
            transform.localEulerAngles = new Vector3(0f, 0f, startAngle);

            // Clockwise: whole turns, then on to the subject's sector under the pointer at the top.
            float endAngle = -(SpinRounds * 360f + (int)subject * 360f / SectorCount);
            m_SpinTween = transform.DOLocalRotate(new Vector3(0f, 0f, endAngle), SpinTime, RotateMode.FastBeyond360)
                .SetEase(Ease.OutCubic)
                .OnComplete(() =>
                {
                    m_SpinTween = null;
                    if (m_OnFinishCallback != null)
                    {
                        m_OnFinishCallback(subject);
                    }
                });
        }

        /// <summary>
        /// Stops a spin without reporting it and turns the wheel back to its start.
        /// </summary>
        public void Clear()
        {
            if (m_SpinTween != null)
            {
                m_SpinTween.Kill();
                m_SpinTween = null;
            }

            transform.localEulerAngles = Vector3.zero;
        }
    }
}
