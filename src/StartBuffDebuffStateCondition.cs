/*
 * Turns a continuous "is in condition" test into timed triggers. Subclasses implement
 * IsInCondition, and Update grows a timer while it holds for the stored target and zeroes the
 * timer otherwise. IsSelfFulfilled fires once the timer reaches the delay the first time and the
 * interval after that, and TriggerEventHandler consumes that time and counts the firing.
 * Parameters 0 to 2 are the interval, the count and the delay, which is why subclasses read theirs
 * from index 3.
 */
using UnityEngine;
using System.Collections.Generic;
using GalriVo.GameDesign.Skill;
using System.Globalization;

namespace GalriVo.Inverse
{
    public abstract class StartBuffDebuffStateCondition : StartBuffDebuffCondition
    {
        /// <summary>
        /// Time the condition must stay true between repeat firings.
        /// </summary>
        private float m_Interval;
        /// <summary>
        /// Upper bound on firings; 0 means no limit.
        /// </summary>
        private int m_Count;
        /// <summary>
        /// Time the condition must stay true before the first firing.
        /// </summary>
        private float m_Delay;
        private bool m_IsFirstTime;
        /// <summary>
        /// Firings so far, including the first delayed one.
        /// </summary>
        private int m_InConditionTriggerCount;
        /// <summary>
        /// Continuous time the condition has held, minus the time already consumed by firings.
        /// </summary>
        private float m_InConditionTimer;

        protected StartBuffDebuffStateCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.Reset();
            return ret;
        }

        /// <summary>
        /// Virtual so subclasses can extend it. Initialize calls it after the base setup.
        /// </summary>
        public virtual void Reset()
        {
            this.m_IsFirstTime = true;
            this.m_InConditionTriggerCount = 0;
            this.m_InConditionTimer = 0;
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

            if (parameterList.Count < 3)
            {
                Debug.LogError("StartBuffDebuffStateCondition: Parameter Error!");
                return false;
            }

            if (!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Interval))
            {
                Debug.LogError("StartBuffDebuffStateCondition: Parameter Error!");
                return false;
            }

            if (!int.TryParse(parameterList[1], out this.m_Count))
            {
                Debug.LogError("StartBuffDebuffStateCondition: Parameter Error!");
                return false;
            }

            if (!float.TryParse(parameterList[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Delay))
            {
                Debug.LogError("StartBuffDebuffStateCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            // The passed target is tested here, while Update tests the stored target.
            if (!this.IsInCondition(target))
            {
                return false;
            }

            if(this.m_IsFirstTime)
            {
                // The first firing does not check the count.
                return (this.m_InConditionTimer >= this.m_Delay);
            }

            if (this.m_InConditionTimer >= this.m_Interval)
            {
                // Example: with delay 2, interval 3, count 2 and the condition always true, it
                // fires at 2 and again 3 later, then stops because the trigger count has reached
                // 2. With count 1, only the first firing happens.
                if (0 == this.m_Count || this.m_InConditionTriggerCount < this.m_Count)
                {
                    return true;
                }
            }

            return false;
        }

        public override void Update()
        {
            base.Update();
            if (this.IsInCondition(this.m_Target))
            {
                this.m_InConditionTimer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
            }
            else
            {
                // Leaving the condition restarts the wait, but m_IsFirstTime stays false, so on
                // re-entry the wait is the interval, not the delay.
                this.m_InConditionTimer = 0;
            }
        }

        public override void TriggerEventHandler(int triggerCount)
        {
            base.TriggerEventHandler(triggerCount);
            if (this.m_IsFirstTime)
            {
                // Subtracting rather than zeroing keeps the overshoot: a timer of 2.4 with delay 2
                // leaves 0.4 toward the first interval.
                this.m_InConditionTimer -= this.m_Delay;
                this.m_IsFirstTime = false;
            }
            else
            {
                this.m_InConditionTimer -= this.m_Interval;
            }
            this.m_InConditionTriggerCount++;
        }


        /// <summary>
        /// Called on every Update and on each fulfilment check.
        /// </summary>
        public abstract bool IsInCondition(CharacterComponent target);
    }
}
