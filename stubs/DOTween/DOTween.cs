// Stand-in for DOTween (see README): the tweens the project starts, run for real. Each frame a
// behaviour on a "[DOTween]" object moves every tween on by the real time gone, after its delay
// and through its ease; at the end it sets the end value and calls OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>
    /// The stub has only these three eases, while DOTween's Ease offers many more.
    /// </summary>
    public enum Ease { OutQuad, OutQuart, InOutSine }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal TweenCallback onComplete;
        internal bool killed;
        bool begun;
        readonly float createdAt = Time.time;

        internal abstract void Begin();
        internal abstract void Apply(float eased);

        /// <summary>Moves the tween to the given time; true once it has completed.</summary>
        internal bool Advance(float now)
        {
            float elapsed = now - createdAt - delay;
            if (elapsed < 0) return false;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            float progress = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            Apply(Eased(progress));
            return progress >= 1;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<object> getter;
        readonly Action<object> setter;
        readonly Func<object, object, float, object> lerp;
        readonly Func<object, object, object> add;
        object start;
        object end;

        internal Tweener(object target, Func<object> getter, Action<object> setter, object end, float duration,
            Func<object, object, float, object> lerp, Func<object, object, object> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            TweenManager.Add(this);
        }

        internal override void Begin()
        {
            start = getter();
            if (relative) end = add(start, end);
        }

        internal override void Apply(float eased) => setter(lerp(start, end, eased));

        internal static Tweener Float(object target, Func<float> getter, Action<float> setter, float end, float duration) =>
            new Tweener(target, () => getter(), v => setter((float)v), end, duration,
                (a, b, t) => (float)a + ((float)b - (float)a) * t, (a, b) => (float)a + (float)b);

        internal static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
            new Tweener(target, () => getter(), v => setter((Vector3)v), end, duration,
                (a, b, t) => Vector3.LerpUnclamped((Vector3)a, (Vector3)b, t), (a, b) => (Vector3)a + (Vector3)b);

        internal static Tweener Colour(object target, Func<Color> getter, Action<Color> setter, Color end, float duration) =>
            new Tweener(target, () => getter(), v => setter((Color)v), end, duration,
                (a, b, t) => Color.LerpUnclamped((Color)a, (Color)b, t), (a, b) => (Color)b);
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Vector(null, () => getter(), v => setter(v), endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.localScale.x, v => target.localScale = new Vector3(v, target.localScale.y, target.localScale.z), endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Tweener.Float(target, () => target.localScale.y, v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweener.Float(target, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue, duration);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Tweener.Colour(target, () => target.color, v => target.color = v, endValue, duration);

        /// <summary>Stops every tween on this target where it stands; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target);
    }

    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(tween);
        }

        /// <summary>
        /// DOKill's complete argument never reaches here, so a kill always leaves the target where
        /// it stands and skips OnComplete. In DOTween, DOKill(true) first completes the tween.
        /// </summary>
        internal static int Kill(object target)
        {
            var killed = tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();
            foreach (var t in killed) t.killed = true;
            tweens.RemoveAll(t => t.killed);
            return killed.Count;
        }

        internal static void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                if (tween.killed || (tween.target is UnityEngine.Object o && o == null))
                {
                    tween.killed = true;
                    continue;
                }
                if (!tween.Advance(Time.time)) continue;
                tween.killed = true;
                try { tween.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update();
    }
}
