/*
 * Ends a buff or debuff once its owner has triggered a set number of times. ParseParameter reads
 * the limit from the first parameter, and IsSelfFulfilled compares it with the owner's
 * TriggerCount on each check.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class EBDCountCondition : EndBuffDebuffCondition
    {
        private int m_MaxCount;

        public EBDCountCondition()
        {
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
                Debug.LogError("EBDCountCondition: Parameter Error!");
                return false;
            }

            // The limit must parse as an integer. If it does not, an error is logged and parsing
            // fails.
            if (!int.TryParse(parameterList[0], out this.m_MaxCount))
            {
                Debug.LogError("EBDCountCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            if(null == m_Owner)
            {
                return false;
            }

            // A limit of zero or less never ends the effect. With a limit of 3, TriggerCount
            // values 0 to 2 return false and 3 or more return true.
            return ((this.m_MaxCount > 0) && !(this.m_Owner.TriggerCount < this.m_MaxCount));
        }
    }
}
