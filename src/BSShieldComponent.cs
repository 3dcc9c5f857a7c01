/*
 * A basic skill that adds shield points, with a decay interval and a decay step, to a living
 * target's existing ShieldPropertyComponent and then plays an optional effect on the target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSShieldComponent : BasicSkillComponent
    {
        protected int m_ShieldAmount;
        protected float m_DecayInterval;
        protected int m_DecayValue = 0;
        
        public BSShieldComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // Parameter 0 is the shield amount and parameter 1 is the decay interval.
                m_ShieldAmount = m_ParameterParser.GetInt(0);
                m_DecayInterval = m_ParameterParser.GetFloat(1);
                // The decay step is clamped to at least 1, so a configured 0 or -3 becomes 1; it
                // stays 0 only if parsing has never run with a parameter list.
                m_DecayValue = Mathf.Max(1, m_ParameterParser.GetInt(2));
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            if (target != null && !target.IsDead)
            {
                ShieldPropertyComponent shieldComp = target.GetComponent<ShieldPropertyComponent>();
                // No shield component is created here, so a target without one gets only the
                // effect.
                if (shieldComp != null)
                {
                    shieldComp.AddShield(m_ShieldAmount, m_DecayInterval, m_DecayValue);
                }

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
