/*
 * Spawns, positions and recycles battle effects through a pooled spawner, as a singleton that is
 * found or created on first access. Every spawn goes through shared guards before SpawnEffect
 * takes a prefab from ObjectSpawnPoolManager. Those guards are scene exit, quitting, the
 * m_CanSpawnObject switch and a found SpawnRoot, and SpawnEffect then zeroes the prefab's z and
 * resets its scale. Trail effects start at a unit's attack point, are flown to a target point by a
 * BezierPathComponent, and report back through a callback. DisableAndRemoveEffectObjects blocks
 * spawning until Initialized runs again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PigeonCoopToolkit.Effects;
using PigeonCoopToolkit.Effects.Trails;
using GalriVo.Utility.Math;
using UnityEngine;

namespace GalriVo.Inverse
{
	public class BattleEffectManager : MonoBehaviour
	{
		/// <summary>
		/// Cleared in OnDestroy, so the next Instance access searches the scene again.
		/// </summary>
		private static BattleEffectManager m_Instance = null;

		/// <summary>
		/// Cached by GetSpawnRoot; SpawnEffect parents spawned effects here when no parent is
		/// passed.
		/// </summary>
		protected GameObject m_SpawnRoot;
		protected Transform m_WheelEffectRoot;
		protected Transform m_HeroCellEffectRoot;
		protected Transform m_MonsterDamageTextRoot;
		protected GameObject m_MonsterSkillList;

		/// <summary>
		/// When false, SpawnEffect clears each particle system under a spawned effect and turns its
		/// emission off.
		/// </summary>
		public static bool IsShowParticle = true;

		public static readonly string BlueSectorEffectName = "BlueSector_Blue";
		public static readonly string RedSectorEffectName = "RedSector_Hit";
		public static readonly string RedSectorTrailEffectName = "RedSector_Trail";
		public static readonly string DebugMessage = "DebugMessage";

		/// <summary>
		/// Local y offset used by GetTargetPoint and GetAttackPoint for monsters that have no
		/// SpineTargetPointComponent.
		/// </summary>
		public static readonly float MONSTERUI_OFFSET_Y = 125f;
		/// <summary>
		/// Flight time in seconds given to BezierPathComponent.Init by PlayTrailEffect.
		/// </summary>
		public static readonly float HERO_TRAIL_EFFECT_DURATION = 0.4f;
		public static readonly float MONSTER_TRAIL_EFFECT_DURATION = 0.5f;

		public enum HPTextType
		{
			Damage = 0,
			Heal   = 1,
			Shield = 2,
		}
		
		/// <summary>
		/// Gate checked by SpawnEffect and PlayTrailEffect; set false by
		/// DisableAndRemoveEffectObjects and true again only by Initialized.
		/// </summary>
		protected bool m_CanSpawnObject = true;
		public static BattleEffectManager Instance
		{
			get
			{
				// A manager found or created here is kept until OnDestroy resets the field.
				if(m_Instance == null)
				{
					m_Instance = FindObjectOfType<BattleEffectManager>();
					if(m_Instance == null)
					{
						GameObject go = new GameObject("BattleEffectManager");
							m_Instance = go.AddComponent<BattleEffectManager>();
						// A created manager is also registered with ManagerList.
						ManagerList.Instance.AddInToList(go);
					}
				}
				return m_Instance;
			}
		}
		
		/// <summary>
		/// Re-enables spawning after DisableAndRemoveEffectObjects has turned it off.
		/// </summary>
		public void Initialized()
		{
			m_CanSpawnObject = true;
		}
		
		public void OnDestroy()
		{
			m_Instance = null;
		}
		
		// auto recycled effect happen in gameplay 
		public GameObject SpawnAutoRecycledEffect(string effectName, Vector3 position, bool useDefaultPath = true, Transform specifyParent = null)
		{
			// Returns null while the gameplay scene is exiting or the app is quitting, so nothing
			// is spawned during teardown.
			if (GamePlaySettings.IsExitingGamePlayScene || ManagerList.IsQuitting)
			{
				return null;
			}
			return SpawnEffect(effectName, position, useDefaultPath, specifyParent);
		}
		
		/// <summary>
		/// Same guards and spawn path as SpawnAutoRecycledEffect; the two differ only in name.
		/// </summary>
		public GameObject SpawnManualRecycledEffect(string effectName, Vector3 position, bool useDefaultPath = true, Transform specifyParent = null)
		{
			if (GamePlaySettings.IsExitingGamePlayScene || ManagerList.IsQuitting)
			{
				return null;
			}
			return SpawnEffect(effectName, position, useDefaultPath, specifyParent);
		}
		
		protected GameObject SpawnEffect(string effectName, Vector3 position, bool useDefaultPath = true, Transform specifyParent = null)
		{
			// Spawns only when the name is non-empty, a SpawnRoot object exists in the scene and
			// spawning is enabled; otherwise the method returns null.
			if (!string.IsNullOrEmpty (effectName) && GetSpawnRoot () != null && m_CanSpawnObject)
			{
				if(specifyParent == null && m_SpawnRoot != null)
				{
					specifyParent = m_SpawnRoot.transform;
				}
				// With useDefaultPath the name is joined onto PathConfig.EFFECT_PREFABS_PATH;
				// otherwise it is passed to the pool as a full path.
				string pathName = useDefaultPath ? System.IO.Path.Combine (PathConfig.EFFECT_PREFABS_PATH, effectName) : effectName;
				GameObject go = ObjectSpawnPoolManager.Instance.SpawnObject (pathName, position, Quaternion.identity, true, specifyParent);
				if (go != null)
				{
					// Pooled objects can come back with an old scale or depth, so scale and z are
					// reset on every spawn.
					ResetGameObjectPositionZAndScale(go);
					if (!IsShowParticle)
					{
						ParticleSystem[] emitters = go.GetComponentsInChildren<ParticleSystem>();
						if (emitters != null)
						{
							foreach (ParticleSystem emitter in emitters)
							{
								emitter.Clear();
								var emission = emitter.emission;
								emission.enabled = false;
							}
						}
					}
					return go;
				}
			}
			return null;
		}
		
		public void RecycleObject(GameObject effect)
		{
			if(effect != null)
			{
	            // A Spine animation name is cleared before pooling, so a reused effect does not
	            // start with the previous animation.
	            Spine.Unity.SkeletonAnimation animation = effect.GetComponent<Spine.Unity.SkeletonAnimation>();
	            if(animation != null)
	            {
	                animation.AnimationName = null;
	            }
	            
				ObjectSpawnPoolManager.Instance.RecycleObject(effect);
			}
		}
		
		public GameObject PlayTrailEffect(string trailName, Vector3 startPosition, Vector3 endPosition, bool isPlaySound, Action callback)
		{
			// When spawning is disabled, null is returned without invoking the callback.
			if(!m_CanSpawnObject)
			{
				return null;
			}
			string name = trailName;
			
			// An empty name still invokes the callback at once, so callers waiting on it are not
			// left hanging.
			if (string.IsNullOrEmpty (name))
			{
				if(callback != null)
				{
					callback.Invoke();
				}
				//hide hit effect when effect name is emplty;
				return null;
			}
			
			GameObject trailEffect = Instance.SpawnAutoRecycledEffect(name, startPosition, true, null);
			
			if (trailEffect != null)
			{
				// The trail is collapsed for one frame, so the jump from its pooled position to
				// startPosition is not drawn.
				Instance.ResetTrail(trailEffect);
				
				BezierPathComponent bezierCurve = trailEffect.GetComponent<BezierPathComponent>();
				if(bezierCurve != null)
				{
					// Control path 0 takes BezierPathComponent's default branch, a single control
					// point near the target; the callback fires when the flight finishes.
					bezierCurve.Init(HERO_TRAIL_EFFECT_DURATION, startPosition, endPosition, Color.white, 0, delegate() {
						if(callback != null)
						{
							callback ();
						}
					});
				}
				else
				{
					// Without a BezierPathComponent the effect is recycled at once and the
					// callback runs; the recycled object is still returned.
					ObjectSpawnPoolManager.RecycleOrDestroyObject(trailEffect);
					if(callback != null)
					{
						callback();
					}
				}
			}
			else
			{
				Debug.LogError(name + " doesn't exist!!");
				if(callback != null)
				{
					callback();
				}
			}
			return trailEffect;
		}

	    /// <summary>
	    /// Flies from the start unit's attack point to the end unit's target point; a null unit
	    /// resolves to the origin.
	    /// </summary>
	    public GameObject PlayTrailEffect(string trailName, GameObject startObject, GameObject endObject, bool isPlaySound, Action callback)
	    {
			Vector3 startPosition = GetAttackPoint(startObject);
			Vector3 endPosition = GetTargetPoint (endObject);

			return PlayTrailEffect(trailName, startPosition, endPosition, isPlaySound, callback);
	    }
		
		public void ResetTrail(GameObject trailEffect)
		{
			if(trailEffect != null)
			{
				TrailRenderer trailRenderer = trailEffect.GetComponent<TrailRenderer>(); 
				if(trailRenderer != null)
				{
					StartCoroutine(ResetTrail(trailRenderer));
				}
			}
		}

		/// <summary>
		/// A fontSize of 0 picks the default size: 55 for critical text, 32 otherwise.
		/// </summary>
		public void PlayHPChangedText(HPTextType textType, int amount, Vector3 position, bool isCritical, Transform specifyParent = null, int fontSize = 0)
		{
			string name;
			if (isCritical)
			{
				name = "CriticalText";
	            fontSize = fontSize == 0 ? 55 : fontSize;
			}
			else
			{
				name = "DamageText";
	            fontSize = fontSize == 0 ? 32 : fontSize;
			}
			
			// Spawned at the origin under specifyParent and moved to position afterwards, with z
			// forced to 0.
			GameObject damageText = Instance.SpawnAutoRecycledEffect(name, Vector3.zero, true, specifyParent);
			if (damageText != null)
			{
				damageText.SetActive(true);
				DamageTextComponent text = damageText.GetComponent<DamageTextComponent>();
				if (text != null)
				{
					text.SetText(amount.ToString());
					text.SetTextColor(Color.white);
					// isCritical changes colours only in the Damage/default case; a critical heal
					// uses the CriticalText prefab and size 55 but keeps the heal colours.
					switch (textType)
					{
					case HPTextType.Heal:
						text.SetOutlineColor(GamePlayEffectSettings.Instance.HealTextOutlineColor);
						text.SetGradientColor(GamePlayEffectSettings.Instance.HealTextGradientColorTop, GamePlayEffectSettings.Instance.HealTextGradientColorBottom);
						break;
					case HPTextType.Shield:
						text.SetOutlineColor(GamePlayEffectSettings.Instance.ShieldTextOutlineColor);
						text.SetGradientColor(GamePlayEffectSettings.Instance.ShieldTextGradientColorTop, GamePlayEffectSettings.Instance.ShieldTextGradientColorBottom);
						break;
					case HPTextType.Damage:
					default:
						text.SetOutlineColor(isCritical ? GamePlayEffectSettings.Instance.CriticalDamageTextOutlineColor : GamePlayEffectSettings.Instance.DamageTextOutlineColor);
						text.SetGradientColor(isCritical ? GamePlayEffectSettings.Instance.CriticalDamageTextGradientColorTop : GamePlayEffectSettings.Instance.DamageTextGradientColorTop, 
											isCritical ? GamePlayEffectSettings.Instance.CriticalDamageTextGradientColorBottom : GamePlayEffectSettings.Instance.DamageTextGradientColorBottom);
						break;
					}
	                text.SetTextFontSize(fontSize);
				}
				damageText.transform.position = new Vector3(position.x,position.y,0);
			}
		}
		
		/// <summary>
		/// Checks for a hero cell with a hero first, then falls back to a MonsterComponent on the
		/// same object; returns null when neither is present.
		/// </summary>
		public static CharacterComponent GetCharacterComponentFromCollider(Collider2D collider)
		{
			if(collider != null)
			{
				HeroCellComponent heroCell = collider.gameObject.GetComponent<HeroCellComponent>();

				if(heroCell != null && heroCell.HeroComponent != null)
				{
					return heroCell.HeroComponent;
				}

				return collider.gameObject.GetComponent<MonsterComponent>();
			}
			return null;
		}
		
		/// <summary>
		/// Priority order is a SpineTargetPointComponent (inactive children included), then the
		/// monster offset, then the transform position; z is always 0 and a null unit gives the
		/// origin.
		/// </summary>
		public static Vector3 GetTargetPoint(GameObject unit)
		{
			Vector3 worldPosition = Vector3.zero;
			if (unit != null)
			{
				bool havePoint = false;
				SpineTargetPointComponent spinePoint = unit.GetComponentInChildren<SpineTargetPointComponent> (true);
				if (null != spinePoint)
				{
					worldPosition = spinePoint.WorldTargetPoint;
					havePoint = true;
				}
				if (!havePoint)
				{
					MonsterComponent cm = unit.GetComponent<MonsterComponent>();
					if (cm != null)
					{
						// Example: a monster at (2,3) with scale 0.01 and no rotation gives (2, 3
						// + 125 × 0.01) = (2, 4.25).
						worldPosition = unit.transform.TransformPoint (new Vector3 (0, MONSTERUI_OFFSET_Y));
						havePoint = true;
					}
				}
				if (!havePoint)
				{
					worldPosition = unit.transform.position;
					
				}
			}
			worldPosition.z = 0;
			return worldPosition;
		}
		
		/// <summary>
		/// Uses the same fallback order as GetTargetPoint but reads the Spine attack point instead
		/// of the target point.
		/// </summary>
		public static Vector3 GetAttackPoint(GameObject unit)
		{
			Vector3 worldPosition = Vector3.zero;
			if (unit != null)
			{
				bool havePoint = false;
				SpineTargetPointComponent spinePoint = unit.GetComponentInChildren<SpineTargetPointComponent>(true);
				if (null != spinePoint)
				{
					worldPosition = spinePoint.WorldAttackPoint;
					havePoint = true;
				}
				if (!havePoint)
				{
					MonsterComponent cm = unit.GetComponent<MonsterComponent>();
					if (cm != null)
					{
						worldPosition = unit.transform.TransformPoint (new Vector3 (0, MONSTERUI_OFFSET_Y));
						havePoint = true;
					}
				}
				if (!havePoint)
				{
					worldPosition = unit.transform.position;
				}
			}
			worldPosition.z = 0;
			return worldPosition;
		}

		public static Transform GetEffectTransform(CharacterComponent unit)
		{
			if (unit != null)
			{
				return unit.GetEffectGroupTransform();
			}
			return null;
		}

		public static Transform GetEffectRotationTransform(CharacterComponent unit)
		{
			if (unit != null)
			{
				return unit.GetEffectRotationGroupTransform();
			}
			return null;
		}

		/// <summary>
		/// Sets the trail's time to 0 for one frame and restores the saved time at the end of that
		/// frame, provided the reference is still alive.
		/// </summary>
		protected IEnumerator ResetTrail(TrailRenderer trailRenderer )
		{
			if(trailRenderer != null)
			{
				WeakReference reference = new WeakReference(trailRenderer);
				float trail_time = trailRenderer.time;
				trailRenderer.time = 0;
				yield return new WaitForEndOfFrame();
				if(reference.IsAlive)
				{
					((TrailRenderer)reference.Target).time = trail_time;
				}
			}
		}
		
		/// <summary>
		/// A failed lookup is not cached, so GameObject.Find runs again on every call until
		/// SpawnRoot exists.
		/// </summary>
		public GameObject GetSpawnRoot()
		{
			if (m_SpawnRoot == null)
			{
				m_SpawnRoot = GameObject.Find ("SpawnRoot");
			}
			return m_SpawnRoot;
		}

		/// <summary>
		/// Caches the GameObject and returns its transform, or null while no object named
		/// MonsterSkillList exists.
		/// </summary>
		public Transform GetMonsterSkillList()
		{
			if (m_MonsterSkillList == null)
			{
				m_MonsterSkillList = GameObject.Find ("MonsterSkillList");
			}
			return m_MonsterSkillList == null ? null : m_MonsterSkillList.transform;
		}
		
		/// <summary>
		/// This getter and the two below cache a root transform found by name and retry the search
		/// while it is missing.
		/// </summary>
		public Transform GetWheelEffectRoot()
		{
			if (m_WheelEffectRoot == null)
			{
				GameObject obj = GameObject.Find ("WheelEffectList");
				if (obj != null)
				{
					m_WheelEffectRoot = obj.transform;
				}
			}
			return m_WheelEffectRoot;
		}
		
		public Transform GetHeroCellEffectRoot()
		{
			if (m_HeroCellEffectRoot == null)
			{
				GameObject obj = GameObject.Find ("HeroCellEffectList");
				if (obj != null)
				{
					m_HeroCellEffectRoot = obj.transform;
				}
			}
			return m_HeroCellEffectRoot;
		}
		
		public Transform GetMonsterDamageTextRoot()
		{
			if (m_MonsterDamageTextRoot == null)
			{
				GameObject obj = GameObject.Find ("MonsterDamageTextList");
				if (obj != null)
				{
					m_MonsterDamageTextRoot = obj.transform;
				}
			}
			return m_MonsterDamageTextRoot;
		}
		
		public void ResetGameObjectPositionZAndScale(GameObject target)
		{
			if (target != null)
			{
				// World z is zeroed first and local z after it, so the final local z is 0 whatever
				// depth the parent has.
				target.transform.localScale = Vector3.one;
				//Reset z to origin spawn position Z
				Vector3 position = target.transform.position;
				position.z = 0;
				target.transform.position = position;
				
				//Reset local position;
				Vector3 localPosition = target.transform.localPosition;
				localPosition.z = 0;
				target.transform.localPosition = localPosition;
			}
		}
		
		/// <summary>
		/// Turns spawning off, then deactivates the direct children of the effect roots; children
		/// are deactivated, not destroyed.
		/// </summary>
		public void DisableAndRemoveEffectObjects()
		{
			m_CanSpawnObject = false;
			
			// Uses the cached field directly, so spawn-root children are hidden only if
			// GetSpawnRoot has already found the root.
			if (m_SpawnRoot != null)
			{
				foreach (Transform i in  m_SpawnRoot.transform)
				{
					if (i.gameObject != null)
					{
						i.gameObject.SetActive(false);
					}
				}
			}

			// The hero cell root is looked up here if it was not cached yet.
			if(m_HeroCellEffectRoot != null || GetHeroCellEffectRoot ()!= null)
			{
				foreach (Transform i in  m_HeroCellEffectRoot.transform)
				{
					if (i.gameObject != null)
					{
						i.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
