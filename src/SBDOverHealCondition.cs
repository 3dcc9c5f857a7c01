/*
 * Event condition fulfilled when a heal on the stored target overflows by at least a fraction of
 * its maximum HP. Initialize subscribes to the global heal event, and the handler measures
 * overflow as the expected minus the actual amount and sets a flag. IsSelfFulfilled reports the
 * flag and EndCheckCondition clears it. DeInit removes the subscription.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class SBDOverHealCondition : StartBuffDebuffCondition
    {
        /// <summary>
        /// Fraction of maximum HP that the overflow must reach, inclusive.
        /// </summary>
        private float m_OverHealRatio;
        private bool m_IsFulfilled;

        public SBDOverHealCondition()
        {
        }


        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_IsFulfilled = false;

            ApplyHeal.ApplyHealHandler += this.OnHPChanged;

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
                Debug.LogError("SBDOverHealCondition: Parameter Error!");
                return false;
            }

            if(!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_OverHealRatio))
            {
                Debug.LogError("SBDOverHealCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void DeInit()
        {
            base.DeInit();
            ApplyHeal.ApplyHealHandler -= this.OnHPChanged;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            return this.m_IsFulfilled;
        }

        public override void EndCheckCondition()
        {
            base.EndCheckCondition();
            // Clearing means each qualifying heal counts for one check window.
            this.m_IsFulfilled = false;
        }

        public void OnHPChanged(CharacterComponent receiver, int expectedAmount, int actualAmount)
        {
            // Example: a heal expected to restore 300 that actually restored 100 overflows by 200.
            // With max HP 1000 and ratio 0.15 the threshold is 150, so the flag is set.
            float overHealAmount = expectedAmount - actualAmount;
            // A heal with no overflow is ignored, even when the ratio is zero or negative.
            if ((null != this.m_Target) && (this.m_Target == receiver) && (overHealAmount > 0))
            {
                HPPropertyComponent hp = receiver.GetComponent<HPPropertyComponent>();
                if ((null != hp) && (overHealAmount >= hp.Max * this.m_OverHealRatio))
                {
                    this.m_IsFulfilled = true;
                }
            }
        }
    }
}
