/*
 * Event condition fulfilled when a hero triggers an active skill that matches a relation to the
 * stored target. Initialize resets the flag and subscribes OnTriggerActiveSkill to every hero on
 * the current team. The handler sets the flag, IsSelfFulfilled reports it, and EndCheckCondition
 * clears it for the next window. DeInit unsubscribes the heroes on the team at that time.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class SBDHeroUseActiveSkillCondition : StartBuffDebuffCondition
    {
        private int m_TargetType;
        /// <summary>
        /// Set by hero events between checks and cleared after each check.
        /// </summary>
        private bool m_IsFulfilled;

        public SBDHeroUseActiveSkillCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_IsFulfilled = false;

            // Only heroes on the team at initialization are subscribed. DeInit unsubscribes
            // whichever heroes are in the list when it runs.
            List<HeroComponent> heroes = HeroTeamComponent.Current.GetAllHeroes();
            for (int heroIndex = 0; heroIndex < heroes.Count; ++heroIndex)
            {
                HeroComponent hero = heroes[heroIndex];
                hero.TriggerActiveSkillHandler += this.OnTriggerActiveSkill;
            }
            return ret;
        }

        protected override bool ParseParameter()
        {
            if (!base.ParseParameter())
            {
                return false;
            }

            List<string> parameterList = m_SkillConditionInfo.Parameters;
            if (null == parameterList)
            {
                return false;
            }

            if (parameterList.Count < 1)
            {
                Debug.LogError("SBDHeroUseActiveSkillCondition: Parameter Error!");
                return false;
            }

            // Relation code from the first parameter.
            if(!int.TryParse(parameterList[0], out this.m_TargetType))
            {
                Debug.LogError("SBDHeroUseActiveSkillCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void DeInit()
        {
            base.DeInit();

            List<HeroComponent> heroes = HeroTeamComponent.Current.GetAllHeroes();
            for (int heroIndex = 0; heroIndex < heroes.Count; ++heroIndex)
            {
                HeroComponent hero = heroes[heroIndex];
                hero.TriggerActiveSkillHandler -= this.OnTriggerActiveSkill;
            }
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

        public void OnTriggerActiveSkill(CharacterComponent component)
        {
            // Each event assigns the flag rather than adding to it, so within one window the last
            // event decides. For Target, a skill from the target followed by a skill from another
            // hero leaves the flag false.
            switch (this.m_TargetType)
            {
                case (int)RelationType.Any:
                    this.m_IsFulfilled = true;
                    break;
                case (int)RelationType.NotTarget:
                    // NotTarget counts any hero when no target is stored.
                    this.m_IsFulfilled = ((null == this.m_Target) || (component != this.m_Target));
                    break;
                case (int)RelationType.Target:
                    // Target needs a stored target and compares by reference.
                    this.m_IsFulfilled = ((null != this.m_Target) && (component == this.m_Target));
                    break;
                default:
                    // Other relation codes leave the flag as it was.
                    break;
            }
        }
    }
}
