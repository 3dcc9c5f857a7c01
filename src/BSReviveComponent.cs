/*
 * A basic skill that brings a dead character back, heroes through HeroComponent.ResetData and
 * other characters through MonsterComponent.ReActivate. In each case the optional effect is
 * spawned at the character's position before the reset.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSReviveComponent : BasicSkillComponent
    {
        public BSReviveComponent()
        {
        }

        /// <summary>
        /// The skill takes no parameters, so there is nothing to parse.
        /// </summary>
        public override void ParseParameters()
        {
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            // Null or living targets are ignored, so a character that is still alive is never
            // reset.
            if (target != null && target.IsDead)
            {
                if (target.IsHero)
                {
                    // When the cast fails, as for a character flagged IsHero that is not a
                    // HeroComponent, no effect plays and nothing is reset; the monster branch
                    // below follows the same rule.
                    HeroComponent heroComponent = target as HeroComponent;
                    if (heroComponent != null)
                    {
                        if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName))
                        {
                            BattleEffectManager.Instance.SpawnAutoRecycledEffect(
                                m_BasicSkillInfo.EffectName, target.transform.position, true,
                                BattleEffectManager.GetEffectRotationTransform(target));
                        }
                        heroComponent.ResetData();
                    }
                }
                else
                {
                    MonsterComponent monsterComponent = target as MonsterComponent;
                    if (monsterComponent != null)
                    {
                        if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName))
                        {
                            BattleEffectManager.Instance.SpawnAutoRecycledEffect(
                                m_BasicSkillInfo.EffectName, target.transform.position, true,
                                BattleEffectManager.GetEffectRotationTransform(target));
                        }
                        monsterComponent.ReActivate();
                    }
                }
            }
        }
    }

}
