/*
 * Collects characters overlapping its 2D collider and, when the object completes, spawns a hit
 * effect and applies the skill to them all at once. Enter adds a living, permitted target once and
 * exit removes it, so only characters still listed at completion are affected. OnCompleted takes
 * one of three paths: a no-target skill, a buff/debuff on a separately spawned effect object plus
 * optional basic skills on the targets, or basic skills on each target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// BT killed trigger component for basic skill trigger.
	/// </summary>
	[RequireComponent(typeof(Collider2D))]
	public class BTKillledTriggerComponent : BTSkillBaseComponent
	{
		/// <summary>
		/// The hit effect name.
		/// </summary>
		private string m_HitEffectName;
		
		/// <summary>
		/// The buff effect name.
		/// </summary>
		private string m_BuffEffectName;
		
		/// <summary>
		/// The targets.
		/// </summary>
		private List<CharacterComponent> m_Targets;
	
		/// <summary>
		/// Init the instance.
		/// </summary>
		public override void Init(CustomSkillComponent customSkill, string[] parameterArray, 
		                          List<Vector3> path, float speed, bool preserveRotation = false)
		{
			base.Init(customSkill, parameterArray, path, speed, preserveRotation);

			if (parameterArray != null)
			{
				// Parameter slots: 1 is the hit effect name, 2 the buff effect object name, 3
				// whether the caster may be collected.
				m_HitEffectName = ParameterParserComponent.GetString(parameterArray, 1);
				m_BuffEffectName = ParameterParserComponent.GetString(parameterArray, 2);
				m_IsTriggerOnCaster = ParameterParserComponent.GetBool(parameterArray, 3);
			}
			
			m_Targets = new List<CharacterComponent>();
		}
		
		protected override void OnCompleted()
		{
			base.OnCompleted();

			if (m_CustomSkillComponent != null)
			{
				// The hit effect is placed at this object's position and given its rotation,
				// whichever path follows.
				GameObject hitEffectObj = BattleEffectManager.Instance.SpawnAutoRecycledEffect(
					m_HitEffectName, gameObject.transform.position, true, null);
				if (hitEffectObj != null)
				{
					hitEffectObj.transform.rotation = gameObject.transform.rotation;
				}
				
				// A no-target skill ignores the collected list entirely.
				if (m_CustomSkillComponent.TargetTypeObject == CustomSkillComponent.TargetType.None)
				{
					// apply none type skill.
					// none type.
					m_CustomSkillComponent.ApplyBasicSkills(null, null); // Apply no target skill.
				}
				else if (m_CustomSkillComponent.IsBuffDebuff())
				{
					// The buff/debuff is attached to this new effect object, not to each target.
					// If spawning fails, nothing in this branch runs.
					GameObject buffObject = BattleEffectManager.Instance.SpawnManualRecycledEffect(
						m_BuffEffectName, gameObject.transform.position, true, null);
					if (buffObject != null)
					{
						BuffDebuffComponent buffDebuffComponent = m_CustomSkillComponent.ApplyBuffDebuffOnObject(
							buffObject, true);
						
						// Basic skills in this index range run on each collected target except
						// m_ImmuneDamageTarget. A negative index on either end skips the step.
						if (m_BasicSkillBeginIndex >= 0 && m_BasicSkillEndIndex >= 0)
						{
							for (int i = 0; i < m_Targets.Count; i++)
							{
								if (m_Targets[i] != m_ImmuneDamageTarget)
								{
									m_CustomSkillComponent.ApplyBasicSkills(m_Targets[i], m_BasicSkillBeginIndex,
																						  m_BasicSkillEndIndex, null);
								}
							}
						}
					
						// The buff gets its own basic-skill range only when both indices are
						// non-negative and a buff component was returned.
						if ((m_BuffBasicSkillBeginIndex >= 0) && (m_BuffBasicSkillEndIndex >= 0) && 
						    (buffDebuffComponent != null))
						{
							buffDebuffComponent.SetBasicSkillRange(m_BuffBasicSkillBeginIndex, 
							                                       m_BuffBasicSkillEndIndex);
						}
					}
				}
				else
				{
					for (int i = 0; i < m_Targets.Count; i++)
					{
						// Plain skills go to every collected target through the base helper.
						ApplyBasicSkillsOnCharacter(m_Targets[i]);
					}
				}
			}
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
					// The caster is collected only when slot 3 allows it or there is no caster.
					if (m_IsTriggerOnCaster || (m_CustomSkillComponent.Caster == null) || 
					    (target != m_CustomSkillComponent.Caster))
					{
						// A target with several colliders is listed once, and the first of those
						// colliders to exit removes it.
						if (!m_Targets.Contains(target))
						{
							m_Targets.Add(target);
						}
					}
				}
			}
		}
		
		private void OnTriggerExit2D(Collider2D collider)
		{
			if (m_CustomSkillComponent != null)
			{
				CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
				if ((target != null) && m_Targets.Contains(target))
				{
					m_Targets.Remove(target);
				}
			}
		}
	}
}
