/*
 * Skill area with two phases that applies its skill to each character on entry, then periodically
 * to every character still inside. The first phase lasts while the progress controller runs, shows
 * the first effect and ticks every m_FirstEffectInterval. When progress reaches 1, OnCompleted
 * swaps in the second effect and moves the basic-skill range past m_BasicSkillSplitter; ticks then
 * start after m_SecondEffectDelay and repeat every m_SecondEffectInterval. OnLastBreath is emptied
 * so completion does not destroy the object, and the second phase ends with DeInit once
 * m_SecondEffectLength has elapsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BTTwoPeriodTriggerComponent : BTSkillBaseComponent
    {
        /// <summary>
        /// Holds one entry per trigger entry, so a character with several colliders, or one that
        /// re-enters, may appear more than once; ticks still apply once per distinct character.
        /// </summary>
        private List<CharacterComponent> m_Targets;

        private float m_FirstEffectInterval;
        private string m_FirstEffect;
        private string m_SecondEffect;
        private float m_SecondEffectDelay;
        private float m_SecondEffectInterval;
        private float m_SecondEffectLength;

        /// <summary>
        /// Basic skills 0..splitter-1 belong to the first phase and splitter..count-1 to the
        /// second; for example, splitter 2 with 5 basic skills gives 0..1, then 2..4. At zero or
        /// less the first-phase range stays unset, so all basic skills apply.
        /// </summary>
        private int m_BasicSkillSplitter;

        private float m_EffectTimer = -1f;
        
        // For two sections trigger
        private bool m_IsPlayingSecondEffect;
        private float m_SecondEffectLifeTimer;
        private GameObject m_FirstEffectObject;
        private GameObject m_SecondEffectObject;
        
        public override void Init(CustomSkillComponent customSkill, string[] parameterArray, List<Vector3> path, float speed, bool preserveRotation = false)
        {
            base.Init(customSkill, parameterArray, path, speed, preserveRotation);

            if (parameterArray != null)
            {
                m_FirstEffect = ParameterParserComponent.GetString(parameterArray, 1);
                m_FirstEffectInterval = ParameterParserComponent.GetFloat(parameterArray, 2);
                m_SecondEffect = ParameterParserComponent.GetString(parameterArray, 3);
                m_SecondEffectDelay = ParameterParserComponent.GetFloat(parameterArray, 4);
                m_SecondEffectInterval = ParameterParserComponent.GetFloat(parameterArray, 5);
                m_SecondEffectLength = ParameterParserComponent.GetFloat(parameterArray, 6);
                m_BasicSkillSplitter = ParameterParserComponent.GetInt(parameterArray, 7);
                m_IsTriggerOnCaster = ParameterParserComponent.GetBool(parameterArray, 8);
            }

            m_Targets = new List<CharacterComponent>();
            m_EffectTimer = m_FirstEffectInterval;
            m_IsPlayingSecondEffect = false;

            if (m_BasicSkillSplitter > 0)
            {
                SetBasicSkillIndexRange(0, m_BasicSkillSplitter - 1);
            }

            // Unity only reports 2D trigger contacts when a Rigidbody2D is involved; a kinematic
            // one lets the triggers fire without physics moving the object.
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            if (rigidbody == null)
            {
                rigidbody = gameObject.AddComponent<Rigidbody2D>();
                rigidbody.isKinematic = true;
            }

            if (!string.IsNullOrEmpty(m_FirstEffect))
            {
                // Parented to this object so it follows it; OnCompleted destroys it when the
                // second phase begins.
                m_FirstEffectObject = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_FirstEffect, transform.position, true, transform);
                if (m_FirstEffectObject != null)
                {
                    m_FirstEffectObject.transform.localRotation = Quaternion.identity;
                }
            }
        }

        protected override void OnUpdate()
        {
            // The base progress handling runs only in the first phase; after that the progress
            // controller no longer drives completion.
            if (!m_IsPlayingSecondEffect)
            {
                base.OnUpdate();
            }

            // The timer is decremented before the check in the same frame. With interval 0.5 and
            // steps of 0.2 it reads 0.3, 0.1, then -0.1 and ticks on the third frame, after which
            // it resets to the full interval rather than carrying the overshoot.
            if (m_EffectTimer > 0)
            {
                m_EffectTimer -= GamePlaySettings.Instance.GetSkillDeltaTime();
            }

            if (m_EffectTimer <= 0)
            {
                for (int i = 0; i < m_Targets.Count; i++)
                {
                    // IndexOf returns the first position of a character, so only the first copy of
                    // a duplicated entry is applied.
                    if (m_Targets.IndexOf(m_Targets[i]) == i)
                    {
                        ApplyBasicSkillsOnCharacter(m_Targets[i]);
                    }
                }

                if (m_IsPlayingSecondEffect)
                {
                    m_EffectTimer = m_SecondEffectInterval;
                }
                else
                {
                    m_EffectTimer = m_FirstEffectInterval;
                }
            }

            if (m_IsPlayingSecondEffect)
            {
                m_SecondEffectLifeTimer += GamePlaySettings.Instance.GetSkillDeltaTime();
                // If m_SecondEffectLength is 0 or less, the second phase ends on its first frame.
                if (m_SecondEffectLifeTimer >= m_SecondEffectLength)
                {
                    DeInit();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null && !target.IsDead && (m_IsTriggerOnCaster || m_CustomSkillComponent.Caster == null || target != m_CustomSkillComponent.Caster))
                {
                    // Added even when immune, so the list mirrors the overlap; the immune target
                    // is filtered later by ApplyBasicSkillsOnCharacter on each tick.
                    m_Targets.Add(target);
                    if (target != m_ImmuneDamageTarget)
                    {
                        // Entry applies the skill at once, separately from periodic ticks;
                        // buff/debuff application happens only here, because ticks go through
                        // basic skills.
                        if (m_CustomSkillComponent.IsBuffDebuff())
                        {
                            m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(target, false);
                        }
                        else
                        {
                            ApplyBasicSkillsOnCharacter(target);
                        }
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (m_Targets != null && m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null)
                {
                    // List.Remove drops a single occurrence, matching the single Add made per
                    // entry.
                    m_Targets.Remove(target);
                }
            }
        }

        protected override void OnCompleted()
        {
            // Keeps repeated calls from spawning the second effect again or restarting the
            // second-phase timers.
            if (m_IsPlayingSecondEffect)
            {
                return;
            }

            base.OnCompleted();
            
            if (m_FirstEffectObject != null)
            {
                Destroy(m_FirstEffectObject);
            }

            // With no second effect name, or no positive length, the range is not switched; the
            // phase still starts and then ends at once through the life-timer check.
            if (!string.IsNullOrEmpty(m_SecondEffect) && m_SecondEffectLength > 0f)
            {
                m_SecondEffectObject = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_SecondEffect, transform.position, true, transform);
                if (m_SecondEffectObject != null)
                {
                    m_SecondEffectObject.transform.localRotation = Quaternion.identity;
                    if (m_BasicSkillSplitter > 0 && m_CustomSkillComponent.BasicSkillCount > 0)
                    {
                        SetBasicSkillIndexRange(m_BasicSkillSplitter, m_CustomSkillComponent.BasicSkillCount - 1);
                    }
                }
            }

            // The first second-phase tick waits m_SecondEffectDelay; later ticks use
            // m_SecondEffectInterval.
            m_EffectTimer = m_SecondEffectDelay;
            m_SecondEffectLifeTimer = 0f;
            m_IsPlayingSecondEffect = true;
        }

        protected override void OnLastBreath()
        {
            // Override this function to avoid early destory
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();
            
            if (m_SecondEffectObject != null)
            {
                Destroy(m_SecondEffectObject);
            }
        }
    }
}
