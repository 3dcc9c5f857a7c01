/*
 * Applies a skill to characters this collider touches and ends at the first hit unless penetration
 * is enabled. Init lets BTSkillBaseComponent read parameter 0 and set up progress, then reads
 * parameters 1 to 4: penetration, the two effect names, and whether the caster may be hit.
 * OnTriggerEnter2D filters the touched character and hands it to CastSkill. OnDeInit spawns the
 * destroy effect whenever DeInit runs, whether from a hit or from the progress controller
 * finishing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(Collider2D))]
    public class BTTriggerOnceComponent : BTSkillBaseComponent
    {
        private bool m_Penetrate;
        private string m_PenetrateEffect;
        private string m_DestroyEffect;
        
        public override void Init(CustomSkillComponent customSkill, string[] parameterArray, List<Vector3> path, float speed, bool preserveRotation = false)
        {
            base.Init(customSkill, parameterArray, path, speed, preserveRotation);

            if (parameterArray != null)
            {
                m_Penetrate = ParameterParserComponent.GetBool(parameterArray, 1);
                m_PenetrateEffect = ParameterParserComponent.GetString(parameterArray, 2);
                m_DestroyEffect = ParameterParserComponent.GetString(parameterArray, 3);
                m_IsTriggerOnCaster = ParameterParserComponent.GetBool(parameterArray, 4);
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                // A target qualifies only if it is alive and not immune; the caster is excluded
                // unless m_IsTriggerOnCaster is set or the skill has no caster.
                if (target != null && !target.IsDead && target != m_ImmuneDamageTarget &&
                    (m_IsTriggerOnCaster || m_CustomSkillComponent.Caster == null || target != m_CustomSkillComponent.Caster))
                {
                    CastSkill(target);
                        
                    // Without penetration, the first qualifying hit ends the skill. With it, the
                    // object keeps going and shows the penetrate effect at each target, turned to
                    // match this object's heading.
                    if (!m_Penetrate)
                    {
                        DeInit();
                    }
                    else if(!string.IsNullOrEmpty(m_PenetrateEffect))
                    {
                        GameObject effectObject = BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_PenetrateEffect, collider.transform.position, true, null);
                        if (effectObject != null)
                        {
                            effectObject.transform.rotation = transform.rotation;
                        }
                    }
                }
            }
        }

        private void CastSkill(CharacterComponent target)
        {
            // Buff/debuff skills attach the buff first, then apply the direct basic-skill range if
            // one was set, and hand the buff its own range; both ranges stay -1, and are skipped,
            // unless SetBasicSkillIndexRange or SetBuffBasicSkillIndexRange was called.
            if (m_CustomSkillComponent.IsBuffDebuff())
            {
                BuffDebuffComponent buffDebuff = m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(target, false);
                if (m_BasicSkillBeginIndex >= 0 && m_BasicSkillEndIndex >= 0)
                {
                    m_CustomSkillComponent.ApplyBasicSkills(target, m_BasicSkillBeginIndex, m_BasicSkillEndIndex);
                }

                if (m_BuffBasicSkillBeginIndex >= 0 && m_BuffBasicSkillEndIndex >= 0 && buffDebuff != null)
                {
                    buffDebuff.SetBasicSkillRange(m_BuffBasicSkillBeginIndex, m_BuffBasicSkillEndIndex);
                }
            }
            else
            {
                // Goes through the immune-target check, then applies the index range if one is
                // set, otherwise every basic skill.
                ApplyBasicSkillsOnCharacter(target);
            }
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();

            // Runs on every DeInit, so the destroy effect also appears when the path or timer ends
            // without any hit.
            if (!string.IsNullOrEmpty(m_DestroyEffect))
            {
                GameObject effectObject = BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_DestroyEffect, transform.position, true, null);
                if (effectObject != null)
                {
                    effectObject.transform.rotation = transform.rotation;
                }
            }
        }
    }
}
