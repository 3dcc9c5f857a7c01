/*
 * Tracks the gold and experience earned in a level through static fields and shows loot and gold
 * counters. Awake makes the newest instance current and zeroes both totals and both displays. The
 * static Update methods change only the displayed counts, and only while an instance exists.
 */
#region

using UnityEngine;

#endregion

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/RewardsCounterComponent")]
    public class RewardsComponent : MonoBehaviour
    {
        public TextCountEffectComponent LootDropEffect;
        public TextCountEffectComponent GoldDropEffect;

        /// <summary>
        /// Cleared in OnDestroy so the static UI updates become no-ops once the component is gone.
        /// </summary>
        private static RewardsComponent m_Current;
        private static int m_Gold;
        private static int m_EarnedExperience;

        public static int Gold
        {
            get { return m_Gold; }
        }

        public static int EarnedExperience
        {
            get { return m_EarnedExperience; }
        }

        private void Awake()
        {
            m_Current = this;
            ResetRewards();
        }

        private void Start()
        {
            // Re-seeds the gold display from m_Gold, which Awake has just reset to zero.
            GoldDropEffect.InitCount(m_Gold);
        }

        private void OnDestroy()
        {
            m_Current = null;
        }

        private void ResetRewards()
        {
            m_Gold = 0;
            m_EarnedExperience = 0;
            LootDropEffect.InitCount(0);
            GoldDropEffect.InitCount(0);
        }

        /// <summary>
        /// Adds to the displayed count only; Gold and EarnedExperience are left unchanged.
        /// </summary>
        public static void UpdateLootUI(int amount)
        {
            if(null != m_Current)
            {
                m_Current.LootDropEffect.Count += amount;
            }
        }

        public static void UpdateGoldUI(int amount)
        {
            if(null != m_Current)
            {
                m_Current.GoldDropEffect.Count += amount;
            }
        }
    }
}
