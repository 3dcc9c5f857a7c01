using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// BT period trigger component for basic skill trigger.
	/// </summary>
	public class BTPeroidTriggerComponent : BTSkillBaseComponent
	{
		/// <summary>
		/// The targets.
		/// </summary>
		private List<CharacterComponent> m_Targets;
		
		/// <summary>
		/// The effect interval.
		/// </summary>
		private float m_EffectInterval;
		
		/// <summary>
		/// The effect timer.
		/// </summary>
		private float m_EffectTimer = -1f;
	
		/// <summary>
		/// The destroy effect.
		/// </summary>
		private string m_DestroyEffect;
		
		/// <summary>
		/// Init the instance.
		/// </summary>
		public override void Init(CustomSkillComponent customSkill, string[] parameterArray, 
		                          List<Vector3> path, float speed, bool preserveRotation = false)
		{
			base.Init(customSkill, parameterArray, path, speed, preserveRotation);
		
			if (parameterArray != null)
			{
				m_EffectInterval = ParameterParserComponent.GetFloat(parameterArray, 1);
				m_DestroyEffect = ParameterParserComponent.GetString(parameterArray, 2);
				m_IsTriggerOnCaster = ParameterParserComponent.GetBool(parameterArray, 3);
			}
			
			m_Targets = new List<CharacterComponent>();
		}

		private void Start()
		{
			// Set in Start, after Init has parsed the interval, so the first tick waits a full
			// interval.
			m_EffectTimer = m_EffectInterval;
		}
		
		protected override void OnUpdate()
		{
			base.OnUpdate();
			
			if (m_EffectTimer > 0f)
			{
				m_EffectTimer -= GamePlaySettings.Instance.GetSkillDeltaTime();
			}
			
			// With an interval of 0 or less, the timer never goes positive, so basic skills fire
			// on every update.
			if (m_EffectTimer <= 0f)
			{
				// The periodic tick always applies basic skills, even for buff skills, and it
				// doesn't skip m_ImmuneDamageTarget.
				for (int i = 0; i < m_Targets.Count; i++)
				{
					if (m_Targets.IndexOf(m_Targets[i]) == i)
					{
						ApplyBasicSkillsOnCharacter(m_Targets[i]);
					}
				}
				
				m_EffectTimer = m_EffectInterval;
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
					if (m_IsTriggerOnCaster || (m_CustomSkillComponent.Caster == null) || 
						(target != m_CustomSkillComponent.Caster))
					{
						// One entry per collider, so a target stays listed until its last collider
						// leaves; the periodic tick applies once per target.
						m_Targets.Add(target);
					
						if (target != m_ImmuneDamageTarget)
						{
							if (m_CustomSkillComponent.IsBuffDebuff())
							{
								m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(target, false);
							}
							else
							{
								ApplyBasicSkillsOnCharacter(target);
							}
						}
					}
				}
			}
		}
		
		private void OnTriggerExit2D(Collider2D collider)
		{
			if ((m_Targets != null) && (m_CustomSkillComponent != null))
			{
				CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
				if (target != null)
				{
					// List.Remove drops only one entry, so a target added twice still stays
					// listed.
					m_Targets.Remove(target);
				}
			}
		}
		
		/// <summary>
		/// On DeInit.
		/// </summary>
		protected override void OnDeInit() 
		{
			base.OnDeInit();
			
			// The destroy effect is optional; it spawns at the trigger's position and takes its
			// rotation.
			if (!string.IsNullOrEmpty(m_DestroyEffect))
			{
				GameObject hitEffectObj = BattleEffectManager.Instance.SpawnAutoRecycledEffect(
						m_DestroyEffect, gameObject.transform.position, true, null);
				if (hitEffectObj != null)
				{
					hitEffectObj.transform.rotation = gameObject.transform.rotation;
				}
			}
		}
	}
}
