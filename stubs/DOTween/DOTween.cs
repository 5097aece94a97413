// Replaces DOTween (DG.Tweening), written from its callers here: tweens and sequences on game time,
// driven by a component on a hidden object made on first use. Every ease runs linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutElastic, OutBack }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal int loops = 1, played;
        internal TweenCallback onComplete;

        internal abstract bool Dead { get; }
        internal abstract bool Advance(float dt);
        internal abstract void Restart();

        // True when the tween has ended: on the end value, after its last loop and OnComplete.
        internal bool Step(float dt)
        {
            if (!Advance(dt)) return false;
            if (loops < 0 || ++played < loops)
            {
                Restart();
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 to;
        readonly float duration;
        Vector3 from;
        float elapsed = -1;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            (this.target, this.get, this.set, this.to, this.duration) = (target, get, set, to, duration);
            DOTween.Play(this);
        }

        internal override bool Dead => target.gameObject.destroyed;

        internal override bool Advance(float dt)
        {
            if (elapsed < 0) (elapsed, from) = (0, get());
            elapsed += dt;
            float k = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            set(k >= 1 ? to : from + (to - from) * k);
            return k >= 1;
        }

        internal override void Restart() => elapsed = -1;
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int current;

        internal override bool Dead => tweens.Exists(t => t.Dead);

        public Sequence Append(Tween t)
        {
            DOTween.playing.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override bool Advance(float dt)
        {
            for (; current < tweens.Count; current++, dt = 0)
                if (!tweens[current].Step(dt)) return false;
            return true;
        }

        internal override void Restart()
        {
            current = 0;
            foreach (var t in tweens)
            {
                t.played = 0;
                t.Restart();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();
        static GameObject driver;

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                driver = new GameObject("[DOTween]") { hideFlags = HideFlags.HideInHierarchy };
                driver.AddComponent<Driver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            playing.Add(tween);
            return tween;
        }

        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in playing.ToArray())
                    if (t.Dead || t.Step(Time.deltaTime)) playing.Remove(t);
            }
        }
    }

    public static class TweenExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        /// <summary>
        /// The ease is dropped here. Real DOTween applies the chosen ease, and its default ease is
        /// OutQuad rather than linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, to, duration);
        /// <summary>
        /// Euler angles interpolate component by component, so 350 to 10 degrees sweeps back
        /// through 180. Real DORotate, in its default fast mode, takes the short 20-degree turn.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, to, duration);
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, to, duration);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float duration) =>
            new Tweener(t, () => t.anchoredPosition, v => t.anchoredPosition = v, to, duration);
    }
}
