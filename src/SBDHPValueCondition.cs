/*
 * State condition that compares a character's current HP ratio with a threshold. Parameters 3 to
 * 5, after the base class's three, give the operator code, the ratio, and whether to test the
 * caster instead of the passed target. IsInCondition picks that character and applies the
 * comparison on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class SBDHPValueCondition : StartBuffDebuffStateCondition
    {
        private int m_OperatorType;
        /// <summary>
        /// Compared directly with CurrentHPRatio, so it must use the same scale as that property.
        /// </summary>
        private float m_Ratio;
        private bool m_IsCaster;

        public SBDHPValueCondition()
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

            // Six entries are needed, even though the last one is allowed to fail parsing.
            if (parameterList.Count < 6)
            {
                Debug.LogError("SBDHPValueCondition: Parameter Error!");
                return false;
            }

            if(!int.TryParse(parameterList[3], out this.m_OperatorType))
            {
                Debug.LogError("SBDHPValueCondition: Parameter Error!");
                return false;
            }

            if(!float.TryParse(parameterList[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Ratio))
            {
                Debug.LogError("SBDHPValueCondition: Parameter Error!");
                return false;
            }

            // An unparsable sixth value is not an error; it falls back to testing the target.
            // bool.TryParse accepts "true" and "false" in any letter case.
            if(!bool.TryParse(parameterList[5], out this.m_IsCaster))
            {
                this.m_IsCaster = false;
            }

            return true;
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            // Uses the owner's caster when m_IsCaster is set and the passed target otherwise.
            // Either one can be null.
            CharacterComponent checker = (this.m_IsCaster ? ((null != this.m_Owner) ? this.m_Owner.Caster : (null)) : (target));
            if (null == checker)
            {
                // With no character to test, every operator gives false.
                return false;
            }

            switch (this.m_OperatorType)
            {
                case (int)OperatorType.Equal:
                    return (checker.CurrentHPRatio == this.m_Ratio);
                case (int)OperatorType.Greater:
                    return checker.CurrentHPRatio > this.m_Ratio;
                case (int)OperatorType.Less:
                    // Example: with CurrentHPRatio 0.3 and a threshold of 0.5, Less returns true
                    // and Greater returns false.
                    return checker.CurrentHPRatio < this.m_Ratio;
                case (int)OperatorType.NoGreaterThan:
                    return checker.CurrentHPRatio >= this.m_Ratio;
                case (int)OperatorType.NoLessThan:
                    return checker.CurrentHPRatio <= this.m_Ratio;
                case (int)OperatorType.NotEqual:
                    return checker.CurrentHPRatio != this.m_Ratio;
                default:
                    // Unknown operator codes give false.
                    break;
            }

            return false;
        }
    }
}
