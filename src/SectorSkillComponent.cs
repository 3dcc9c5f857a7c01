/*
 * Shared base for sector skills on a GameObject that carries a SectorComponent. Start finds that
 * SectorComponent and turns off both this component and its collider until a subclass opens a hit
 * window. The enter check turns a collider into a living hero and records it as the target.
 */
using UnityEngine;

namespace GalriVo.Inverse {
	public class SectorSkillComponent : MonoBehaviour {
		[SerializeField]
		protected Collider2D m_Collider;

		protected HeroComponent m_TargetHeroComponent;
		protected SectorComponent m_SectorComponent;
		protected string m_BrokenEffectType = string.Empty;

		protected virtual void Start() {
			m_SectorComponent = this.gameObject.GetComponent<SectorComponent>();
			this.enabled = false;

			if (m_Collider != null) {
				m_Collider.enabled = false;
			}
		}

		public void PlayBrokenEffect() {
			if (m_SectorComponent != null) {
				SectorAttackIndicator.Instance.EnableIndicator(m_SectorComponent.Index, false);
			}

			// The effect plays only while enabled, with the sector animating and an effect type
			// set by the subclass. When it finishes, OnPlayBrokenEffectFinished runs.
			if (this.enabled && m_SectorComponent != null && m_SectorComponent.IsPlayingSectorAnimation && !string.IsNullOrEmpty(m_BrokenEffectType)) {
				m_SectorComponent.PlayBrokenEffect(m_BrokenEffectType, () => {
					OnPlayBrokenEffectFinished();
				});
			}
		}

		public virtual void Interrupt() {
			// This must come before this.enabled = false, since PlayBrokenEffect plays nothing
			// once the component is disabled.
			PlayBrokenEffect();

			if (m_Collider != null) {
				m_Collider.enabled = false;
			}

			if (m_SectorComponent != null) {
				m_SectorComponent.Disable();
				SectorAttackIndicator.Instance.EnableIndicator(m_SectorComponent.Index, false);
				WheelSectorsManager.Instance.UnmarkPremarkedSector(m_SectorComponent);
			}

			this.enabled = false;
		}

		/// <summary>
		/// 播放砖块破碎效果完成的回调
		/// </summary>
		protected virtual void OnPlayBrokenEffectFinished() {
		}

		/// <summary>
		/// Goes from the collider to its HeroCellComponent, then to its HeroGameObject, then to a
		/// living HeroComponent. On success m_TargetHeroComponent is overwritten; on failure it is
		/// left as it was.
		/// </summary>
		protected virtual bool OnCheckTriggerEnter2DCondition(Collider2D collider) {
			if (collider != null) {
				HeroCellComponent heroCell = collider.GetComponent<HeroCellComponent>();
				if (heroCell != null) {
					GameObject heroObject = heroCell.HeroGameObject;
					if (heroObject != null) {
						HeroComponent heroComponent = heroObject.GetComponent<HeroComponent>();
						if (heroComponent != null && !heroComponent.IsDead) {
							m_TargetHeroComponent = heroComponent;
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
