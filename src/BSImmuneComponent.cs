/*
 * A basic skill that gives a living target an ImmunePropertyComponent, creating it on first use,
 * and hands it a duration, two counts and the skill's effect name. This class spawns no effect
 * itself.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSImmuneComponent : BasicSkillComponent
    {
        protected float m_Duration = 0.0f;
        protected int m_DamageSectorCount = 0;
        protected int m_OtherCount = 0;

        public BSImmuneComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                m_Duration = m_ParameterParser.GetFloat(0);
                m_DamageSectorCount = m_ParameterParser.GetInt(1);
                // Parameters 0, 1 and 2 are the duration and the two counts, in that order.
                m_OtherCount = m_ParameterParser.GetInt(2);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            if (target != null && !target.IsDead)
            {
                ImmunePropertyComponent immuneComp = target.GetComponent<ImmunePropertyComponent>();
                if (immuneComp == null)
                {
                    // Only one such component is kept per character, so a repeat application calls
                    // Init again on the existing one with this skill's values.
                    immuneComp = target.gameObject.AddComponent<ImmunePropertyComponent>();
                }
                immuneComp.Init(m_Duration, m_DamageSectorCount, m_OtherCount, 
                    m_BasicSkillInfo != null ? m_BasicSkillInfo.EffectName : string.Empty, target);
            }
        }
    }

}
