// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, timed by the engine frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub leaves out, so only restarting and
    /// back-and-forth loops can be asked for.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd, which this stub leaves out.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayElapsed, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool active = true, isPlaying = true, started, rendered, isComplete;
        internal Sequence sequence;
        internal float sequenceStart;
        internal TweenCallback onComplete, onPlay;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal virtual void Startup() { }

        // Shows the tween at an eased fraction of one loop.
        internal abstract void Render(float easedFraction);

        internal virtual bool TargetDestroyed() => target is UnityEngine.Object o && o == null;

        internal void Start()
        {
            started = true;
            Startup();
            onPlay?.Invoke();
        }

        internal void Update(float dt)
        {
            if (!isPlaying) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started) Start();
            Goto(position + dt);
        }

        // Moves to a position on the whole timeline (all loops, no delay).
        internal void Goto(float p)
        {
            float full = FullDuration;
            p = Math.Clamp(p, 0f, full);
            int prevLoop = LoopIndex(position), loop = LoopIndex(p);
            for (int i = prevLoop; i < loop; i++)
            {
                RenderLoop(i, duration);
                if (loopType == LoopType.Restart) RenderLoop(i + 1, 0f);
            }
            position = p;
            rendered = true;
            RenderLoop(loop, p - loop * duration);
            if (p < full)
            {
                isComplete = false;
                return;
            }
            if (isComplete) return;
            isComplete = true;
            onComplete?.Invoke();
            if (sequence == null) Kill(false);
        }

        int LoopIndex(float p)
        {
            if (duration <= 0f) return 0;
            int i = (int)(p / duration);
            return loops > 0 && i >= loops ? loops - 1 : i;
        }

        void RenderLoop(int loop, float local)
        {
            float t = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - local : local;
            Render(EaseCurves.Evaluate(ease, duration > 0f ? t / duration : 1f));
        }

        internal void Complete()
        {
            if (!active || loops < 0) return;
            if (!started)
            {
                delayElapsed = delay;
                Start();
            }
            Goto(FullDuration);
        }

        internal void Kill(bool complete)
        {
            if (!active || sequence != null) return;
            if (complete) Complete();
            Deactivate();
        }

        internal virtual void Deactivate()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override void Startup() => startup?.Invoke();

        internal override void Render(float easedFraction) => apply(easedFraction);
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastInsert, lastTime;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Join(Tween t) => Insert(lastInsert, t);

        public Sequence AppendInterval(float interval)
        {
            lastInsert = duration;
            duration += interval;
            return this;
        }

        /// <summary>
        /// Callers can reach this only through Append and Join, because it is private here. DOTween
        /// lets callers insert a tween at any position in a sequence.
        /// </summary>
        Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            t.sequence = this;
            if (t.loops < 0) t.loops = 1;
            t.sequenceStart = at + t.delay;
            t.delay = 0f;
            items.Add(t);
            lastInsert = at;
            duration = Math.Max(duration, t.sequenceStart + t.FullDuration);
            return this;
        }

        internal override void Render(float easedFraction)
        {
            float time = easedFraction * duration;
            bool backwards = time < lastTime;
            lastTime = time;
            int n = items.Count;
            for (int k = 0; k < n; k++)
            {
                Tween c = items[backwards ? n - 1 - k : k];
                if (!c.started)
                {
                    if (time < c.sequenceStart) continue;
                    c.Start();
                }
                float ct = Math.Clamp(time - c.sequenceStart, 0f, c.FullDuration);
                if (!c.rendered || ct != c.position) c.Goto(ct);
            }
        }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed()) return true;
            foreach (Tween c in items)
            {
                if (c.TargetDestroyed()) return true;
            }
            return false;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Tween c in items)
            {
                c.active = false;
                c.isPlaying = false;
            }
        }
    }
}
