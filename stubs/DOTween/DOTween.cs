// Stand-in for DOTween: each tween moves its value linearly, from what it is at the tween's first update to the end value, over the duration on the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool killed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        /// <summary>
        /// Stops it where it is; its OnComplete is not called.
        /// </summary>
        public void Kill() => killed = true;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        static DOTween()
        {
            UnityHost.WorldReset += () => tweens.Clear();
        }

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Start(null, () => getter(), v => setter(v), endValue, duration, Mathf.Lerp);

        /// <summary>
        /// A tween of a value of target (none when null); it stops when target is destroyed.
        /// </summary>
        internal static Tween Start<T>(Object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var from = default(T);
            var tween = new Tween
            {
                target = target,
                duration = duration,
                begin = () => from = get(),
                apply = t => set(lerp(from, endValue, t))
            };
            tweens.Add(tween);
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            return tween;
        }

        internal static void Kill(Object target) => tweens.ForEach(t => t.killed |= t.target == target);

        internal static void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.target is not null && tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.begin();
                }
                tween.elapsed += Time.deltaTime;
                // Progress here is linear in elapsed time, unlike DOTween, whose default ease is
                // OutQuad; a real tween of the same duration moves faster at first and slows
                // toward the end value.
                var t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                tween.apply(t);
                if (t >= 1f)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Steps the tweens once a frame from its hidden, kept GameObject.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update() => DOTween.Update();
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Stops the target's tweens where they are.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Start(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Start(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);

        /// <summary>
        /// Turns the shorter way to the local Euler angles given.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Start(target, () => target.localRotation, v => target.localRotation = v, Quaternion.Euler(endValue), duration, Quaternion.Slerp);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Start(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);

        public static Tween DOScaleY(this Transform target, float endValue, float duration) =>
            DOTween.Start(target, () => target.localScale.y, v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, duration, Mathf.Lerp);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Start(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.Lerp);
    }
}
