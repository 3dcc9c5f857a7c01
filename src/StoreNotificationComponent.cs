/*
 * Controls the store's new-item icon and notification effect on the main menu. Update does work at
 * most once a minute of server time and does nothing while the store page is current. It scans all
 * store areas for a valid, unsold and new product, and for gacha areas with no such product it
 * asks the gacha manager given through SetGachaManager. The icon follows that result and the
 * effect follows StoreSystem's flag. Sliding the map to the store page hides both at once.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class StoreNotificationComponent : MonoBehaviour
    {
        private System.DateTime m_NextUpdateTime;

        [SerializeField]
        private FixedItemPosition m_MapSlider;
        [SerializeField]
        private GameObject m_IconObj;
        [SerializeField]
        private GameObject m_NotificationEffect;
        private GachaAreaItem m_GachaManager;

        // Use this for initialization
        void Start()
        {
            // Set to the current time so the first Update check runs immediately.
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime;
            if (m_MapSlider != null)
            {
                // Runs on every slider index change, but only the store page index hides the icon
                // and effect.
                m_MapSlider.OnUpdateItemIndexEvent += delegate (int newIndex)
                {
                    if (newIndex == (int)TutorialLauncher.MainMenuPages.StorePage)
                    {
                        if (m_IconObj != null)
                        {
                            m_IconObj.SetActive(false);
                        }
                        if (m_NotificationEffect != null)
                        {
                            m_NotificationEffect.SetActive(false);
                        }
                    }
                };
            }
        }

        private void Update()
        {
            if (ServerTimeSystem.CurrentServerTime < m_NextUpdateTime)
            {
                return;
            }

            if (UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.StorePage))
            {
                return;
            }

            // Next check is scheduled before scanning; a check at 12:00:30 server time waits until
            // 12:01:30.
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime.AddMinutes(1);
            bool isShowNewItemIcon = false;

            for (int storeIndex = 0; storeIndex < StoreSystem.Instance.StoreAreas.Count; ++storeIndex)
            {
                StoreArea storeArea = StoreSystem.Instance.StoreAreas[storeIndex];
                for (int productIndex = 0; productIndex < storeArea.Items.Count; productIndex++)
                {
                    StoreProduct product = storeArea.Items[productIndex];
                    if (product.IsValidProduct && !product.IsSoldOut && product.IsNew)
                    {
                        isShowNewItemIcon = true;
                        break;
                    }
                }
                // Only gacha areas consult the gacha manager, and only when no new product has
                // been found yet.
                if (!isShowNewItemIcon && storeArea.AreaType == StoreAreaType.Gacha)
                {
                    if(m_GachaManager != null)
                        isShowNewItemIcon = m_GachaManager.CheckGachaIsNew();
                }
                if(isShowNewItemIcon)
                {
                    break;
                }
            }

            if (m_IconObj != null)
            {
                m_IconObj.SetActive(isShowNewItemIcon);
            }

            if (m_NotificationEffect != null)
            {
                m_NotificationEffect.SetActive(StoreSystem.Instance.ShouldShowNotificationEffect);
            }
        }

        public void SetGachaManager(GachaAreaItem gachaManager)
        {
            m_GachaManager = gachaManager;
        }
    }
}
