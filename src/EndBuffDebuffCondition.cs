/*
 * Abstract base for conditions that end a buff or debuff, with a static factory that turns a
 * condition record into a concrete instance. The record's integer type selects the time-based or
 * the count-based class, and the new object is initialized with the record and its owning
 * component.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;


namespace GalriVo.Inverse
{
    public abstract class EndBuffDebuffCondition : BuffDebuffCondition
    {
        protected EndBuffDebuffCondition()
        {
        }

        public static EndBuffDebuffCondition GetSkillConditionByInfo(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            if (null == info)
            {
                return null;
            }

            EndBuffDebuffCondition condition = null;
            // A null record, or any type other than End_Time and End_Count, yields null.
            switch (info.SkillConditionType)
            {
                case (int)SkillBuffDebuffConditionType.End_Time:
                    condition = new EBDTimeCondition();
                    break;
                case (int)SkillBuffDebuffConditionType.End_Count:
                    condition = new EBDCountCondition();
                    break;
                default:
                    break;
            }

            if (null != condition)
            {
                // The boolean returned by Initialize is not consulted here; the object is returned
                // either way.
                condition.Initialize(info, owner);
            }

            return condition;
        }
    }
}
