/*
 * A basic skill that heals a living target by a configured amount through ApplyHeal and, when an
 * effect name is set, plays an auto-recycled effect on the target using the target's effect
 * rotation.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSHealComponent : BasicSkillComponent
    {
        protected float m_HealAmount;
   
        public BSHealComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // Parameter 0 is the heal amount; it stays zero if the skill has no info or
                // parameter list.
                m_HealAmount = m_ParameterParser.GetFloat(0);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            // Null or dead targets get neither the heal nor the effect.
            if (target != null && !target.IsDead)
            {
                ApplyHeal.Apply(customSkillComponent, target, isCritical, m_HealAmount);
                if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName))
                {
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(
                        m_BasicSkillInfo.EffectName, target.transform.position, true,
                        BattleEffectManager.GetEffectRotationTransform(target));
                }

            }
        }
    }

}
