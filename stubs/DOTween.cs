// Stand-in for DOTween (Demigiant): a small working tween engine on the UnityEngine stand-in's
// clock, with only the members that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options { }

namespace DG.Tweening
{
    using DG.Tweening.Core;

    /// <summary>
    /// Only three eases exist in this stub, whereas DOTween offers many more.
    /// </summary>
    public enum Ease { Linear, InOutSine, InBack }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        /// <summary>
        /// New tweens default to Linear in this stub, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool isPlaying = true, isComplete, killed;

        // Brings the tween to t seconds after it was started, its delay included.
        internal abstract void Goto(float t);

        internal void Complete()
        {
            isComplete = true;
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        bool _started;

        internal override void Goto(float t)
        {
            if (t < delay || isComplete || killed) return;
            if (!_started) { _started = true; begin(); }
            float f = duration <= 0 ? 1 : Math.Min(1, (t - delay) / duration);
            apply(Evaluate(f));
            if (f >= 1) Complete();
        }

        internal void Rewind() => isComplete = false;

        float Evaluate(float f)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * f) - 1) / 2;
                case Ease.InBack: return (back + 1) * f * f * f - back * f * f;
                default: return f;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tweener tween)> tweens = new List<(float, Tweener)>();
        internal readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        internal int loops = 1;
        internal float lastInsert;
        int _loop;
        float _done = -1;

        internal override void Goto(float t)
        {
            if (isComplete || killed) return;
            int passed = duration <= 0 ? loops : (int)(t / duration);
            while (_loop < passed && _loop < loops)
            {
                Run(duration);
                if (++_loop < loops)
                {
                    tweens.ForEach(i => i.tween.Rewind());
                    _done = -1;
                }
            }
            if (_loop >= loops) Complete();
            else Run(t - _loop * duration);
        }

        void Run(float t)
        {
            foreach (var (at, callback) in callbacks.OrderBy(c => c.at).ToArray())
                if (at > _done && at <= t && !killed) callback();
            foreach (var (at, tween) in tweens)
                if (!killed) tween.Goto(t - at);
            _done = t;
        }

        internal void Prepend(float interval)
        {
            for (int i = 0; i < tweens.Count; i++) tweens[i] = (tweens[i].at + interval, tweens[i].tween);
            for (int i = 0; i < callbacks.Count; i++) callbacks[i] = (callbacks[i].at + interval, callbacks[i].callback);
            duration += interval;
            lastInsert += interval;
        }

        internal Sequence Insert(float at, Tweener tween)
        {
            DOTween.Active.Remove(tween);
            tweens.Add((at, tween));
            lastInsert = at;
            duration = Math.Max(duration, at + tween.delay + tween.duration);
            return this;
        }
    }

    // Runs the tweens once a frame, after the scripts' Update.
    internal class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.isPlaying || t.killed) continue;
                t.elapsed += Time.deltaTime;
                t.Goto(t.elapsed);
            }
            tweens.RemoveAll(t => t.killed || t.isComplete);
        }
    }

    public static class DOTween
    {
        static DOTweenComponent _component;

        internal static List<Tween> Active
        {
            get
            {
                if (_component == null) _component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                return _component.tweens;
            }
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Active.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            To(getter, setter, endValue, duration, Color.LerpUnclamped);

        internal static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            var t = new Tweener { duration = duration, begin = () => from = getter() };
            t.apply = f => setter(lerp(from, endValue, f));
            Active.Add(t);
            return t;
        }

        public static int Kill(object target)
        {
            Tween[] found = Active.Where(t => !t.killed && t.target != null && ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in found) t.killed = true;
            return found.Length;
        }
    }

    public static class TweenSettingsExtensions
    {
        // On a sequence the delay is put before what it holds, and what is inserted later keeps its own position.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t is Sequence s) s.Prepend(delay);
            else t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Only a loop count is kept, with no loop type. A count of -1, which DOTween reads as
        /// looping forever, makes this stub complete the sequence at its first update without
        /// running anything in it.
        /// </summary>
        public static Sequence SetLoops(this Sequence s, int loops) { s.loops = loops; return s; }
        public static Sequence Append(this Sequence s, Tweener t) => s.Insert(s.duration, t);
        public static Sequence Join(this Sequence s, Tweener t) => s.Insert(s.lastInsert, t);

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.callbacks.Add((atPosition, callback));
            s.duration = Math.Max(s.duration, atPosition);
            return s;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t) => t.killed = true;
        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.isPlaying = true; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped).SetTarget(t);

        // Turns about z the short way round.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(() => t.eulerAngles.z, z => t.eulerAngles = new Vector3(0, 0, z), endValue.z, duration, (a, b, f) => a + Mathf.DeltaAngle(a, b) * f).SetTarget(t);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) => Fade(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOFade(this Text text, float endValue, float duration) => Fade(text, () => text.color, c => text.color = c, endValue, duration);
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => DOTween.To(() => g.alpha, a => g.alpha = a, endValue, duration).SetTarget(g);
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) => DOTween.To(() => r.color, c => r.color = c, endValue, duration).SetTarget(r);
        public static int DOKill(this Component c) => DOTween.Kill(c);

        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float endValue, float duration) =>
            DOTween.To(() => get().a, a => { Color c = get(); c.a = a; set(c); }, endValue, duration).SetTarget(target);
    }
}
