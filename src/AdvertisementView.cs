namespace GalriVo.Inverse
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Shows or hides the shop ad button based on whether the General ad can be claimed right now.
    /// It checks at most once per second.
    /// </summary>
    public class AdvertisementView : MonoBehaviour
    {
        [SerializeField]
        GameObject m_ButtonObject;

        DateTime m_NextUpdateTime;
        WeakReference m_GeneralAdvertisementInfo;

        void Start()
        {
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime;
        }

        void Update()
        {
            if (ServerTimeSystem.CurrentServerTime < m_NextUpdateTime)
            {
                return;
            }

            // The next check is scheduled on server time, not frame time, which limits the check
            // to once per second.
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime.AddSeconds(1);

            // The info is looked up on every check. Updates in place keep the same object, but a
            // full list reload creates new objects while the old one may still be alive, so the
            // reference is replaced whenever the current object differs.
            var currentInfo = AdvertisementSystem.Instance.GetAdvertisementByType(AdvertisementSystem.AdvertisementType.General);
            if (m_GeneralAdvertisementInfo == null || !m_GeneralAdvertisementInfo.IsAlive || !ReferenceEquals(m_GeneralAdvertisementInfo.Target, currentInfo))
            {
                m_GeneralAdvertisementInfo = new WeakReference(currentInfo);
            }

            if (m_ButtonObject != null)
            {
                AdvertisementSystem.AdvertisementInfo advInfo = null;
                if (m_GeneralAdvertisementInfo != null && m_GeneralAdvertisementInfo.IsAlive)
                {
                    advInfo = (AdvertisementSystem.AdvertisementInfo)m_GeneralAdvertisementInfo.Target;
                }

                m_ButtonObject.SetActive(advInfo != null && advInfo.IsAvailabled);
            }
        }

        public void ClaimAdvertisementReward()
        {
            // Passes no callback and an empty packet parameter.
            AdvertisementSystem.Instance.ShowAdvertisement(AdvertisementSystem.AdvertisementType.General, null, string.Empty);
        }
    }
}
