using System;
using System.Collections.Generic;

namespace AdvGame.FScene.TweenLite
{
    /// <summary>
    /// A value moving from one number to another over a time, driven by the game's frame clock
    /// (<see cref="Update"/>); the step callback gets each value, the done callback runs at the end.
    /// </summary>
    public class TweenLite
    {
        private static readonly List<TweenLite> s_running = new List<TweenLite>();

        private readonly float m_from;
        private readonly float m_to;
        private readonly float m_duration;
        private TweeningFunction m_easing;
        private Action<float> m_update;
        private Action m_done;
        private float m_elapsed;

        private TweenLite(float from, float to, float duration, TweeningFunction easing, Action<float> update, Action done)
        {
            m_from = from;
            m_to = to;
            m_duration = duration;
            m_easing = easing;
            m_update = update;
            m_done = done;
        }

        /// <summary>
        /// Creates and starts a tween.
        /// </summary>
        public static TweenLite To(float from, float to, float duration, TweeningFunction easing, Action<float> update, Action done = null)
        {
            TweenLite tween = new TweenLite(from, to, duration, easing, update, done);
            tween.Start();
            return tween;
        }

        /// <summary>
        /// Runs the tween from its beginning.
        /// </summary>
        public void Start()
        {
            m_elapsed = 0;
            if (!s_running.Contains(this))
                s_running.Add(this);
        }

        /// <summary>
        /// Stops the tween where it is; the done callback does not run.
        /// </summary>
        public void Stop()
        {
            s_running.Remove(this);
        }

        /// <summary>
        /// Stops the tween and drops its callbacks.
        /// </summary>
        public void Release()
        {
            Stop();
            m_easing = null;
            m_update = null;
            m_done = null;
        }

        /// <summary>
        /// Advances every running tween by the milliseconds of one frame.
        /// </summary>
        public static void Update(int milliseconds)
        {
            foreach (TweenLite tween in s_running.ToArray())
            {
                if (s_running.Contains(tween))
                    tween.Step(milliseconds);
            }
        }

        private void Step(int milliseconds)
        {
            m_elapsed = Math.Min(m_elapsed + milliseconds, m_duration);
            if (m_update != null)
                m_update(m_elapsed >= m_duration ? m_to : m_easing(m_elapsed, m_from, m_to - m_from, m_duration));
            if (m_elapsed >= m_duration)
            {
                Stop();
                if (m_done != null)
                    m_done();
            }
        }
    }
}
