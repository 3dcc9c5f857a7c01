/*
 * Event condition that fires repeatedly on a timer. Update adds buff-debuff delta time to m_Timer.
 * IsSelfFulfilled compares the timer with either an optional first-trigger time or the interval,
 * and EndCheckCondition rolls the timer forward after a check. The parameters are the interval, a
 * flag for an early first trigger, and an optional first-trigger time.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class SBDIntevalCondition : StartBuffDebuffCondition
    {
        /// <summary>
        /// When set, the first firing waits only for m_StartTriggerTime instead of a full interval.
        /// </summary>
        private bool m_StartRightAway;
        private float m_Inteval;
        private float m_Timer;
        /// <summary>
        /// Stays false until the first EndCheckCondition in which the timer has reached the start
        /// trigger time.
        /// </summary>
        private bool m_NotFirstTime;
        private float m_StartTriggerTime;
        private static readonly float m_DefaultStartTriggerTime = 0;

        public SBDIntevalCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_StartTriggerTime = m_DefaultStartTriggerTime;
            this.m_NotFirstTime = false;
            this.m_Timer = 0;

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
                Debug.LogError("SBDIntevalCondition: Parameter Error!");
                return false;
            }

            if(!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Inteval))
            {
                Debug.LogError("SBDIntevalCondition: Parameter Error!");
                return false;
            }

            if (!bool.TryParse(parameterList[1], out this.m_StartRightAway))
            {
                Debug.LogError("SBDIntevalCondition: Parameter Error!");
                return false;
            }

            // The third value is optional and is read only when the early start is enabled. An
            // empty string keeps the default of zero. An unparsable value logs an error and falls
            // back to zero without failing the parse.
            if (this.m_StartRightAway && (parameterList.Count > 2) && !string.IsNullOrEmpty(parameterList[2]) && !float.TryParse(parameterList[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_StartTriggerTime))
            {
                Debug.LogError("SBDIntevalCondition: Parameter Error!");
                this.m_StartTriggerTime = m_DefaultStartTriggerTime;
            }

            return true;
        }

        public override void Update()
        {
            base.Update();
            this.m_Timer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            // With an early start, the first-trigger time is the threshold until the first
            // roll-forward.
            if (this.m_StartRightAway && !this.m_NotFirstTime)
            {
                if (this.m_Timer >= this.m_StartTriggerTime)
                {
                    return true;
                }
                return false;
            }

            // Example: with interval 5 and no early start, the condition fires once the timer
            // reaches 5.
            if (this.m_Timer >= this.m_Inteval)
            {
                return true;
            }
            return false;
        }

        public override void EndCheckCondition()
        {
            base.EndCheckCondition();
            // The first check in which the timer has reached the start trigger time restarts the
            // timer at zero and switches to interval mode. Without an early start, that time stays
            // at the default of zero, so the first call already meets it. Example: with interval 5
            // and an early start at 1, the condition fires at 1 and again once the timer reaches
            // 5.
            if (!this.m_NotFirstTime && this.m_Timer >= this.m_StartTriggerTime)
            {
                this.m_NotFirstTime = true;
                this.m_Timer = 0;
            }

            if (this.m_NotFirstTime && this.m_Timer >= this.m_Inteval)
            {
                // Subtracting instead of zeroing keeps the overshoot: with interval 5 and a timer
                // of 5.3, the next cycle starts at 0.3.
                this.m_Timer -= this.m_Inteval;
            }
        }
    }
}
