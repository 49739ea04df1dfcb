// Stand-in for DOTween (namespace DG.Tweening); not the real library.
// Tweens run on the game clock from a hidden runner object: the delay, then a linear change over the
// duration (eases are accepted and ignored), then OnComplete. A tween stops when its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Shortcut calls and DOTween.To build Tweeners that join one runner component, whose Update
    /// steps every listed tween by Time.deltaTime and then drops the inactive ones. Sequence.Append
    /// takes a tween off that list, so the sequence steps its parts in turn and hands each part's
    /// leftover time to the next.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal object target;
        internal UnityEngine.Object owner;
        internal float delay;
        internal TweenCallback onComplete;
        internal bool active = true;
        private float _waited;

        // Advances by dt. Returns the time left over when the tween ends in this step, else -1.
        internal float Step(float dt)
        {
            if (!active) return -1f;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                active = false;
                return -1f;
            }
            if (_waited < delay)
            {
                _waited += dt;
                if (_waited < delay) return -1f;
                dt = _waited - delay;
            }
            float left = Run(dt);
            if (left < 0f) return -1f;
            active = false;
            if (onComplete != null) onComplete();
            return left;
        }

        protected abstract float Run(float dt);
    }

    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Action _begin;
        private readonly Action<float> _apply;
        private bool _begun;
        private float _elapsed;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            _duration = duration;
            _begin = begin;
            _apply = apply;
        }

        // The start value is read when the tween starts, after its delay.
        protected override float Run(float dt)
        {
            if (!_begun)
            {
                _begun = true;
                _begin();
            }
            _elapsed += dt;
            if (_elapsed < _duration)
            {
                _apply(_elapsed / _duration);
                return -1f;
            }
            _apply(1f);
            return _elapsed - _duration;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _parts = new List<Tween>();
        private int _index;

        public Sequence Append(Tween t)
        {
            DOTween.Runner.tweens.Remove(t);
            _parts.Add(t);
            return this;
        }

        protected override float Run(float dt)
        {
            while (_index < _parts.Count)
            {
                float left = _parts[_index].Step(dt);
                if (left < 0f)
                {
                    if (!_parts[_index].active) active = false;
                    return -1f;
                }
                dt = left;
                _index++;
            }
            return dt;
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class DOTween
    {
        private static DOTweenComponent _runner;

        internal static DOTweenComponent Runner
        {
            get
            {
                if (_runner == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _runner = go.AddComponent<DOTweenComponent>();
                }
                return _runner;
            }
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Runner.tweens.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Tweener t = Make(null, getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
            t.owner = setter.Target as UnityEngine.Object;
            return t;
        }

        // Kills the tweens started on this target; with complete, each first jumps to its end and calls OnComplete.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (_runner == null) return 0;
            int killed = 0;
            foreach (Tween t in _runner.tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, targetOrId)) continue;
                if (complete) t.Step(float.MaxValue);
                t.active = false;
                killed++;
            }
            _runner.tweens.RemoveAll(t => !t.active);
            return killed;
        }

        internal static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            Tweener t = new Tweener(duration, () => start = getter(), f => setter(f >= 1f ? endValue : lerp(start, endValue, f)));
            t.target = target;
            t.owner = target;
            Runner.tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(x, s.y, s.z);
            }, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, y, s.z);
            }, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
    }
}
