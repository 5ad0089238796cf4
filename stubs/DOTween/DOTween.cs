// Stand-in for the DOTween library (a small working replacement, not DOTween itself): the tween manager and its player-loop runner.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the running tweens; a hidden "[DOTween]" object advances them by Time.deltaTime each frame.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static Core.DOTweenComponent s_Runner;

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        public static int KillAll(bool complete = false)
        {
            List<Tween> tweens = new List<Tween>(s_Tweens);
            tweens.ForEach(t => t.Kill(complete));
            return tweens.Count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return s_Tweens.Exists(t => t.IsActive() && t.HasTarget(targetOrId));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> tweens = s_Tweens.FindAll(t => t.IsActive() && t.HasTarget(targetOrId));
            tweens.ForEach(t => t.Kill(complete));
            return tweens.Count;
        }

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                GameObject runnerObject = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(runnerObject);
                s_Runner = runnerObject.AddComponent<Core.DOTweenComponent>();
            }
            s_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.Advance(deltaTime);
            }
            s_Tweens.RemoveAll(t => !t.IsActive());
        }

        internal static void Clear()
        {
            s_Tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// The runner on the "[DOTween]" object (kept across scene loads); its end drops every tween.
    /// </summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear();
        }
    }

    /// <summary>
    /// Placeholder so that `using DG.Tweening.Core` compiles.
    /// </summary>
    public class TweenerCore
    {
    }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>
    /// Placeholder so that `using DG.Tweening.Core.Enums` compiles.
    /// </summary>
    public enum UpdateNotice
    {
        None, RewindStep
    }
}
