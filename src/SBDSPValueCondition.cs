using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of StartBuffDebuffCondition.
	/// Compare the Skill Point with a precentage to determine the applying of buff/debuff.
	/// Example: The target's Skill Point is smaller than 99%.
	/// Include 0%, not include 100%.
	/// </summary>
	public class SBDSPValueCondition : StartBuffDebuffStateCondition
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
		/// Whether it is caster object.
		/// </summary>
		bool m_IsCaster;
	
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
			
			// Indices 0-2 are read by the base class or left unused; this class needs at least six
			// entries to reach index 5.
			if (parameterList.Count < 6)
			{
				UnityEngine.Debug.LogError("SBDSPValueCondition: Parameter Error!");
				
				return false;
			}
			
			if (!int.TryParse(parameterList[3], out m_OperatorType))
			{
				UnityEngine.Debug.LogError("SBDSPValueCondition: Parameter Error!");
				
				return false;
			}
			
			if (!float.TryParse(parameterList[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_Ratio))
			{
				UnityEngine.Debug.LogError("SBDSPValueCondition: Parameter Error!");
				
				return false;
			}
			
			// A missing or unparsable flag quietly means "check the target" rather than failing
			// the parse.
			if (!bool.TryParse(parameterList[5], out m_IsCaster))
			{
				m_IsCaster = false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Is target in the condition.
		/// </summary>
		public override bool IsInCondition(CharacterComponent target)
		{
			// With m_IsCaster set, the caster's ratio is compared instead of the target's; a null
			// owner gives false.
			CharacterComponent owner = (m_IsCaster ? ((m_Owner != null) ? m_Owner.Caster : null) : target);
			if (owner != null)
			{
				// Operators are 0 ==, 1 >, 2 <, 3 >=, 4 <=. Any other value returns false. Case 0
				// is exact float equality, so only an exact ratio such as 1.0 will match reliably.
				switch(m_OperatorType)
				{
				case 0:
					return owner.CurrentSkillPointRatio == m_Ratio;
				case 1:
					return owner.CurrentSkillPointRatio > m_Ratio;
				case 2:
					return owner.CurrentSkillPointRatio < m_Ratio;
				case 3:
					return owner.CurrentSkillPointRatio >= m_Ratio;
				case 4:
					return owner.CurrentSkillPointRatio <= m_Ratio;
				}
			}
						
			return false;
		}
	}
}
