/*
 * Event condition fulfilled when enough heroes trigger a normal attack together. Initialize
 * subscribes to the combo manager's static event, which passes the list of triggering characters.
 * The handler sets a flag when the list is large enough and, unless every hero counts, contains
 * the stored target. IsSelfFulfilled reports the flag, EndCheckCondition clears it, and DeInit
 * removes the subscription.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class SBDMutualAttackCondition : StartBuffDebuffCondition
    {
        /// <summary>
        /// Minimum size of the trigger list, inclusive.
        /// </summary>
        private int m_MutualAttackCount;
        /// <summary>
        /// When true, any list that is large enough fulfils the condition, whatever the target.
        /// </summary>
        private bool m_IsAffectAllHeroes;
        private bool m_IsFulfilled;

        public SBDMutualAttackCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_IsFulfilled = false;
            ComboManager.HeroTriggerNormalAttackHandler += this.OnHeroTriggerNormalAttack;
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

            if (parameterList.Count < 2)
            {
                Debug.LogError("SBDMutualAttackCondition: Parameter Error!");
                return false;
            }

            if(!int.TryParse(parameterList[0], out this.m_MutualAttackCount))
            {
                Debug.LogError("SBDMutualAttackCondition: Parameter Error!");
                return false;
            }

            if(!bool.TryParse(parameterList[1], out this.m_IsAffectAllHeroes))
            {
                Debug.LogError("SBDMutualAttackCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void DeInit()
        {
            base.DeInit();
            ComboManager.HeroTriggerNormalAttackHandler -= this.OnHeroTriggerNormalAttack;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            return this.m_IsFulfilled;
        }

        public override void EndCheckCondition()
        {
            base.EndCheckCondition();
            // Clearing means each qualifying attack counts for one check window.
            this.m_IsFulfilled = false;
        }

        public void OnHeroTriggerNormalAttack(List<CharacterComponent> triggerList)
        {
            // Example: with a count of 3, a list of three heroes qualifies and a list of two does
            // not. A count of zero or less accepts every non-null list.
            if ((null != triggerList) && (triggerList.Count >= this.m_MutualAttackCount))
            {
                if (this.m_IsAffectAllHeroes)
                {
                    this.m_IsFulfilled = true;
                }
                else if ((null != this.m_Target) && (triggerList.Contains(this.m_Target)))
                {
                    this.m_IsFulfilled = true;
                }
            }
        }
    }

}
