/*
 * During the hero phase only, a basic skill that hands a configured ratio to
 * PhaseManager.SetDecreaseRatio and plays an optional auto-recycled effect at the wheel's phase
 * bar.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSPhaseDecreaseRatioComponent : BasicSkillComponent
    {
        protected float m_Ratio;

        public BSPhaseDecreaseRatioComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // Parameter 0 is the ratio; without info or a parameter list it keeps its previous
                // value.
                m_Ratio = m_ParameterParser.GetFloat(0);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            // In any other phase the call does nothing, and no effect plays either.
            if (PhaseManager.Instance.CurrentState == PhaseManager.State.HeroPhaseState)
            {
                PhaseManager.Instance.SetDecreaseRatio(m_Ratio);
                if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName))
                {
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(
                        m_BasicSkillInfo.EffectName, WheelComponent.Current.PhaseBarWorldPosition, true, null);
                }
            }
        }
    }

}
