/*
 * A buff/debuff sub-condition that passes at random with a configured probability. ParseParameter
 * reads the chance from the first parameter, and IsSelfFulfilled rolls a new number on each check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of SBDChanceCondition.
	/// </summary>
	public class SubChanceCondition : BuffDebuffCondition
	{
		/// <summary>
		/// The chance.
		/// </summary>
		private float m_Chance;
		
		/// <summary>
		/// Parameters the parse.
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
			
			if (parameterList.Count < 1)
			{
				UnityEngine.Debug.LogError("SubChanceCondition: Parameter Error!");
				
				return false;
			}
			
			// Invariant culture means the data must use a dot as the decimal separator.
			if (!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_Chance))
			{
				UnityEngine.Debug.LogError("SubChanceCondition: Parameter Error!");
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Check whether the self is fulfilled.
		/// </summary>
		protected override bool IsSelfFulfilled(CharacterComponent target)
		{
			// The float roll lies in [0, 0.999]. Chance 0.25 passes when the roll is below 0.25,
			// about a quarter of checks. Chance 1 always passes and chance 0 never does.
			return (m_Chance > Random.Range(0f, 0.999f));
		}
	}
}
