/*
 * Holds a timed immunity: it stores two counts that other code reads through its properties, and
 * it can spawn a visual effect at the target when Init runs. Update counts the duration down with
 * the buff/debuff delta time and removes the component once it reaches zero. OnDestroy then
 * destroys any spawned effect along with it.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ImmunePropertyComponent : MonoBehaviour
    {
        private float m_Duration;
        private int m_DamageSectorCount;
        private int m_OtherCount;
        private string m_EffectName;
        private CharacterComponent m_Target;
        private GameObject m_Effect;

        public void Init(float duration, int damageSectorCount, int otherCount, string effectName, CharacterComponent target)
        {
            m_Duration = duration;
            m_DamageSectorCount = damageSectorCount;
            m_OtherCount = otherCount;
            m_EffectName = effectName;
            m_Target = target;
            if (!string.IsNullOrEmpty(m_EffectName) && m_Target != null)
            {
                // Calling Init again replaces the earlier effect instead of leaving it in the
                // scene.
                if (m_Effect != null)
                    Destroy(m_Effect);
                m_Effect = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_EffectName, m_Target.transform.position, true, BattleEffectManager.GetEffectRotationTransform(m_Target));
            }
        }

        void OnDestroy()
        {
            if (m_Effect != null)
                Destroy(m_Effect);
        }

        void Update()
        {
            // If Init has not set a positive duration, the check below sees 0 and the component
            // removes itself on its first Update.
            if (m_Duration > 0)
                m_Duration -= GamePlaySettings.Instance.GetBuffDebuffDeltaTime();

            if (m_Duration <= 0)
            {
                // Destroys only this component; the GameObject stays.
                Destroy(this);
            }
        }

        public int DamageSectorCount
        {
            get
            {
                return m_DamageSectorCount;
            }
        }

        public int OtherCount
        {
            get
            {
                return m_OtherCount;
            }
        }
    }
}
