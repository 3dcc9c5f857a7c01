/*
 * Shows an event button and its new-event icon from LevelSystem state, checking at most once per
 * second of server time. Start sets the first check time to the current server time, so the first
 * Update refreshes at once. The icon shows only while the button is active.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class EventNotificationComponent : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ButtonObject = null;

        [SerializeField]
        private GameObject m_IconObject = null;

        private System.DateTime m_NextUpdateTime;

        void Start()
        {
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime;
        }

        void Update()
        {
            if(ServerTimeSystem.CurrentServerTime < m_NextUpdateTime)
                return;
            m_NextUpdateTime = ServerTimeSystem.CurrentServerTime.AddSeconds(1);
            if(null != m_IconObject && null != m_ButtonObject)
            {
                bool hasEvent = LevelSystem.Instance.HasEvent;
                m_ButtonObject.SetActive(hasEvent);
                m_IconObject.SetActive(m_ButtonObject.activeSelf && LevelSystem.Instance.HasNewEvent);
            }
        }
    }
}
