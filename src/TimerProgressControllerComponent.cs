/*
 * Reports progress as elapsed skill time over a fixed duration. Update adds the skill delta each
 * frame, and GetProgress recomputes the unclamped ratio when dirty, so a duration of 2 after 0.5
 * gives 0.25 and can go past 1. Durations below 0.001 report 1 at once.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class TimerProgressControllerComponent : ProgressControllerComponent
    {
        private float m_Duration;
        private float m_ElapsedTime;

        public void Init(float duration)
        {
            m_Duration = duration;
            m_ElapsedTime = 0.0f;
            m_IsProgressDirty = true;
        }

        private void Update()
        {
            m_ElapsedTime += GamePlaySettings.Instance.GetSkillDeltaTime();
            m_IsProgressDirty = true;
        }

        public override float GetProgress()
        {
            if (m_IsProgressDirty)
            {
                m_CachedProgress = m_Duration < 0.001f ? 1.0f : m_ElapsedTime / m_Duration;
                m_IsProgressDirty = false;
            }

            return m_CachedProgress;
        }
    }
}
