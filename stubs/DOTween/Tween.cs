// Stand-in for DOTween's core types (DG.Tweening): Tween, Tweener, Sequence, the callbacks and enums, the settings extensions and the frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
    }
}

// HitHand's using names this namespace, which holds no type that src/ uses; another assembly sees a namespace
// only through a type in it.
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, OutQuad, InCubic, InOutQuart }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public enum RotateMode { Fast }

    public enum ScrambleMode { None }

    public abstract class Tween : Core.ABSSequentiable
    {
        internal TweenCallback onComplete;
        internal bool killed, paused;

        // Moves the tween on by dt seconds; returns the time left over once it has reached its end, or -1 while it runs.
        internal abstract double Advance(double dt);

        // True when the tween works on an object that has been destroyed.
        internal abstract bool TargetGone { get; }

        internal abstract void JumpToEnd();

        internal void FireComplete()
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        internal readonly UnityEngine.Object target;
        internal Ease ease = Ease.OutQuad;
        private readonly float duration;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private double elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.begin = begin;
        }

        internal override bool TargetGone
        {
            get { return (object)target != null && target == null; }
        }

        internal override double Advance(double dt)
        {
            if (apply == null)
            {
                apply = begin();
            }
            elapsed += dt;
            if (elapsed >= duration - 1e-6)
            {
                apply(1f);
                return Math.Max(0.0, elapsed - duration);
            }
            apply(Eases.Evaluate(ease, (float)(elapsed / duration)));
            return -1;
        }

        internal override void JumpToEnd()
        {
            if (apply == null)
            {
                apply = begin();
            }
            elapsed = duration;
            apply(1f);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> parts = new List<Tween>();
        private int current;

        internal override bool TargetGone
        {
            get { return current < parts.Count && parts[current].TargetGone; }
        }

        internal override double Advance(double dt)
        {
            while (current < parts.Count)
            {
                Tween part = parts[current];
                if (part.TargetGone)
                {
                    return -1;
                }
                double left = part.Advance(dt);
                if (left < 0)
                {
                    return -1;
                }
                current++;
                part.FireComplete();
                dt = left;
            }
            return dt;
        }

        internal override void JumpToEnd()
        {
            while (current < parts.Count)
            {
                Tween part = parts[current++];
                part.JumpToEnd();
                part.FireComplete();
            }
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(k * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(k * Math.PI / 2);
                case Ease.OutQuad: return k * (2f - k);
                case Ease.InCubic: return k * k * k;
                case Ease.InOutQuart:
                    if (k < 0.5f)
                    {
                        return 8f * k * k * k * k;
                    }
                    float m = -2f * k + 2f;
                    return 1f - m * m * m * m / 2f;
                default: return k;
            }
        }
    }

    public class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// destroy is ignored in this stub: only the live tweens are killed and the hidden runner
        /// object stays. DOTween with true also destroys its own object and resets its settings.
        /// </summary>
        public static int Clear(bool destroy = false)
        {
            int n = active.Count;
            foreach (Tween t in active)
            {
                t.killed = true;
            }
            active.Clear();
            return n;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                // A runner that was there and is gone means the scene was torn down with its targets.
                if ((object)runner != null)
                {
                    Clear();
                }
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            active.Add(tween);
            return tween;
        }

        // Runs fn on every top-level tween whose target is the given object; returns how many there were.
        internal static int ForTarget(UnityEngine.Object target, Action<Tween> fn)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed && t is Tweener tw && ReferenceEquals(tw.target, target))
                {
                    fn(t);
                    n++;
                }
            }
            return n;
        }

        internal static void Complete(Tween t)
        {
            t.JumpToEnd();
            t.killed = true;
            active.Remove(t);
            t.FireComplete();
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.paused)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    t.killed = true;
                    active.Remove(t);
                    continue;
                }
                try
                {
                    if (t.Advance(dt) >= 0)
                    {
                        t.killed = true;
                        active.Remove(t);
                        t.FireComplete();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }

    public static class DOVirtual
    {
        // A tween on no target that waits delay seconds on the frame runner, then calls callback.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            // ignoreTimeScale is ignored in this stub: the delay runs on Time.deltaTime, so
            // Time.timeScale stretches or freezes it. DOTween counts unscaled time when
            // ignoreTimeScale is true, as it is by default.
            return DOTween.Add(new Tweener(null, delay, () => k => { })).OnComplete(callback);
        }
    }

    // The hidden object that moves every live tween on each frame.
    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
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
            if (t is Tweener tw)
            {
                tw.ease = ease;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.active.Remove(t);
            s.parts.Add(t);
            return s;
        }
    }
}
