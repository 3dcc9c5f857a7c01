/*
 * Applies a skill to characters touching this object's 2D collider, up to a configured number of
 * times, then calls DeInit on itself. Enter and stay events both go through Apply. A buff/debuff
 * skill gives each target at most one buff. That buff is tracked in m_AppliedBuffs and removed
 * when the target exits or the trigger deinitializes. Init must run before any collision, because
 * Apply uses the dictionary it creates without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// BT finite trigger component for basic skill trigger.
	/// </summary>
	public class BTFiniteTriggerComponent : BTSkillBaseComponent
	{
		/// <summary>
		/// The targets.
		/// </summary>
		private Dictionary<CharacterComponent, CharacterBuffDebuffComponent> m_AppliedBuffs;
	
		/// <summary>
		/// The max count.
		/// </summary>
		private int m_MaxCount;

		/// <summary>
		/// The counter.
		/// </summary>
		private int m_Counter;
	
		/// <summary>
		/// Init the instance.
		/// </summary>
		public override void Init(CustomSkillComponent customSkill, string[] parameterArray, 
		                          List<Vector3> path, float speed, bool preserveRotation = false)
		{
			base.Init(customSkill, parameterArray, path, speed, preserveRotation);
		
			if (parameterArray != null)
			{
				// Slot 1 is the application limit. Zero or less means no limit, since Apply only
				// calls DeInit when m_MaxCount > 0.
				m_MaxCount = ParameterParserComponent.GetInt(parameterArray, 1);
				m_IsTriggerOnCaster = ParameterParserComponent.GetBool(parameterArray, 2);
			}

			// Maps each target to the buff this trigger put on it, so exit and deinit remove
			// exactly those buffs.
			m_AppliedBuffs = new Dictionary<CharacterComponent, CharacterBuffDebuffComponent>();
			
			m_Counter = 0;
		}
		
		/// <summary>
		/// Raises the trigger enter2 d event.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D collider)
		{
			if (m_CustomSkillComponent != null)
			{
				CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
				if ((target != null) && (!target.IsDead))
				{
					Apply(target);
				}
			}
		}
		
		/// <summary>
		/// Raises the trigger stay2 d event.
		/// </summary>
		private void OnTriggerStay2D(Collider2D collider)
		{
			if (m_CustomSkillComponent != null)
			{
				CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
				// Stay fires on every physics step while the target overlaps. For buffs the
				// dictionary check makes repeats do nothing, but for basic skills each call
				// applies and counts again.
				if ((target != null) && (!target.IsDead))
				{
					Apply(target);
				}
			}
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			if ((m_AppliedBuffs != null) && (m_CustomSkillComponent != null))
			{
				CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
				if ((target != null) && m_AppliedBuffs.ContainsKey(target))
				{
					m_AppliedBuffs[target].Remove();		
					m_AppliedBuffs.Remove(target);		
				}
			}
		}
		
		private void Apply(CharacterComponent target)
		{
			// The caster is skipped unless slot 2 allows it. A null caster never blocks a target.
			if (!m_IsTriggerOnCaster && (m_CustomSkillComponent.Caster != null) && 
			    (target == m_CustomSkillComponent.Caster))
			{
				return;
			}
			
			if (m_ImmuneDamageTarget == target)
			{
				return;
			}
			
			if (m_CustomSkillComponent.IsBuffDebuff())
			{
				if (m_AppliedBuffs.ContainsKey(target))
				{
					return;
				}
				
				// A target that already carries a buff/debuff component matching this skill is
				// skipped, so the same skill's buffs do not stack.
				CharacterBuffDebuffComponent[] components = target.GetComponents<CharacterBuffDebuffComponent>();
				for (int i = 0; i < components.Length; i++)
				{
					if (components[i].IsTheSameSkill(m_CustomSkillComponent))
					{
						return;
					}
				}
				
				CharacterBuffDebuffComponent ret = (m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(target, false) 
				                                    as CharacterBuffDebuffComponent);
				if (ret != null)
				{
					m_AppliedBuffs.Add(target, ret);
					m_Counter++;
					// Example: with m_MaxCount 3, the third recorded buff calls DeInit. A null
					// result from ApplyBuffDebuffOnCharacter is neither recorded nor counted.
					if ((m_MaxCount > 0) && (m_Counter >= m_MaxCount))
					{
						DeInit();
					}
				}
			}
			else
			{
				ApplyBasicSkillsOnCharacter(target);
				m_Counter++;
				if ((m_MaxCount > 0) && (m_Counter >= m_MaxCount))
				{
					DeInit();
				}
			}
		}
		
		/// <summary>
		/// On DeInit.
		/// </summary>
		protected override void OnDeInit() 
		{
			base.OnDeInit();
			
			// Removes every buff still held, so buffs last only while the trigger lives and the
			// target stays inside.
			foreach (CharacterBuffDebuffComponent component in m_AppliedBuffs.Values)
			{
				component.Remove();
			}
				
			m_AppliedBuffs.Clear();
		}
	}
}
