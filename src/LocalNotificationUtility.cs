/*
 * Schedules local notifications through LocalNotificationService and routes received ones back to
 * the handler that posted them. Each notification carries two userInfo entries: the posting
 * handler's type name and a caller-supplied data string. Handlers are remembered by type name in a
 * map shared by posting, cancelling and the resume dispatch. When the app returns from pause,
 * every received notification is looked up in that map and handed its data, and the received list
 * is cleared afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class LocalNotificationUtility : MonoBehaviour
    {
        #region ---[ SINGLETON ]-----------------------------------------------------------------------------------

        private static LocalNotificationUtility m_Instance;

        public static LocalNotificationUtility Instance
        {
            get
            {
                // A component already in the scene is reused; a new GameObject is created and
                // registered with ManagerList only when none exists.
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<LocalNotificationUtility>();
                    if (m_Instance == null)
                    {
                        GameObject NotificationGameObj = new GameObject("LocalNotificationUtility");
                        m_Instance = NotificationGameObj.AddComponent<LocalNotificationUtility>();
                        ManagerList.Instance.AddInToList(NotificationGameObj);
                    }
                }
                return m_Instance;
            }
        }
        #endregion

        static readonly string m_NotificationIDKey = "ID";
        static readonly string m_NotificationDataKey = "Data";

        private Dictionary<string, string> m_UserInfo = new Dictionary<string, string>();
        /// <summary>
        /// Holds one handler per type name, so a later post from another instance of the same
        /// handler type replaces the earlier one.
        /// </summary>
        private Dictionary<string, LocalNotificationHandler> m_HandlerMap = new Dictionary<string, LocalNotificationHandler>();

        public bool Initialize()
        {
            // Starting up removes every scheduled notification and forgets all handlers.
            CancelAllNotification();
            return true;
        }
        private void OnApplicationPause(bool pause)
        {
            // Dispatch runs only on resume, when pause is false. Each notification's ID must still
            // be in the handler map, because the dictionary indexer throws KeyNotFoundException
            // for a missing key, as after CancelAllNotification cleared the map.
            if (!pause)
            {
                foreach (LocalNotification notification in LocalNotificationService.received)
                {
                    m_HandlerMap[notification.userInfo[m_NotificationIDKey]].HandleReceivedNotification(notification.userInfo[m_NotificationDataKey]);
                }
                // Clearing stops the same notifications from being dispatched again on the next
                // resume.
                LocalNotificationService.ClearReceived();
            }
        }

        public void PostLocalNotification(LocalNotificationHandler handler, string message, DateTime fireDate, string data)
        {
            string id = handler.GetType().Name;
            m_HandlerMap[id] = handler;
            // m_UserInfo is reused as scratch space, and the notification receives its own copy,
            // so later posts do not alter notifications already scheduled.
            m_UserInfo.Clear();
            m_UserInfo[m_NotificationIDKey] = id;
            m_UserInfo[m_NotificationDataKey] = data;
            LocalNotificationService.Schedule(new LocalNotification { message = message, fireDate = fireDate, userInfo = new Dictionary<string, string>(m_UserInfo) });
        }

        // 取消本地推送事件
        public void CancelAllNotification()
        {
            LocalNotificationService.CancelAll();
            m_HandlerMap.Clear();
        }

        public void CancelNotificationByKeyValue(string key, string value)
        {
            // Every scheduled notification must have the given key in its userInfo, or the indexer
            // throws; a notification is cancelled when that entry equals value.
            foreach (LocalNotification notification in LocalNotificationService.scheduled)
            {
                if (notification.userInfo[key] == value)
                {
                    LocalNotificationService.Cancel(notification);
                }
            }
        }
    }
}
