/*
 * During the hero phase only, a basic skill that shortens the hero sector spawn timer by one
 * configured amount and plays an optional auto-recycled effect at the wheel's phase bar. Its
 * parameters are read again by ParseParameters on every Apply.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSDecreaseBlueSectorSpawnTimeComponent : BasicSkillComponent
    {
        protected float m_Time;

        public BSDecreaseBlueSectorSpawnTimeComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // Parameter 0 is the amount given to ReduceSpawnTime; with no info or parameter
                // list the field keeps its last value, which is zero at first.
                m_Time = m_ParameterParser.GetFloat(0);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            if (PhaseManager.Instance.CurrentState == PhaseManager.State.HeroPhaseState)
            {
                HeroSectorSpawnManager.Instance.ReduceSpawnTime(m_Time);
                if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName))
                {
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(
                        m_BasicSkillInfo.EffectName, WheelComponent.Current.PhaseBarWorldPosition, true, null);
                }
            }

        }
    }

}
