/*
 * Keeps a summoned team member alive for a fixed span of skill time, then removes it. Init stores
 * the duration and Start copies it into the countdown. OnUpdate subtracts the skill delta time and
 * calls DeInit at zero. OnDeInit spawns the disappear effect and removes the member from the
 * current HeroTeamComponent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CSCloneComponent : SkillBaseComponent
    {
        private HandleHeroCellRotateComponent m_HeroCellRotateComponent;

        private float m_Duration;
        private float m_Timer;

        private string m_DisappearEffectName;

        public void Init(CustomSkillComponent customSkill, float duration, HandleHeroCellRotateComponent heroCellRotateComponent, string disappearEffectName)
        {
            base.Init(customSkill);
            m_Duration = duration;
            m_HeroCellRotateComponent = heroCellRotateComponent;
            m_DisappearEffectName = disappearEffectName;
        }

        private void Start()
        {
            // Init must run before Start so the countdown begins from the given duration; a
            // duration of 3 ends the clone on the first frame where accumulated skill time reaches
            // 3.
            m_Timer = m_Duration;
        }

        protected override void OnUpdate()
        {
            m_Timer -= GamePlaySettings.Instance.GetSkillDeltaTime();

            if (m_Timer <= 0f)
            {
                DeInit();
            }
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();

            if (!string.IsNullOrEmpty(m_DisappearEffectName))
            {
                BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_DisappearEffectName, transform.position, true, null);
            }

            HeroTeamComponent.Current.RemoveTeamMember(m_HeroCellRotateComponent);
        }
    }
}
