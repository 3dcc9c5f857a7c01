/*
 * Delivers a skill to one character at the end of a trail effect. Start plays a trail from caster
 * to target with CastSkill as its arrival callback. CastSkill shows the hit effect at the target,
 * applies the skill and calls DeInit. OnDeInit also tears down the trail so it does not outlive
 * the skill.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CSDirectAttackComponent : SkillBaseComponent
    {
        private CharacterComponent m_Target;
        private BezierPathComponent m_TrailComponent;

        private string m_HitEffectName;
        private string m_TrailEffectName;

        private int m_BasicSkillSplitter;

        public void Init(CustomSkillComponent customSkill, CharacterComponent target, string hitEffectName, string trailEffectName, int basicSkillSplitter)
        {
            base.Init(customSkill);
            m_Target = target;
            m_HitEffectName = hitEffectName;
            m_TrailEffectName = trailEffectName;
            m_BasicSkillSplitter = basicSkillSplitter;
        }

        private void Start()
        {
            // Without a caster or a target, no trail plays and CastSkill is never reached.
            if (m_CustomSkillComponent != null && m_CustomSkillComponent.Caster != null && m_Target != null)
            {
                GameObject trailEffect = BattleEffectManager.Instance.PlayTrailEffect(m_TrailEffectName, m_CustomSkillComponent.Caster.gameObject, m_Target.gameObject, true, CastSkill);
                if (trailEffect != null)
                {
                    // NOTE: for field skill action, the return value should not be null
                    BezierPathComponent trailComponent = trailEffect.GetComponent<BezierPathComponent>();
                    m_TrailComponent = trailComponent;
                }
            }
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();

            if (m_TrailComponent != null)
            {
                m_TrailComponent.DeInit();
            }
        }

        private void CastSkill()
        {
            // When the skill should be interrupted, no effect or skill is applied.
            if (!m_CustomSkillComponent.ShouldInterrupted)
            {
                if (!string.IsNullOrEmpty(m_HitEffectName) && m_Target != null)
                {
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_HitEffectName, BattleEffectManager.GetTargetPoint(m_Target.gameObject), true, null);
                }

                if (m_CustomSkillComponent.IsBuffDebuff())
                {
                    BuffDebuffComponent buffDebuff = m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(m_Target, false);
                    // The splitter divides basic skills between immediate and buff-held ones:
                    // splitter 2 with 5 basic skills applies 0..1 now and gives 2..4 to the buff.
                    // A splitter of 0, or one at least equal to the count, leaves only the buff
                    // applied.
                    if (m_BasicSkillSplitter > 0 && m_BasicSkillSplitter < m_CustomSkillComponent.BasicSkillCount)
                    {
                        m_CustomSkillComponent.ApplyBasicSkills(m_Target, 0, m_BasicSkillSplitter - 1);
                        if (buffDebuff != null)
                        {
                            buffDebuff.SetBasicSkillRange(m_BasicSkillSplitter, m_CustomSkillComponent.BasicSkillCount - 1);
                        }
                    }
                }
                else
                {
                    // Non-buff skills apply every basic skill to the target at once.
                    m_CustomSkillComponent.ApplyBasicSkills(m_Target);
                }
                
                DeInit();
            }
        }
    }
}
