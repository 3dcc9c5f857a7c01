/*
 * A sector that hits whichever living hero is on it when its countdown ends.
 * PrepareToShowIndicator starts one timeline per pattern: after StartTime the sector and its
 * indicator appear, and after CountDown the collider opens for a few frames. A hero found there
 * gets the skill's basic effects and shifts the phase meter. A newer indicator cancels the older
 * pending hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
	[AddComponentMenu("Inverse/GamePlay/SectorDamageSkillComponent")]
	public class SectorDamageSkillComponent : SectorSkillComponent {
		/// <summary>
		/// Both times are in seconds, since they feed WaitForSeconds. StartTime delays the
		/// indicator, and CountDown delays the hit after the indicator appears.
		/// </summary>
		public class SectorPatternData {
			public float StartTime;
			public float CountDown;

			public SectorPatternData(float startTime, float countDown) {
				this.StartTime = startTime;
				this.CountDown = countDown;
			}
		}

		protected CustomSkillComponent m_CustomSkillComponent;
		protected Coroutine m_TriggerSkillCoroutine;
		protected Coroutine m_DisableCollisionCoroutine;
		protected static int m_WaitForTriggerFrameCount = 3;
		protected bool m_HasTarget;
		private List<SectorPatternData> m_SectorPatternDataList;
		private string m_HitEffectName = string.Empty;
		/// <summary>
		/// The pattern whose hit coroutine started most recently. A newer indicator removes it from
		/// the list when it cancels that hit.
		/// </summary>
		private SectorPatternData m_PendingSectorPatternData;

		public CharacterComponent Caster {
			get {
				if (m_CustomSkillComponent != null) {
					return m_CustomSkillComponent.Caster;
				}

				return null;
			}
		}

		protected override void Start() {
			base.Start();
			m_BrokenEffectType = "Damage";
		}

		public void PrepareToShowIndicator(CustomSkillComponent customSkillComponent, List<SectorPatternData> patternDataList, string hitEffectName) {
			m_CustomSkillComponent = customSkillComponent;
			m_HitEffectName = hitEffectName;

			if (patternDataList != null) {
				m_SectorPatternDataList = patternDataList;
				for (int i = 0; i < m_SectorPatternDataList.Count; ++i) {
					StartCoroutine(ShowIndicator(m_SectorPatternDataList[i]));
				}
			}
		}

		/// <summary>
		/// Example with patterns (0 s, 1 s) and (0.5 s, 1 s): at 0.5 s the second indicator stops
		/// the first hit, which is waiting until 1 s, and removes that pattern, so a single hit
		/// lands at 1.5 s. If the first hit has already run, the stop and the removal do nothing.
		/// </summary>
		protected IEnumerator ShowIndicator(SectorPatternData sectorPatternData) {
			if (sectorPatternData != null) {
				yield return new WaitForSeconds(sectorPatternData.StartTime);

				if (m_SectorComponent != null) {
					m_SectorComponent.Enable(sectorPatternData.CountDown);
					SectorAttackIndicator.Instance.EnableIndicator(m_SectorComponent.Index, true);
				}

				if (m_TriggerSkillCoroutine != null) {
					StopCoroutine(m_TriggerSkillCoroutine);
					if (m_SectorPatternDataList != null) {
						m_SectorPatternDataList.Remove(m_PendingSectorPatternData);
					}
				}

				if (m_DisableCollisionCoroutine != null) {
					StopCoroutine(m_DisableCollisionCoroutine);
				}

				m_PendingSectorPatternData = sectorPatternData;
				m_TriggerSkillCoroutine = StartCoroutine(TriggerSkill(sectorPatternData));
			}
		}

		/// <summary>
		/// The list is cleared before base.Interrupt, because its broken-effect callback can reach
		/// UnmarkPremarkSector, which returns early while patterns remain.
		/// </summary>
		public override void Interrupt() {
			if (m_TriggerSkillCoroutine != null) {
				StopCoroutine(m_TriggerSkillCoroutine);
			}

			if (m_DisableCollisionCoroutine != null) {
				StopCoroutine(m_DisableCollisionCoroutine);
			}

			if (m_SectorPatternDataList != null) {
				m_SectorPatternDataList.Clear();
			}

			StopAllCoroutines();

			base.Interrupt();
		}

		/// <summary>
		/// m_HasTarget is reset before the wait so a hit from an earlier pattern does not count for
		/// this one.
		/// </summary>
		protected IEnumerator TriggerSkill(SectorPatternData sectorPatternData) {
			m_HasTarget = false;
			if (sectorPatternData != null) {
				yield return new WaitForSeconds(sectorPatternData.CountDown);

				this.enabled = true;

				if (m_SectorPatternDataList != null) {
					m_SectorPatternDataList.Remove(sectorPatternData);
				}

				if (m_Collider != null) {
					m_Collider.enabled = true;
				}

				if (m_SectorComponent != null) {
					m_DisableCollisionCoroutine = StartCoroutine(DisableCollision(m_SectorComponent));
				}

				// 每次伤害独立播放一次特效
				if (!string.IsNullOrEmpty(m_HitEffectName)) {
					// 攻击特效无旋转角度，所以不需要修正位置
					BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_HitEffectName, this.transform.position);
				}
			}
		}

		protected override void OnPlayBrokenEffectFinished() {
			if (m_SectorComponent != null) {
				UnmarkPremarkSector();
			}
		}

		private void UnmarkPremarkSector() {
			if (m_SectorComponent != null) {
				SectorAttackIndicator.Instance.EnableIndicator(m_SectorComponent.Index, false);
			}

			if (m_SectorPatternDataList != null && m_SectorPatternDataList.Count > 0) {
				//-等所有的pattern都正确获取指示器/破坏后再unmerk
				return;
			}

			WheelSectorsManager.Instance.UnmarkPremarkedSector(m_SectorComponent);
		}

		void OnTriggerEnter2D(Collider2D collider) {
			if (this.enabled) {
				if (OnCheckTriggerEnter2DCondition(collider)) {
					ApplyDamage(collider.gameObject);
				}
			}
		}

		void OnTriggerExit2D(Collider2D collider) {
			m_TargetHeroComponent = null;
		}


		/// <summary>
		/// The end-of-frame waits give trigger callbacks time to run once the collider is on. With
		/// no hit, PlayBrokenEffect runs before this.enabled is set false, which it needs in order
		/// to play; its callback then unmarks the sector.
		/// </summary>
		protected IEnumerator DisableCollision(SectorComponent sectorComponent) {
			for (int i = 0; i < m_WaitForTriggerFrameCount; ++i) {
				yield return new WaitForEndOfFrame();
			}

			if (!m_HasTarget) {
				if (m_SectorComponent!=null)
				{
					yield return new WaitForSeconds(0.15f);
					PlayBrokenEffect();
				}
			}
			else {
				// 有伤的情况下及时取消红色特效
				BattleEffectManager.Instance.SpawnAutoRecycledEffect(BattleEffectManager.RedSectorEffectName, this.gameObject.transform.position);

				m_TargetHeroComponent = null;
				UnmarkPremarkSector();
			}

			if (m_Collider != null) {
				m_Collider.enabled = false;
			}

			if (m_SectorComponent != null) {
				m_SectorComponent.Disable();
			}

			this.enabled = false;
		}

		protected void ApplyDamage(GameObject target) {
			// The hero comes from m_TargetHeroComponent, which the enter check sets, not from the
			// target argument. Setting m_HasTarget sends DisableCollision into its hit branch.
			if (m_TargetHeroComponent != null && !m_TargetHeroComponent.IsDead && m_CustomSkillComponent != null) {
				GameObject targetObject = m_TargetHeroComponent.gameObject;

				m_HasTarget = true;
				var immuneCmp = m_TargetHeroComponent.GetComponent<ImmunePropertyComponent>();
				if (immuneCmp != null) {
					m_TargetHeroComponent.TriggerConditionalAttack(immuneCmp.DamageSectorCount, false, immuneCmp.OtherCount * 0.3f);
				}
				m_CustomSkillComponent.ApplyBasicSkills(m_TargetHeroComponent);

				// 跳伤你，并且是在行动阶段时，才会把部分攻击红色格子的能量留下
				if (GameConfig.Instance.Config.DodgeFailedInMonsterAttackStateBarGained > 0 && PhaseManager.Instance.IsMonsterPhaseState && WheelComponent.Current != null) {
					BattleEffectManager.Instance.PlayTrailEffect(
						BattleEffectManager.RedSectorTrailEffectName,
						BattleEffectManager.GetAttackPoint(targetObject),
						WheelComponent.Current.PhaseBarWorldPosition,
						false,
						delegate () {
							DecreaseStateSwitchBar();
						});
				}
				else {
					// 非渲染情况下收益某种同步收益
					DecreaseStateSwitchBar();
				}
			}
		}

		/// <summary>
		/// The phase is checked again when this runs, so after a delayed trail the phase at that
		/// moment picks the config value; outside both phases nothing changes.
		/// </summary>
		protected void DecreaseStateSwitchBar() {
			// 在怪阶段闪避失败的情况下,获得怪物阶段进度条
			if (PhaseManager.Instance.IsMonsterPhaseState) {
				PhaseManager.Instance.DecreasePhaseMeter(GameConfig.Instance.Config.DodgeFailedInMonsterAttackStateBarGained);
			}
			// 在玩家行动阶段中点击到监狱，获得玩家行动阶段进度条
			else if (PhaseManager.Instance.IsHeroPhaseState) {
				PhaseManager.Instance.DecreasePhaseMeter(GameConfig.Instance.Config.DodgeFailedInHeroAttackStateBarGained);
			}
		}
	}
}
