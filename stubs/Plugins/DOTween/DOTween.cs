// Stand-in for DOTween (DG.Tweening): a real tween driven by the frame loop; only Image.DOFade and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private readonly float m_duration;
        private float m_elapsed;
        private bool m_started;
        private Action m_onComplete;

        protected Tween(float duration)
        {
            m_duration = duration;
            TweenRunner.Add(this);
        }

        public Tween OnComplete(Action action)
        {
            m_onComplete = action;
            return this;
        }

        protected abstract bool TargetAlive { get; }
        protected abstract void Begin();
        protected abstract void Apply(float t);

        // Advances by dt; returns false once the tween is over (finished or its target destroyed).
        internal bool Step(float dt)
        {
            if (!TargetAlive) return false;
            if (!m_started) { m_started = true; Begin(); }
            m_elapsed += dt;
            float t = m_elapsed >= m_duration - 1e-4f ? 1f : m_elapsed / m_duration;
            Apply(t);
            if (t < 1f) return true;
            if (m_onComplete != null) m_onComplete();
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }
    }

    internal sealed class FadeTweener : Tweener
    {
        private readonly Graphic m_target;
        private readonly float m_end;
        private float m_start;

        internal FadeTweener(Graphic target, float endValue, float duration) : base(duration)
        {
            m_target = target;
            m_end = endValue;
        }

        protected override bool TargetAlive { get { return m_target != null; } }
        protected override void Begin() { m_start = m_target.color.a; }

        protected override void Apply(float t)
        {
            Color c = m_target.color;
            // Progress becomes alpha unchanged here, so the fade runs linearly, whereas DOTween
            // applies its default ease, OutQuad, unless SetEase picks another.
            c.a = m_start + (m_end - m_start) * t;
            m_target.color = c;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new FadeTweener(target, endValue, duration);
        }
    }

    // Hidden object kept across scenes whose Update advances every live tween by Time.deltaTime.
    internal sealed class TweenRunner : MonoBehaviour
    {
        private static TweenRunner s_instance;
        private readonly List<Tween> m_tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (s_instance == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_instance = go.AddComponent<TweenRunner>();
            }
            s_instance.m_tweens.Add(tween);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in m_tweens.ToArray())
                if (!tween.Step(dt)) m_tweens.Remove(tween);
        }
    }
}
