/*
 * Shows one of three chest objects on a monster to match the number of chests it drops, and
 * reports that number to the loot UI when the monster's object is destroyed. Setting
 * DropChestCount stores the value and at once refreshes which chest object is visible. The gold
 * flag is only stored here, while PlayDropGoldEffect spawns the gold effect attached to this
 * transform.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Component for controller drop chest
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/MonsterDropComponent")]
    public class MonsterDropComponent: MonoBehaviour
	{
        private int m_DropChestCount = 0;
        private bool m_IsDropGold = false;
        public GameObject OneChestDropObject = null;
        public GameObject TwoChestsDropObject = null;
        public GameObject ThreeChestsDropObject = null;

        private const string m_GoldEffectName = "Gold_Drop_1";

        public int DropChestCount
        {
            get
            {
                return m_DropChestCount;
            }
            set
            {
                m_DropChestCount = value;
                // Refreshing inside the setter keeps the visible chest object in step with the
                // stored count, so callers need no separate refresh call.
                UpdateChestCount();
            }
        }

        public bool IsDropGold
        {
            get
            {
                return m_IsDropGold;
            }
            set
            {
                m_IsDropGold = value;
            }
        }

        void OnDestroy()
        {
            // Only a positive count is reported, so a monster that drops nothing, or has a
            // negative count, sends no loot update when destroyed.
            if(DropChestCount > 0)
            {
                RewardsComponent.UpdateLootUI(m_DropChestCount);
            }
        }
        protected void UpdateChestCount()
        {
            // All three references must be assigned: if any one is missing, nothing is hidden or
            // shown, not even the assigned objects.
            if(OneChestDropObject != null && TwoChestsDropObject != null && ThreeChestsDropObject != null)
            {
                OneChestDropObject.SetActive(false);
                TwoChestsDropObject.SetActive(false);
                ThreeChestsDropObject.SetActive(false);
                if(m_DropChestCount > 0)
                {
                    // Counts above three still use the three-chest object, so a count of 5 shows
                    // ThreeChestsDropObject, while zero or negative counts leave all three hidden.
                    if(m_DropChestCount >= 3)
                    {
                        ThreeChestsDropObject.SetActive(true);
                    }
                    else if(m_DropChestCount == 2)
                    {
                        TwoChestsDropObject.SetActive(true);
                    }
                    else
                    {
                        OneChestDropObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
            /// play drop gold effect 
            /// </summary>
        protected void PlayDropGoldEffect()
        {
            BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_GoldEffectName, Vector3.zero, true, transform);
        }
    }
}
