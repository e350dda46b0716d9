// Stand-in for the DOTween library (DG.Tweening): the tweens that the game calls. A tween moves its
// transform from the value at its start to the end value over its duration, frame by frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public class Tweener
    {
        internal enum Property { Position, Scale, Rotation }

        internal readonly Transform target;
        readonly Property property;
        readonly Vector3 end;
        readonly bool[] axes;
        readonly float duration;
        Vector3 from, to;
        float elapsed;
        bool started;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, killed;
        internal Action onComplete;

        internal Tweener(Transform target, Property property, Vector3 end, float duration, params bool[] axes)
        {
            this.target = target;
            this.property = property;
            this.end = end;
            this.duration = duration;
            this.axes = axes;
            Engine.tweens.Add(this);
        }

        Vector3 Value
        {
            get => property == Property.Position ? target.localPosition : property == Property.Scale ? target.localScale : target.localRotation.eulerAngles;
            set
            {
                if (property == Property.Position) target.localPosition = value;
                else if (property == Property.Scale) target.localScale = value;
                else target.localRotation = Quaternion.Euler(value);
            }
        }

        /// <summary>The start value is taken on the first frame, so a zero duration applies on the next frame.</summary>
        internal void Update(float dt)
        {
            if (killed) return;
            if (target.gameObject.destroyed) { killed = true; return; }
            Start();
            elapsed += dt;
            int loop = duration <= 0 ? Math.Max(loops, 1) : (int)(elapsed / duration);
            if (loops >= 0 && loop >= loops) { Complete(); return; }
            float p = (elapsed - loop * duration) / duration;
            Value = Vector3.Lerp(from, to, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
        }

        void Start()
        {
            if (started) return;
            started = true;
            from = Value;
            to = new Vector3(axes[0] ? end.x : from.x, axes[1] ? end.y : from.y, axes[2] ? end.z : from.z);
        }

        internal void Complete()
        {
            Start();
            Value = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? from : to;
            killed = true;
            onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            new Tweener(t, Tweener.Property.Scale, new Vector3(endValue, endValue, endValue), duration, true, true, true);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(t, Tweener.Property.Position, endValue, duration, true, true, true);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            new Tweener(t, Tweener.Property.Position, new Vector3(endValue, 0, 0), duration, true, false, false);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            new Tweener(t, Tweener.Property.Position, new Vector3(0, endValue, 0), duration, false, true, false);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(t, Tweener.Property.Rotation, endValue, duration, true, true, true);

        /// <summary>-1 loops for ever.</summary>
        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType = LoopType.Restart)
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>true runs the tween on unscaled time, so it goes on while the game is paused.</summary>
        public static Tweener SetUpdate(this Tweener t, bool isIndependentUpdate)
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, Action action)
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Stops every tween on the transform, first jumping each to its end when complete is true.</summary>
        public static void DOKill(this Transform t, bool complete = false)
        {
            foreach (Tweener tween in Engine.tweens.FindAll(w => w.target == t)) tween.Kill(complete);
        }

        /// <summary>Stops the tween, first jumping to its end when complete is true; a null tween is left alone.</summary>
        public static void Kill(this Tweener t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }
    }
}
