/*
 * Event condition fulfilled when the stored target receives a heal or damage whose expected amount
 * is at least a set fraction of its maximum HP. The first parameter picks healing or damage, and
 * Initialize subscribes the single handler to the matching global event. DeInit removes it from
 * the same event. The handler sets a flag that IsSelfFulfilled reports and EndCheckCondition
 * clears.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class SBDOnHPChangedCondition : StartBuffDebuffCondition
    {
        /// <summary>
        /// Chooses which event is listened to. Initialize and DeInit both branch on it, so it must
        /// hold the same value at both calls for the handler to be removed.
        /// </summary>
        private bool m_IsHeal;
        private float m_MinHPChangedRatio;
        private bool m_IsFulfilled;

        public SBDOnHPChangedCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_IsFulfilled = false;

            // The value read here is whatever m_IsHeal holds after base.Initialize has returned.
            if (this.m_IsHeal)
            {
                ApplyHeal.ApplyHealHandler += this.OnHPChanged;
            }
            else
            {
                ApplyDamage.ApplyDamageHandler += this.OnHPChanged;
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

            if (parameterList.Count < 2)
            {
                Debug.LogError("SBDOnHPChangedCondition: Parameter Error!");
                return false;
            }

            if(!bool.TryParse(parameterList[0], out this.m_IsHeal))
            {
                Debug.LogError("SBDOnHPChangedCondition: Parameter Error!");
                return false;
            }

            // Fraction of maximum HP, parsed with the invariant culture.
            if(!float.TryParse(parameterList[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_MinHPChangedRatio))
            {
                Debug.LogError("SBDOnHPChangedCondition: Parameter Error!");
                return false;
            }
            return true;
        }

        public override void DeInit()
        {
            base.DeInit();

            if (this.m_IsHeal)
            {
                ApplyHeal.ApplyHealHandler -= this.OnHPChanged;
            }
            else
            {
                ApplyDamage.ApplyDamageHandler -= this.OnHPChanged;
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

        public void OnHPChanged(CharacterComponent receiver, int expectedAmount, int actualAmount)
        {
            // Only events for the stored target count, compared by reference.
            if ((null != this.m_Target) && (this.m_Target == receiver))
            {
                HPPropertyComponent hp = receiver.GetComponent<HPPropertyComponent>();
                // Uses the expected amount, not the actual one. Example: max HP 2000 and ratio 0.1
                // give a threshold of 200, so an event with an expected amount of 250 qualifies
                // even if the actual amount was smaller.
                if ((null != hp) && (expectedAmount >= hp.Max * this.m_MinHPChangedRatio))
                {
                    this.m_IsFulfilled = true;
                }
            }
        }
    }
}
