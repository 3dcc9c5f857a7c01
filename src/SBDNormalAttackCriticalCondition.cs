/*
 * Event condition fulfilled when the stored target hero lands a critical normal attack. SetTarget
 * moves the subscription to the critical-hit event from the old target to the new one. The handler
 * sets a flag, IsSelfFulfilled reports it, and EndCheckCondition clears it. DeInit unsubscribes
 * every hero on the current team.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class SBDNormalAttackCriticalCondition : StartBuffDebuffCondition
    {
        private bool m_IsFulfilled;

        public SBDNormalAttackCriticalCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_IsFulfilled = false;
            return ret;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            return this.m_IsFulfilled;
        }


        public override void EndCheckCondition()
        {
            base.EndCheckCondition();
            this.m_IsFulfilled = false;
        }

        public override void SetTarget(CharacterComponent target)
        {
            // Unsubscribes the previous target before base.SetTarget replaces it. Targets that are
            // not heroes are not subscribed.
            HeroComponent as_hero = this.m_Target as HeroComponent;
            if(null != as_hero)
            {
                as_hero.NormalAttackCriticalHandler -= this.OnNormalAttackCritical;
            }
            base.SetTarget(target);
            as_hero = this.m_Target as HeroComponent;
            if (null != as_hero)
            {
                as_hero.NormalAttackCriticalHandler += this.OnNormalAttackCritical;
            }
        }

        public override void DeInit()
        {
            base.DeInit();
            // Unsubscribing every hero also covers the current target while it is still on the
            // team.
            List<HeroComponent> all_heroes = HeroTeamComponent.Current.GetAllHeroes();
            foreach (var item in all_heroes)
            {
                item.NormalAttackCriticalHandler -= this.OnNormalAttackCritical;
            }
        }

        public void OnNormalAttackCritical(CharacterComponent component)
        {
            // Compares with the current target, so a critical from any other hero that still has
            // this handler attached is ignored.
            if((null != this.m_Target) && (this.m_Target == component))
            {
                this.m_IsFulfilled = true;
            }
        }
    }
}
