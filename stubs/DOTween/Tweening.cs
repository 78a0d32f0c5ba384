// Stand-in for the DOTween tweening library (DG.Tweening), for running the scripts without the package.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        FastBeyond360
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        TweenCallback onComplete;

        // Moves one frame on; true once finished. Eased with DOTween's default (OutQuad).
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(t * (2f - t));
            if (t < 1f)
                return false;
            if (onComplete != null)
                onComplete();
            return true;
        }

        /// <summary>
        /// The argument is ignored, because TweenRunner always drops a tween once it finishes; in
        /// DOTween, autoKill false keeps a finished tween so it can be replayed.
        /// </summary>
        public Tween SetAutoKill(bool autoKillOnCompletion = true)
        {
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here and in DOLocalMove and DOAnchorPos; in DOTween, true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return TweenRunner.Add(target, duration, t => target.position = from + (endValue - from) * t);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return TweenRunner.Add(target, duration, t => target.localPosition = from + (endValue - from) * t);
        }

        // FastBeyond360: the euler angles go the whole way, full turns included.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = target.localEulerAngles;
            return TweenRunner.Add(target, duration, t => target.localEulerAngles = from + (endValue - from) * t);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = target.anchoredPosition;
            return TweenRunner.Add(target, duration, t => target.anchoredPosition = from + (endValue - from) * t);
        }
    }

    // Hidden driver: moves every tween each frame; a tween whose target is destroyed is dropped.
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null || tween.Step(Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }
}
