// Stands in for DOTween (DG.Tweening): tweens advanced each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;

        internal abstract bool TargetGone { get; }
        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal bool Step(float dt)
        {
            if (TargetGone) return true;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            // Linear is used as is and every other ease runs as OutQuad, t·(2−t), e.g. t = 0.5
            // gives 0.75; DOTween itself offers many more curves.
            Apply(ease == Ease.Linear ? t : t * (2 - t));
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float end;
        readonly bool snapping;
        float start;

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration, bool snapping)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.snapping = snapping;
            DOTweenDriver.Add(this);
        }

        internal override bool TargetGone => target == null;
        internal override void Begin() => start = getter();
        internal override void Apply(float t)
        {
            float v = start + (end - start) * t;
            setter(snapping ? Mathf.Round(v) : v);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    internal class DOTweenDriver : MonoBehaviour
    {
        static DOTweenDriver driver;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
                if (t.Step(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
