/*
 * A trigger condition that passes when the base checks pass and a named flag in the static
 * SkillBoolConditionManager is set. The flag name is the first parameter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// TriggerBoolCondition.
	/// </summary>
	public class TriggerBoolCondition : TriggerSkillCondition
	{
		/// <summary>
		/// The key.
		/// </summary>
		private string m_Key;
		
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
				UnityEngine.Debug.LogError("TriggerBoolCondition: Parameter Error!");
				
				return false;
			}
			
			// Stored as is. An empty key makes GetCondition return false.
			m_Key = parameterList[0];
			
			return true;
		}

		/// <summary>
		/// Checks the condition.
		/// </summary>
		public override bool CheckCondition(CharacterComponent owner)
		{
			if (base.CheckCondition(owner))
			{
				// A key that was never set counts as false.
				return SkillBoolConditionManager.GetCondition(m_Key);
			}
			
			return false;
		}
	}
}
