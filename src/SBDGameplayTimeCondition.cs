/*
 * Declares comparison codes, plus a state condition that compares the level's gameplay elapsed
 * time with a threshold. The operator code comes from parameter 3 and the threshold from parameter
 * 4, after the three state parameters of the base class. IsInCondition reads the elapsed time on
 * each call, so the base class decides how long the comparison must hold before it fires.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    /// <summary>
    /// Codes are parsed from data as integers and matched by casting members to int, so the numeric
    /// values matter. Equal is 0 and the next five count up to 5, while AddType and MultiplyType
    /// reuse the values 0 and 1.
    /// </summary>
    public enum OperatorType
    {
        Equal = 0,
        Greater,
        Less,
        NoGreaterThan,
        NoLessThan,
        NotEqual,
        // Data field operator codes (ApplyValue: 1 multiplies, any other value adds).
        AddType = 0,
        MultiplyType = 1
    }

    public class SBDGameplayTimeCondition : StartBuffDebuffStateCondition
    {
        /// <summary>
        /// Integer operator code from parameter 3, matched against OperatorType.
        /// </summary>
        private int m_OperatorType;
        /// <summary>
        /// Threshold in the same units as GameplayElapsedTime.
        /// </summary>
        private float m_Time;

        public SBDGameplayTimeCondition()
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

            // Five entries are required: indices 0 to 2 belong to the base class, 3 is the
            // operator and 4 is the time.
            if (parameterList.Count < 5)
            {
                Debug.LogError("SBDGameplayTimeCondition: Parameter Error!");
                return false;
            }

            if(!int.TryParse(parameterList[3], out this.m_OperatorType))
            {
                Debug.LogError("SBDGameplayTimeCondition: Parameter Error!");
                return false;
            }

            if (!float.TryParse(parameterList[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Time))
            {
                Debug.LogError("SBDGameplayTimeCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            // With no level control instance, the condition is false for every operator.
            if (null != LevelControlComponent.Instance)
            {
                float elapsedTime = LevelControlComponent.Instance.GameplayElapsedTime;
                switch (this.m_OperatorType)
                {
                    case (int)OperatorType.Equal:
                        // Exact float equality holds only when a check sees the clock at exactly
                        // the threshold value.
                        return (elapsedTime == this.m_Time);
                    case (int)OperatorType.Greater:
                        // Example: with threshold 60 and operator Greater, the condition turns
                        // true on the first check after elapsed time passes 60.
                        return (elapsedTime > this.m_Time);
                    case (int)OperatorType.Less:
                        return (elapsedTime < this.m_Time);
                    case (int)OperatorType.NoGreaterThan:
                        return (elapsedTime >= this.m_Time);
                    case (int)OperatorType.NoLessThan:
                        return (elapsedTime <= this.m_Time);
                    case (int)OperatorType.NotEqual:
                        return (elapsedTime != this.m_Time);
                    default:
                        // Unknown codes fall through to false.
                        break;
                }
            }

            return false;
        }
    }
}
