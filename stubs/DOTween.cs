// Stand-in for DOTween (DG.Tweening): tweens and sequences that the player loop runs over game time,
// eased from the value at their start to the end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutQuad, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target, id;
        internal GameObject link;
        internal float duration, elapsed;
        internal bool unscaled, killed, done, backwards;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, vibrato;
        internal LoopType loopType;
        internal Action onComplete;
        // Reads the start value and returns what sets the value at an eased time.
        internal Func<Action<float>> start;
        private Action<float> _set;

        // Completing runs a tween still playing to its end, callbacks included.
        public void Kill(bool complete = false)
        {
            if (complete && DOTween.Running.Remove(this)) Update(float.MaxValue);
            killed = true;
        }

        private protected bool Dead => killed || link is not null && link == null;

        // Punch and shake: the value swings less and less and comes back to the start.
        internal Tween Swinging(int swings)
        {
            vibrato = swings;
            return this;
        }

        // Returns true once the tween is over.
        internal virtual bool Update(float dt)
        {
            if (Dead || target is UnityEngine.Object o && o == null) return true;
            _set ??= start();
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
            _set(Evaluate(backwards ? 1 - t : t));
            if (t < 1) return false;
            if (loops < 0 || --loops > 0)
            {
                elapsed = 0;
                backwards ^= loopType == LoopType.Yoyo;
                return false;
            }
            onComplete?.Invoke();
            return true;
        }

        private float Evaluate(float t)
        {
            const float back = 1.70158f;
            float u = t - 1;
            if (vibrato > 0) return MathF.Sin(t * MathF.PI * vibrato) * -u;
            switch (ease)
            {
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
                case Ease.InBack: return t * t * ((back + 1) * t - back);
                case Ease.OutBack: return 1 + u * u * ((back + 1) * u + back);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return 1 - u * u;
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _items = new();
        private float _lastStart;

        public Sequence Append(Tween tween) => Insert(duration, tween);
        public Sequence Join(Tween tween) => Insert(_lastStart, tween);
        public Sequence AppendCallback(Action callback) => Insert(duration, new Tween { start = () => _ => { }, onComplete = callback });

        private Sequence Insert(float at, Tween tween)
        {
            DOTween.Running.Remove(tween);
            _lastStart = at;
            _items.Add((at, tween));
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }

        internal override bool Update(float dt)
        {
            if (Dead) return true;
            elapsed += dt;
            foreach (var (at, tween) in _items.ToArray())
                if (!tween.done && elapsed >= at) tween.done = tween.Update(elapsed - at - tween.elapsed);
            if (elapsed < duration) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Running = new();
        public static object instance;

        public static void Init() => instance ??= new object();
        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Kills the tweens with this id or target.</summary>
        public static void Kill(object targetOrId)
        {
            foreach (var tween in Running)
                if (tween.id == targetOrId || tween.target == targetOrId) tween.killed = true;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Running.Add(tween);
            return tween;
        }

        internal static Tween To(object target, float duration, Func<Action<float>> start) =>
            Add(new Tween { target = target, duration = duration, start = start });

        internal static void Update()
        {
            foreach (var tween in Running.ToArray())
                if (tween.Update(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) Running.Remove(tween);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.ease = ease; return tween; }
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween { tween.unscaled = isIndependentUpdate; return tween; }
        public static T SetId<T>(this T tween, object id) where T : Tween { tween.id = id; return tween; }
        public static T SetLink<T>(this T tween, GameObject gameObject) where T : Tween { tween.link = gameObject; return tween; }
        public static T OnComplete<T>(this T tween, Action action) where T : Tween { tween.onComplete = action; return tween; }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            (tween.loops, tween.loopType) = (loops, loopType);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tween To(object target, float duration, Func<float> get, Action<float> set, float end) =>
            DOTween.To(target, duration, () =>
            {
                var from = get();
                return t => set(from + (end - from) * t);
            });

        private static Tween To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            DOTween.To(target, duration, () =>
            {
                var from = get();
                return t => set(from + (end - from) * t);
            });

        private static Tween To(object target, float duration, Func<Quaternion> get, Action<Quaternion> set, Func<Quaternion, float, Quaternion> at) =>
            DOTween.To(target, duration, () =>
            {
                var from = get();
                return t => set(at(from, t));
            });

        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            To(target, duration, () => target.color.a, a => target.color.a = a, endValue);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            To(target, duration, () => target.alpha, a => target.alpha = a, endValue);

        public static Tween DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.rotation, q => target.rotation = q, (from, t) => Quaternion.Slerp(from, Quaternion.Euler(endValue), t));

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localRotation, q => target.localRotation = q, (from, t) => Quaternion.Slerp(from, Quaternion.Euler(endValue), t));

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.To(target, duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = from + punch * t;
            }).Swinging(vibrato);

        public static Tween DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90)
        {
            var axis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            return To(target, duration, () => target.localRotation, q => target.localRotation = q,
                (from, t) => from * Quaternion.AngleAxis(strength * t, axis)).Swinging(vibrato);
        }
    }
}
