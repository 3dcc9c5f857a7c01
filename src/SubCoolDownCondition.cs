/*
 * A buff/debuff sub-condition that blocks re-triggering until a cooldown has elapsed. The timer
 * starts at -1, meaning no trigger yet, so the first check passes. TriggerEventHandler sets it to
 * 0, and Update then advances it by the buff/debuff delta time. Checks pass again once it reaches
 * the cooldown read from the first parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of SubCoolDownCondition.
	/// </summary>
	public class SubCoolDownCondition : BuffDebuffCondition
	{
		/// <summary>
		/// The cool down.
		/// </summary>
		private float m_CoolDown;
		
		/// <summary>
		/// The timer.
		/// </summary>
		private float m_Timer;
		
		/// <summary>
		/// Initialize.
		/// </summary>
		public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
		{
			bool ret = base.Initialize(info, owner);
			
			// -1 marks the idle state, which IsSelfFulfilled treats as ready.
			m_Timer = -1f;
			
			return ret;
		}
		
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
				UnityEngine.Debug.LogError("SubCoolDownCondition: Parameter Error!");
				
				return false;
			}
			
			if (!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_CoolDown))
			{
				UnityEngine.Debug.LogError("SubCoolDownCondition: Parameter Error!");
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Check whether the self is fulfilled.
		/// </summary>
		protected override bool IsSelfFulfilled(CharacterComponent target)
		{
			// Example: cooldown 2. After a trigger the timer is 0, and checks fail until the
			// accumulated delta time reaches 2.
			return ((m_Timer < 0f) || (m_Timer >= m_CoolDown));
		}
		
		/// <summary>
		/// Update.
		/// </summary>
		public override void Update()
		{
			base.Update();
			
			// Only a non-negative timer advances, so the idle -1 stays put. After the first
			// trigger the timer keeps counting past the cooldown and never returns to -1.
			if (m_Timer >= 0f)
			{
				m_Timer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
			}
		}
		
		public override void TriggerEventHandler(int triggerCount)
		{
			base.TriggerEventHandler(triggerCount);
			
			m_Timer = 0f;
		}
	}
}
