/*
 * A basic skill that changes the current wheel's rotation speed for a time. It initializes a
 * WheelRotateSpeedModifierComponent on the wheel, adding one if none exists, with the configured
 * speed, duration and effect name.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSWheelSpeedComponent : BasicSkillComponent
    {
        protected float m_Speed;
        protected float m_Duration;

        public BSWheelSpeedComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                m_Speed = m_ParameterParser.GetFloat(0);
                // Parameter 0 is the speed and parameter 1 is the duration.
                m_Duration = m_ParameterParser.GetFloat(1);
            }
        }

        // target is not used
        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            WheelComponent wheel = WheelComponent.Current;
            // With no current wheel the skill does nothing.
            if (wheel != null)
            {
                WheelRotateSpeedModifierComponent wheelRotateSpeedModifierComp = wheel.GetComponent<WheelRotateSpeedModifierComponent>();
                if (wheelRotateSpeedModifierComp == null)
                {
                    // One modifier is kept per wheel, so a repeat application calls Init again on
                    // it instead of adding a second one.
                    wheelRotateSpeedModifierComp = wheel.gameObject.AddComponent<WheelRotateSpeedModifierComponent>();
                }
                if (wheelRotateSpeedModifierComp != null)
                {
                    wheelRotateSpeedModifierComp.Init(m_Speed, m_Duration, 
                        m_BasicSkillInfo != null ? m_BasicSkillInfo.EffectName : string.Empty);
                }
            }
        }
    }

}
