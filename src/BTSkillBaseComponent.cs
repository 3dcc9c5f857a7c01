/*
 * Battle skill object whose lifetime follows a progress controller that Init adds to its own
 * GameObject. A path of two or more points gets a PositionProgressControllerComponent that moves
 * the object along it; anything else gets a TimerProgressControllerComponent. Each frame OnUpdate
 * reads that progress and scrubs the Animator to it. Once progress reaches 1 it runs OnCompleted,
 * then OnLastBreath. Subclasses share m_ImmuneDamageTarget, which ApplyBasicSkillsOnCharacter
 * skips, and m_IsTriggerOnCaster, which they read from their own parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BTSkillBaseComponent : SkillBaseComponent
    {
        protected ProgressControllerComponent m_ProgressController;
        /// <summary>
        /// Lifetime given to the timer when parameterArray is null; otherwise parameter 0 supplies
        /// it.
        /// </summary>
        protected static readonly float m_DefaultLifeTime;
        protected CharacterComponent m_ImmuneDamageTarget;
        protected bool m_IsTriggerOnCaster;

        private Animator m_Animator;

        public virtual void Init(CustomSkillComponent customSkill, string[] parameterArray, List<Vector3> path, float speed, bool preserveRotation = false)
        {
            base.Init(customSkill);

            // A single point gives no segment to travel, so only paths with at least two points
            // are followed, and in that case parameter 0 is not read as a lifetime.
            if (path != null && path.Count > 1)
            {
                PositionProgressControllerComponent progressController = gameObject.AddComponent<PositionProgressControllerComponent>();
                if (progressController != null)
                {
                    progressController.Init(path, speed, preserveRotation);
                    m_ProgressController = progressController;
                }
            }
            else
            {
                float lifeTime = m_DefaultLifeTime;
                if (parameterArray != null)
                {
                    lifeTime = ParameterParserComponent.GetFloat(parameterArray, 0);
                }

                TimerProgressControllerComponent timerController = gameObject.AddComponent<TimerProgressControllerComponent>();
                if (timerController != null)
                {
                    timerController.Init(lifeTime);
                    m_ProgressController = timerController;
                }
            }

            m_ImmuneDamageTarget = null;
            m_Animator = GetComponent<Animator>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_ProgressController != null)
            {
                // Progress is not clamped (a timer can pass 1), so the animation is pinned to its
                // end before OnCompleted and OnLastBreath run; unless a subclass overrides
                // OnLastBreath, it calls DeInit, which stops further updates.
                if (m_ProgressController.GetProgress() >= 1)
                {
                    if (m_Animator != null)
                    {
                        m_Animator.Play(0, 0, 1);
                    }

                    OnCompleted();
                    OnLastBreath();

                }
                else
                {
                    if (m_Animator != null)
                    {
                        // Normalized time on layer 0 follows progress, so an object a quarter of
                        // the way along its path shows the animation a quarter through.
                        m_Animator.Play(0, 0, m_ProgressController.GetProgress());
                    }
                }
            }
        }

        public void SetImmuneDamageTarget(CharacterComponent target)
        {
            m_ImmuneDamageTarget = target;
        }

        protected override void ApplyBasicSkillsOnCharacter(CharacterComponent target)
        {
            // Null targets and the immune target get nothing; every other target goes through the
            // inherited application, which honours the basic-skill index range when one is set.
            if (target != null && target != m_ImmuneDamageTarget)
            {
                base.ApplyBasicSkillsOnCharacter(target);
            }
        }
    }
}
