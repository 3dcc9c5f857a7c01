/*
 * Aims a trail at a fixed world point instead of a character. Start plays the trail from the
 * caster's position with CastSkill as its arrival callback. CastSkill spawns the hit effect at the
 * point, then either places a buff effect object there and binds the buff to it, or applies basic
 * skills with no character. It finishes with DeInit, whose OnDeInit closes the trail.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CSDirectAttackLocationComponent : SkillBaseComponent
    {
        /// <summary>
        /// World position captured at Init; it does not follow anything afterwards.
        /// </summary>
        private Vector3 m_Target;
        private BezierPathComponent m_TrailComponent;

        private string m_HitEffectName;
        private string m_BuffEffectName;
        private string m_TrailEffectName;

        public void Init(CustomSkillComponent customSkill, Vector3 target, string hitEffectName, string buffEffectName, string trailEffectName)
        {
            base.Init(customSkill);
            m_Target = target;
            m_HitEffectName = hitEffectName;
            m_BuffEffectName = buffEffectName;
            m_TrailEffectName = trailEffectName;
        }

        private void Start()
        {
            if (m_CustomSkillComponent != null && m_CustomSkillComponent.Caster != null)
            {
                GameObject trailEffect = BattleEffectManager.Instance.PlayTrailEffect(m_TrailEffectName, m_CustomSkillComponent.Caster.transform.position, m_Target, true, CastSkill);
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
            if (m_CustomSkillComponent != null && !m_CustomSkillComponent.ShouldInterrupted)
            {
                if (!string.IsNullOrEmpty(m_HitEffectName))
                {
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_HitEffectName, m_Target, true, null);
                }

                if (m_CustomSkillComponent.IsBuffDebuff())
                {
                    // The buff is bound to the spawned effect object rather than to a character;
                    // if spawning returns null, no buff is applied.
                    GameObject buffEffect = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_BuffEffectName, m_Target, true, null);
                    if (buffEffect != null)
                    {
                        m_CustomSkillComponent.ApplyBuffDebuffOnObject(buffEffect, true);
                    }
                }
                else
                {
                    // Both arguments are null, so no character is passed for the basic skills.
                    m_CustomSkillComponent.ApplyBasicSkills(null, null);
                }

                DeInit();
            }
        }
    }
}
