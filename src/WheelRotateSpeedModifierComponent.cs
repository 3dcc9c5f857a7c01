using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Wheel rotate speed modifier component.
	/// </summary>
    public class WheelRotateSpeedModifierComponent : MonoBehaviour
    {
		/// <summary>
		/// The duration.
		/// </summary>
        private float m_Duration = 0f;

		/// <summary>
		/// The m effect.
		/// </summary>
        private GameObject m_Effect = null;

		/// <summary>
		/// The life time.
		/// </summary>
        private float m_LifeTime = 0f;

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
        void OnDestroy()
        {
            // Restores the global normal speed whenever this modifier is removed. Speed is a
            // static value, so this also overrides any other modifier that is still active.
            HandleRotateComponent.Speed = 1f;
            if (null != m_Effect) {
                Destroy(m_Effect);
            }
        }

		/// <summary>
		/// Init speed, duration, and effectName.
		/// </summary>
		/// <param name="speed">Speed.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="effectName">Effect name.</param>
        public void Init(float speed, float duration, string effectName)
        {
            m_Duration = duration;
            m_LifeTime = 0f;

            // Calling Init again restarts the timer and replaces the old effect instead of
            // stacking another one.
            if (null != m_Effect) {
                Destroy(m_Effect);
            }

            m_Effect = BattleEffectManager.Instance.SpawnManualRecycledEffect(
                effectName,
                Vector3.zero,
                true,
                BattleEffectManager.Instance.GetWheelEffectRoot());
            HandleRotateComponent.Speed = speed;
        }

		/// <summary>
		/// Raises the update event.
		/// </summary>
        void Update()
        {
            // Uses the game's own delta time, so the duration follows that clock rather than real
            // time. Removing this component resets the speed through OnDestroy.
            m_LifeTime += GamePlaySettings.Instance.GetDeltaTime();
            if (m_LifeTime >= m_Duration) {
                Destroy(this);
            }
        }
    }
}
