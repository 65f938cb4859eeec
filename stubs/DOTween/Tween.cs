// A small working replacement for DOTween (namespace DG.Tweening): tweens and sequences that run in
// time with EngineHost's frames (honouring Time.timeScale), interpolate for real with the named
// eases, loop, play backwards and fire their callbacks. Written from the calls the game makes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        public object id;
        public float timeScale = 1f;
        public TweenCallback onComplete, onPlay, onPause, onRewind, onUpdate, onStart, onKill;

        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        /// <summary>
        /// New tweens always start with OutQuad here and DOTween.defaultEaseType is never read, so
        /// changing it has no effect in this stub, unlike DOTween, where a new tween takes the
        /// current defaultEaseType.
        /// </summary>
        internal Ease m_Ease = Ease.OutQuad;
        internal float m_Delay, m_DelayLeft;
        internal bool m_AutoKill = true, m_Playing = true, m_PendingPlay = true, m_Backwards, m_Active = true, m_Started, m_Complete, m_IgnoreTimeScale;
        internal float m_Elapsed;
        internal Sequence m_Parent;

        internal float FullDuration { get { return m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops; } }

        /// <summary>Reads the start values (on the first render).</summary>
        protected abstract void Startup();
        /// <summary>Renders the tween at a time inside one loop.</summary>
        internal abstract void Render(float localTime, bool forward);

        internal void Goto(float position, bool forward = true)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
                onStart?.Invoke();
            }
            m_Elapsed = Mathf.Clamp(position, 0, FullDuration);
            if (m_Elapsed < FullDuration) m_Complete = false;
            int loop = m_Duration > 0 ? (int)(m_Elapsed / m_Duration) : 0;
            float local = m_Elapsed - loop * m_Duration;
            if (m_Loops > 0 && m_Elapsed >= FullDuration) { loop = m_Loops - 1; local = m_Duration; }
            // Only Yoyo changes the position here; LoopType.Incremental plays like Restart in this
            // stub, whereas DOTween adds the full change again on each loop.
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) local = m_Duration - local;
            Render(local, forward);
        }

        internal static float EaseValue(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    return t < 0.5f ? 4 * t * t * ((s2 + 1) * 2 * t - s2) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>One frame: returns true when the tween is gone and leaves the update list.</summary>
        internal bool Update(float scaledDt, float unscaledDt)
        {
            if (!m_Active) return true;
            if (!m_Playing) return false;
            float dt = (m_IgnoreTimeScale ? unscaledDt : scaledDt) * timeScale;
            if (m_DelayLeft > 0)
            {
                m_DelayLeft -= dt;
                if (m_DelayLeft > 0) return false;
                dt = -m_DelayLeft;
            }
            if (m_PendingPlay) { m_PendingPlay = false; onPlay?.Invoke(); }
            Goto(m_Backwards ? m_Elapsed - dt : m_Elapsed + dt, !m_Backwards);
            onUpdate?.Invoke();
            if (!m_Backwards && m_Elapsed >= FullDuration)
            {
                m_Playing = false;
                if (!m_Complete) { m_Complete = true; onComplete?.Invoke(); }
                if (m_AutoKill) { Kill(); return true; }
            }
            else if (m_Backwards && m_Elapsed <= 0)
            {
                m_Playing = false;
                onRewind?.Invoke();
            }
            return !m_Active;
        }

        internal void Kill()
        {
            if (!m_Active) return;
            m_Active = false;
            m_Playing = false;
            onKill?.Invoke();
        }

        internal virtual void ResetProgress()
        {
            m_Complete = false;
            m_DelayLeft = m_Delay;
        }
    }

    /// <summary>A tween of one value: the setup reads the start value and returns how to apply an eased 0..1 progress.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            m_Duration = Math.Max(0, duration);
            m_Setup = setup;
            DOTween.Add(this);
        }

        protected override void Startup() { m_Apply = m_Setup(); }
        internal override void Render(float localTime, bool forward)
        {
            m_Apply(m_Duration > 0 ? EaseValue(m_Ease, Mathf.Clamp01(localTime / m_Duration)) : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();
        internal readonly List<KeyValuePair<float, TweenCallback>> m_Callbacks = new List<KeyValuePair<float, TweenCallback>>();
        private readonly HashSet<int> m_Fired = new HashSet<int>();
        private float m_LastLocal = -1;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal void Insert(float at, Tween t)
        {
            if (t == null) return;
            DOTween.Remove(t);
            t.m_Parent = this;
            t.m_Playing = false;
            m_Children.Add(new KeyValuePair<float, Tween>(at, t));
            m_Duration = Math.Max(m_Duration, at + t.m_Delay + (t.m_Loops < 0 ? 0 : t.FullDuration));
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            m_Callbacks.Add(new KeyValuePair<float, TweenCallback>(at, callback));
            m_Duration = Math.Max(m_Duration, at);
        }

        protected override void Startup() { }

        /// <summary>
        /// The sequence's own ease is never applied: children get the raw local time, unlike
        /// DOTween, which eases a sequence's whole timeline.
        /// </summary>
        internal override void Render(float local, bool forward)
        {
            if (local < m_LastLocal && forward) m_Fired.Clear();
            for (int i = 0; i < m_Children.Count; i++)
            {
                float start = m_Children[i].Key + m_Children[i].Value.m_Delay;
                Tween child = m_Children[i].Value;
                if (local < start && !child.m_Started) continue;
                child.Goto(local - start, forward);
                if (child.m_Elapsed >= child.FullDuration && !child.m_Complete)
                {
                    child.m_Complete = true;
                    child.onComplete?.Invoke();
                }
            }
            for (int i = 0; i < m_Callbacks.Count; i++)
            {
                if (forward && local >= m_Callbacks[i].Key && m_Fired.Add(i)) m_Callbacks[i].Value?.Invoke();
                else if (!forward && local < m_Callbacks[i].Key) m_Fired.Remove(i);
            }
            m_LastLocal = local;
        }

        internal override void ResetProgress()
        {
            base.ResetProgress();
            m_Fired.Clear();
            m_LastLocal = -1;
            foreach (var c in m_Children) c.Value.ResetProgress();
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        public static Ease defaultEaseType = Ease.OutQuad;

        static DOTween()
        {
            Hook();
        }
        internal static void Hook()
        {
            EngineHost.TweenUpdate = (dt, udt) =>
            {
                foreach (Tween t in s_Tweens.ToArray())
                {
                    bool gone = true;
                    EngineHost.Guard(() => gone = t.Update(dt, udt));
                    if (gone) s_Tweens.Remove(t);
                }
            };
            EngineHost.TweenReset = () => s_Tweens.Clear();
        }

        internal static void Add(Tween t) { Hook(); s_Tweens.Add(t); }
        internal static void Remove(Tween t) { s_Tweens.Remove(t); }
        internal static IEnumerable<Tween> ByTarget(object target) { return s_Tweens.Where(t => t.m_Active && (Equals(t.target, target) || Equals(t.id, target))).ToArray(); }

        public static Sequence Sequence() { return new Sequence(); }
        public static int Kill(object targetOrId, bool complete = false) { return ByTarget(targetOrId).Count(t => { if (complete) t.Complete(); t.Kill(); return true; }); }
        public static int Pause(object targetOrId) { return ByTarget(targetOrId).Count(t => { t.Pause(); return true; }); }
        public static int Complete(object targetOrId) { return ByTarget(targetOrId).Count(t => { t.Complete(); return true; }); }
    }
}
