using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Skill bool condition manager is a static manager.
	/// </summary>
	public class SkillBoolConditionManager
	{
		/// <summary>
		/// The skill string to bool dictionary.
		/// </summary>
		protected static Dictionary<string, bool> m_BoolConditionList = new Dictionary<string, bool>();
		
		/// <summary>
		/// Clears the condition.
		/// </summary>
		public static void ClearCondition()
		{
			// Static state lasts across battles and must be cleared explicitly.
			if (m_BoolConditionList != null)
			{
				m_BoolConditionList.Clear();
			}
		}
		
		/// <summary>
		/// Sets the condition.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void SetCondition(string key, bool value)
		{
			// Null or empty keys are ignored; setting an existing key overwrites its value.
			if ((m_BoolConditionList != null) && (!string.IsNullOrEmpty(key)))
			{
				if (!m_BoolConditionList.ContainsKey(key))
				{
					m_BoolConditionList.Add(key, value);
				}
				else
				{
					m_BoolConditionList[key] = value;
				}
			}
		}
		
		/// <summary>
		/// Gets the condition.
		/// </summary>
		/// <returns><c>true</c>, if condition was gotten, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public static bool GetCondition(string key)
		{
			// A missing key reads as false, so an unset flag and one set to false look the same.
			return ((!string.IsNullOrEmpty(key)) && (m_BoolConditionList != null) && 
			        m_BoolConditionList.ContainsKey(key) && m_BoolConditionList[key]);
		}
	}
}
