/*
 * A sector that fires when a living hero's cell stays inside its 2D collider. The first matching
 * hero is recorded and a single 0.5-second timer starts; if that hero leaves first, the timer is
 * cancelled. When the timer ends, the hero's direct attack is queued and the sector is disabled. A
 * replacement spawn is then requested with a delay based on the combo count, and the component
 * turns itself off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
	[AddComponentMenu("Inverse/GamePlay/SectorAttackSkillComponent")]
	public class SectorAttackSkillComponent : SectorSkillComponent {
		private static readonly float TRIGGER_THRESHOLD = 0.5f;

		protected HeroComponent m_PreviousCollider;
		protected Coroutine m_TriggerStayRoutine;
		protected bool m_IsWaitingForSectorBroken;

		protected override void Start() {
			base.Start();
			m_BrokenEffectType = "Attack";
		}

		public void Show() {
			if (m_Collider != null) {
				m_Collider.enabled = true;
			}

			if (m_SectorComponent != null) {
				m_SectorComponent.Enable(0f, true, 1);
			}
		}

		public override void Interrupt() {
			base.Interrupt();

			if (m_TriggerStayRoutine != null) {
				StopCoroutine(m_TriggerStayRoutine);
				m_TriggerStayRoutine = null;
			}

			m_PreviousCollider = null;
		}

		void OnTriggerEnter2D(Collider2D collider) {
			if (this.enabled) {
				OnTrigger2DEvent(collider);
			}
		}

		void OnTriggerStay2D(Collider2D collider) {
			if (this.enabled) {
				OnTrigger2DEvent(collider);
			}
		}

		/// <summary>
		/// OnCheckTriggerEnter2DCondition sets m_TargetHeroComponent, which is why it can be copied
		/// here. Later heroes never replace the recorded one, and a running timer is not restarted.
		/// </summary>
		void OnTrigger2DEvent(Collider2D collider) {
			if (this.OnCheckTriggerEnter2DCondition(collider)) {
				if (m_PreviousCollider == null) {
					m_PreviousCollider = m_TargetHeroComponent;
				}

				if (m_TriggerStayRoutine == null) {
					m_TriggerStayRoutine = StartCoroutine(WaitForTrigger());
				}
			}
		}

		IEnumerator WaitForTrigger() {
			yield return new WaitForSeconds(TRIGGER_THRESHOLD);

			OnManuallyTrigger();
		}

		/// <summary>
		/// The check sets m_TargetHeroComponent to the leaving hero, so the comparison asks whether
		/// the recorded hero is the one leaving. If another hero leaves, the timer keeps running.
		/// </summary>
		void OnTriggerExit2D(Collider2D collider) {
			if (OnCheckTriggerEnter2DCondition(collider) && m_PreviousCollider == m_TargetHeroComponent) {
				if (m_TriggerStayRoutine != null) {
					StopCoroutine(m_TriggerStayRoutine);
					m_TriggerStayRoutine = null;
				}

				m_PreviousCollider = null;
			}

			m_TargetHeroComponent = null;
		}

		/// <summary>
		/// TriggerAttack must run before m_PreviousCollider is cleared, since it attacks with that
		/// hero.
		/// </summary>
		protected void OnManuallyTrigger() {
			m_TriggerStayRoutine = null;
            TriggerAttack();
            if (m_SectorComponent!=null)
            {
                m_SectorComponent.Disable();
                HeroSectorSpawnManager.Instance.RandomSpawnHeroSectorWithDelayTime(1, new List<int>(m_SectorComponent.Index), 80, GameConfig.Instance.GetSectorSpawnTimeByCombos(ComboManager.Instance.CurrentComboCount));
            }
            
            m_PreviousCollider = null;
			this.enabled = false;
		}

		void TriggerAttack() {
			// If the hero died during the wait or no monster is alive, no attack is queued, but
			// the sector is still disabled and respawned.
			if (m_PreviousCollider != null && !m_PreviousCollider.IsDead && OnCheckTriggerCondition()) {
				ComboManager.Instance.AddTriggerCommand(m_PreviousCollider, HeroComponent.TriggerableCommand.DirectAttack);

				if (m_Collider != null) {
					m_Collider.enabled = false;

				}
			}
		}

		protected virtual bool OnCheckTriggerCondition() {
			return MonsterTeamComponent.Current.GetAlivedMonsterCount() > 0;
		}

		/// <summary>
		/// 成功被玩家触发时的额外功能
		/// </summary>
		protected virtual void OnTriggerSectorBuff() {
		}
	}
}
