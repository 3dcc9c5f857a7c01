/*
 * Fires beams that track several randomly chosen characters on the side the caster attacks.
 * PrepareCast picks up to the configured number of distinct living targets. ShowIndicator places
 * one line per target under the caster's indicator and a marker on each target, and Update keeps
 * each line's rotation and length aimed at its target. Cast then spawns one beam per chosen target
 * from the skill's first behavior, using the rotations stored by that tracking. Targets, rotations
 * and indicator objects therefore share index positions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	// parameter1 (necessary): delay time
	// parameter2 (necessary): target count
	public class MCTTraceBeamComponent : BaseCastTypeComponent
	{
		/// <summary>
		/// This is the configured beam count, at least 1. m_CurrentCount is how many targets the
		/// last prepare actually chose.
		/// </summary>
		private int m_TargetCount;
		private int m_CurrentCount;
		/// <summary>
		/// Per-target beam rotations, written by UpdatePrecastDirection and used by OnCast. Index i
		/// matches m_TargetList[i] and the indicator lists, and these lists only grow, so their
		/// objects are reused across casts.
		/// </summary>
		private List<Quaternion> m_Rotation = new List<Quaternion>();

		private List<CharacterComponent> m_TargetList = new List<CharacterComponent>();
		private List<GameObject> m_IndicatorLineList = new List<GameObject>();
		private List<GameObject> m_TargetIndicatorList = new List<GameObject>();

		private void Update()
		{
			UpdatePrecastDirection();
		}

		// Use this interface to parse input parameters.
		public override void OnParseParameterList()
		{
			base.OnParseParameterList();		// call base first for param1

			if (m_OwnerCustomSkillComponent.CastTypeParameterList != null)
			{
				string[] parameter = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();

				m_DelayTime = ParameterParserComponent.GetFloat(parameter, 0);
				m_TargetCount = ParameterParserComponent.GetInt(parameter, 1);
				// A count of 0 or less is raised to 1, so each prepare picks at least one target
				// whenever one exists.
				if (m_TargetCount < 1)
				{
					m_TargetCount = 1;
				}
			}
		}

		protected override bool OnPrepareCast()
		{
            if (base.OnPrepareCast() == false)
            {
                return false;
            }

			List<CharacterComponent> targets = null;

			// A caster type other than hero or monster leaves targets null, so the previous
			// selection stays in place.
			if (CasterType == CustomSkillComponent.CasterType.Monster)
			{
				targets = HeroTeamComponent.Current.GetAlivedCharacters(true);
			}
			else if (CasterType == CustomSkillComponent.CasterType.Hero)
			{
				targets = MonsterTeamComponent.Current.GetAliveCharacters();
			}

			if (targets != null)
			{
				// Targets are drawn without repeats by removing each pick. Five alive with a count
				// of 3 gives three distinct targets; two alive gives two.
				m_CurrentCount = Mathf.Min(targets.Count, m_TargetCount);

				for (int i = 0; i < m_CurrentCount; ++i)
				{
					int index = Random.Range(0, targets.Count);
					if (i < m_TargetList.Count)
					{
						m_TargetList[i] = targets[index];
					}
					else
					{
						m_TargetList.Add(targets[index]);
					}

					if (i >= m_Rotation.Count)
					{
						m_Rotation.Add(Quaternion.identity);
					}

					targets.RemoveAt(index);
				}

				// Slots beyond this prepare's count are set to null, so the indicator and
				// direction code skip leftovers from a larger earlier selection.
				for (int i = m_CurrentCount; i < m_TargetList.Count; ++i)
				{
					m_TargetList[i] = null;
				}
			}

			return true;
		}

		protected override void OnSetupIndicator()
		{
		}

		protected override void OnShowIndicator()
		{
			base.OnShowIndicator();

			if (m_IndicatorObject != null)
			{
				// The indicator root sits at the caster's attack point, and each line is spawned
				// as its child.
				m_IndicatorObject.transform.position = BattleEffectManager.GetAttackPoint(m_OwnerCustomSkillComponent.Caster.gameObject);

				if (string.IsNullOrEmpty(IndicatorPrefabName) == false)
				{
					// Line objects are pooled: existing ones are reactivated, missing ones are
					// spawned, and any beyond the current count are hidden.
					for (int i = 0; i < m_CurrentCount; ++i)
					{
						if (i < m_IndicatorLineList.Count)
						{
							m_IndicatorLineList[i].SetActive(true);
						}
						else
						{
							GameObject obj = BattleEffectManager.Instance.SpawnManualRecycledEffect(IndicatorPrefabName, Vector3.zero, true, m_IndicatorObject.transform);
							obj.transform.localPosition = Vector3.zero;
							m_IndicatorLineList.Add(obj);
						}
					}

					for (int i = m_CurrentCount; i < m_IndicatorLineList.Count; ++i)
					{
						m_IndicatorLineList[i].SetActive(false);
					}
				}

				for (int i = 0; i < m_CurrentCount; ++i)
				{
					if (i < m_TargetList.Count && m_TargetList[i] != null)
					{
						if (i < m_TargetIndicatorList.Count)
						{
							m_TargetIndicatorList[i].SetActive(true);
							// A reused marker is reparented to its new target before it is moved
							// to the target point.
							m_TargetIndicatorList[i].transform.SetParent(m_TargetList[i].transform, false);
							m_TargetIndicatorList[i].transform.position = BattleEffectManager.GetTargetPoint(m_TargetList[i].gameObject);
						}
						else
						{
							GameObject obj = BattleEffectManager.Instance.SpawnManualRecycledEffect("Target", BattleEffectManager.GetTargetPoint(m_TargetList[i].gameObject), true, m_TargetList[i].transform);
							m_TargetIndicatorList.Add(obj);
						}
					}
				}
			}

			// Directions are set now, so the lines point at their targets on the first shown frame
			// and not only from the next Update.
			UpdatePrecastDirection();
		}

		protected override void OnHideIndicator()
		{
			base.OnHideIndicator();

			for (int i = 0; i < m_TargetIndicatorList.Count; ++i)
			{
				m_TargetIndicatorList[i].SetActive(false);
			}
		}

		protected override void OnCast()
		{
			base.OnCast();

			if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.SkillBehaviorList != null &&
				m_OwnerCustomSkillComponent.SkillBehaviorList.Count > 0 && m_OwnerCustomSkillComponent.SkillBehaviorList[0] != null)
			{
				CustomSkillInfo.SkillBehaviorType behavior = m_OwnerCustomSkillComponent.SkillBehaviorList[0];
				// Spawns one beam per chosen target; the loop also stops at the rotation count.
				for (int i = 0; i < m_CurrentCount && i < m_Rotation.Count; ++i)
				{
					GameObject obj = BattleEffectManager.Instance.SpawnManualRecycledEffect(behavior.PrefabName, Vector3.zero, true, null);
					if (obj != null)
					{
						// The behavior name is resolved by reflection as
						// GalriVo.Inverse.{BehaviorName}Component. A type outside this assembly
						// is not found by a non-qualified name.
						System.Type skillType = System.Type.GetType(string.Format("GalriVo.Inverse.{0}Component", behavior.BehaviorName));
						if (skillType != null)
						{
							BTSkillBaseComponent skillComponent = obj.AddComponent(skillType) as BTSkillBaseComponent;
							if (skillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
							{
								string[] parameters = (behavior.ParameterList == null) ? null : behavior.ParameterList.ToArray();
								skillComponent.Init(m_OwnerCustomSkillComponent, parameters, null, 0f, false);

								// set transform
								obj.transform.SetParent(BattleEffectManager.GetEffectRotationTransform(m_OwnerCustomSkillComponent.Caster), false);
								obj.transform.position = BattleEffectManager.GetAttackPoint(m_OwnerCustomSkillComponent.Caster.gameObject);
								// The stored aim is used once and then reset to identity, so a
								// later cast without fresh tracking fires along the default
								// direction.
								obj.transform.localRotation = m_Rotation[i];

								m_Rotation[i] = Quaternion.identity;
							}
							else
							{
								Debug.LogError("MCTTraceBeamComponent: Add SkillBaseComponent failed!");
								GameObject.Destroy(obj);
								// A failure ends the whole cast, so beams for the remaining
								// targets are not spawned.
								return;
							}
						}
						else
						{
							Debug.LogError("MCTTraceBeamComponent: Can't find monster skill component type!");
							GameObject.Destroy(obj);
							return;
						}
					}
				}
			}
		}

		public override void Interrupt()
		{
			base.Interrupt();
		}

		private void UpdatePrecastDirection()
		{
			if (m_IndicatorObject != null && m_IndicatorObject.activeSelf && m_TargetList != null)
			{
				for (int i = 0; i < m_Rotation.Count && i < m_TargetList.Count; ++i)
				{
					if (m_TargetList[i] != null)
					{
						Vector3 dir = m_IndicatorObject.transform.InverseTransformPoint(m_TargetList[i].transform.position);
						dir.z = 0f;
						if (CasterType == CustomSkillComponent.CasterType.Monster)
						{
							m_Rotation[i] = Quaternion.FromToRotation(Vector3.down, dir);
						}
						else
						{
							m_Rotation[i] = Quaternion.FromToRotation(Vector3.up, dir);
						}

						if (i < m_IndicatorLineList.Count && m_IndicatorLineList[i] != null)
						{
							m_IndicatorLineList[i].transform.localRotation = m_Rotation[i];
							RectTransform rT = m_IndicatorLineList[i].GetComponent<RectTransform>();
							if (rT != null)
							{
								rT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, dir.magnitude);
							}
						}

						if (i < m_TargetIndicatorList.Count && m_TargetIndicatorList[i] != null)
						{
							m_TargetIndicatorList[i].transform.position = BattleEffectManager.GetTargetPoint(m_TargetList[i].gameObject);
						}
					}
				}
			}
		}
	}
}
