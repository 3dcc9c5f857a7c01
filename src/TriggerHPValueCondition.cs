/*
 * A trigger condition comparing the owner's current HP ratio with a configured ratio.
 * ParseParameter reads an operator code and the ratio from the first two parameters.
 * CheckCondition applies the base checks first, then the comparison.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of Trigger HP Value.
	/// </summary>
	public class TriggerHPValueCondition : TriggerSkillCondition
	{
		/// <summary>
		/// Target state.
		/// </summary>
		int m_OperatorType;
		
		/// <summary>
		/// Ratio value.
		/// </summary>
		float m_Ratio;
		
		/// <summary>
		/// Parses the parameter.
		/// </summary>
		protected override bool ParseParameter()
		{
			if (!base.ParseParameter())
			{
				return false;
			}
			
			List<string> parameterList = m_SkillConditionInfo.Parameters;
			if (parameterList == null)
			{
				return false;
			}
			
			if (parameterList.Count < 2)
			{
				UnityEngine.Debug.LogError("TriggerHPValueCondition: Parameter Error!");
				
				return false;
			}
			
			// Operator codes are 0 equal, 1 greater, 2 less, 3 greater or equal, 4 less or equal.
			// Any other number makes every check fail.
			if (!int.TryParse(parameterList[0], out m_OperatorType))
			{
				UnityEngine.Debug.LogError("TriggerHPValueCondition: Parameter Error!");
				
				return false;
			}
			
			if (!float.TryParse(parameterList[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_Ratio))
			{
				UnityEngine.Debug.LogError("TriggerHPValueCondition: Parameter Error!");
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Checks the condition.
		/// </summary>
		public override bool CheckCondition(CharacterComponent owner)
		{
			if (!base.CheckCondition(owner))
			{
				return false;
			}
			
			if (owner != null)
			{
				// Example: code 2 with ratio 0.5 passes when CurrentHPRatio is 0.4 and fails at
				// 0.5. Code 0 uses exact float equality, so it passes only on an exact match.
				switch(m_OperatorType)
				{
				case 0:
					return owner.CurrentHPRatio == m_Ratio;
				case 1:
					return owner.CurrentHPRatio > m_Ratio;
				case 2:
					return owner.CurrentHPRatio < m_Ratio;
				case 3:
					return owner.CurrentHPRatio >= m_Ratio;
				case 4:
					return owner.CurrentHPRatio <= m_Ratio;
				}
			}
			
			return false;		
		}
	}
}
