/*
 * Extension methods that start one-shot DOTween animations on a Transform or Image: scale pulses,
 * local moves and fades. Each starter first checks whether DOTween already runs a tween targeting
 * that object and, if so, does nothing, so calls made during an animation are dropped rather than
 * queued. StopThis and DoTweenActive expose the kill and that same check to callers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine.Assertions;

namespace MyGame
{
    public static class DoTweenUtility
    {
        public static void StopThis(this Transform transform)
        {
            transform.DOKill();
        }

        public static bool DoTweenActive(this Transform transform)
        {
            return transform.IsTweening();
        }
        /// <summary>
        /// Yoyo with 2 loops goes to the target and then back to the scale held when the tween
        /// starts. With scale 0.9 and duration 0.1, the object shrinks to 0.9 in 0.1 s and returns
        /// in another 0.1 s.
        /// </summary>
        public static void ToScaleOnce(this Transform transform, float scale,float duration=1,Ease easeType = Ease.Linear)
        {
            if (!transform.IsTweening())
            {
                transform.DOScale(Vector3.one * scale, duration).SetLoops(2, LoopType.Yoyo).SetEase(easeType);
            }
        }
        /// <summary>
        /// 先等待delay时间后，用duration的时间缩放到scale并执行action()，再用duration/2的时间变回Vector3.One。
        /// </summary>
        public static Sequence ToEnlargeDelayAction(this Transform transform, Vector3 scale, TweenCallback action = null, float delay = 0, float duration = 1, Ease easeType = Ease.Linear)
        {
            // Returns null when a tween is already running, so callers must check before chaining.
            // The action fires at the peak, when the first step ends. The return goes to
            // Vector3.one, not the original scale: duration 1 gives 1 s out and 0.5 s back.
            if (!transform.IsTweening())
            {
                var sequence = DOTween.Sequence();
                sequence.SetDelay(delay);
                sequence.Append(transform.DOScale(scale, duration).SetEase(easeType).OnComplete(action));
                sequence.Append(transform.DOScale(Vector3.one, duration / 2).SetEase(easeType));
                return sequence;
            }
            return null;
        }

        public static void ToMoveLocalX(this Transform transform, float dis, float duration = 1, float delay = 0, TweenCallback action = null, Ease easeType = Ease.Linear)
        {
            if (!transform.IsTweening())
            {
                // The end point is fixed from localPosition at call time, so x = 2 with dis = 3
                // moves to 5.
                transform.DOLocalMoveX(transform.localPosition.x + dis, duration).SetEase(easeType).SetDelay(delay).OnComplete(action);
            }
        }

        public static void ToMoveLocalY(this Transform transform, float dis, float duration = 1, float delay = 0, TweenCallback action = null, Ease easeType = Ease.Linear)
        {
            if (!transform.IsTweening())
            {
                transform.DOLocalMoveY(transform.localPosition.y + dis, duration).SetEase(easeType).SetDelay(delay).OnComplete(action);
            }
        }

        //----->Image Area
        /// <summary>
        /// 图片变透明度
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="value">一次变化的值</param>
        /// <param name="duration">运行的时间，运行多久</param>
        public static void ImageFade(this Image image, float value = 1, float duration = 1)
        {
            if (!DOTween.IsTweening(image))
            {
                image.DOFade(value, duration);//执行图片的透明度（值）只变化一次;
            }
        }

        #region 检查是否存在
        static bool IsTweening(this Transform transform)
        {
            return DOTween.IsTweening(transform);
        }
        #endregion
    }
}
