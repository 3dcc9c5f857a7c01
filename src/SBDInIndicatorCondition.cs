/*
 * State condition that holds while the stored target reports an indicator trigger count above
 * zero. It ignores the character passed in and the trigger time returned alongside the count.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class SBDInIndicatorCondition : StartBuffDebuffStateCondition
    {
        public SBDInIndicatorCondition()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            if (null != this.m_Target)
            {
                int triggerCount;
                float triggerTime;
                this.m_Target.GetIndicatorInfo(out triggerCount, out triggerTime);
                return (triggerCount > 0);
            }

            return false; 
        }
    }
}
