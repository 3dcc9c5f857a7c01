using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of StartBuffDebuffCondition.
	/// If hero triggers normal attack and hits the target on blue sector, 
	/// the counter add one.
	/// </summary>
	public class SBDTargetOnBlueSectorCondition : StartBuffDebuffCondition
	{
		/// <summary>
		/// Sector Count.
		/// </summary>
		private int m_OnSectorCount;
				
		/// <summary>
		/// Sector Counter.
		/// </summary>
		private int m_Counter;
		
		/// <summary>
		/// Count Down Effect Name.
		/// </summary>
		private string m_CountDownEffectName;
		
		/// <summary>
		/// The count down effect.
		/// </summary>
		private GameObject m_Effect;
				
		/// <summary>
		/// Initializes the condition.
		/// </summary>
		public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
		{
			bool ret = base.Initialize(info, owner);

			m_Counter = 0;
			
			// Subscribes to a static event; DeInit must run, or the static event keeps this
			// instance alive.
			ComboManager.HeroTriggerNormalAttackHandler += OnHeroTriggerNormalAttack;
			
			return ret;
		}
		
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
			
			if (parameterList.Count < 1)
			{
				UnityEngine.Debug.LogError("SBDTargetOnBlueSectorCondition: Parameter Error!");
				
				return false;
			}
			
			if (!int.TryParse(parameterList[0], out m_OnSectorCount))
			{
				UnityEngine.Debug.LogError("SBDTargetOnBlueSectorCondition: Parameter Error!");
				
				return false;
			}
		
			// The countdown effect is optional; without it, hits are still counted but nothing is
			// shown.
			if ((parameterList.Count > 1) && !string.IsNullOrEmpty(parameterList[1]))
			{
				m_CountDownEffectName = parameterList[1];
			}

			// Clamped to at least 1, so a zero or negative count never makes the condition
			// fulfilled before any hit.
			if (m_OnSectorCount < 1)
			{
				m_OnSectorCount = 1;
			}

			return true;
		}
		
		/// <summary>
		/// Deinitializes this instance.
		/// </summary>
		public override void DeInit()
		{
			base.DeInit();
			
			ComboManager.HeroTriggerNormalAttackHandler -= OnHeroTriggerNormalAttack;
			
			if (m_Effect != null)
			{
				GameObject.Destroy(m_Effect);
				m_Effect = null;
			}
		}
		
		/// <summary>
		/// Whether the specified condition is self fulfilled.
		/// </summary>
		protected override bool IsSelfFulfilled(CharacterComponent target)
		{
			// Uses >= because extra hits can push the counter past the threshold before the
			// trigger resets it.
			if (m_Counter >= m_OnSectorCount)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Triggers the event handler.
		/// If trigger the skill, the condition is not fulfilled.
		/// </summary>
		public override void TriggerEventHandler(int triggerCount)
		{
			base.TriggerEventHandler(triggerCount);
			
			// Firing the skill restarts the count and removes any countdown effect, so the next
			// trigger needs a full set of hits.
			m_Counter = 0;
			
			if (m_Effect != null)
			{
				GameObject.Destroy(m_Effect);
				m_Effect = null;
			}
		}
		
		/// <summary>
		/// Raises the hero trigger normal attack event.
		/// </summary>
		public void OnHeroTriggerNormalAttack(List<CharacterComponent> triggerList)
		{
			// Counts only attacks whose trigger list includes this condition's target.
			if ((m_Target != null) && (triggerList != null) && triggerList.Contains(m_Target))
			{
				m_Counter++;
				
				if (!string.IsNullOrEmpty(m_CountDownEffectName))
				{
					// The old effect is destroyed on every counted hit, so at most one countdown
					// effect exists at a time.
					if (m_Effect != null)
					{
						GameObject.Destroy(m_Effect);
						m_Effect = null;
					}
					
					// The effect shows only when one hit is left. With m_OnSectorCount 3, it
					// appears after the second hit. With a count of 1 this needs a counter of 0,
					// which can't happen after an increment, so no effect shows.
					if (m_Counter == (m_OnSectorCount - 1))
					{
						// last one, show effect.
						m_Effect = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_CountDownEffectName, 
										m_Target.gameObject.transform.position, true, 
										BattleEffectManager.GetEffectRotationTransform(m_Target));
					}
				}
			}
		}
	}
}
