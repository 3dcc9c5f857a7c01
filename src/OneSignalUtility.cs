/*
 * Starts the OneSignal push SDK from Start on a lazily found or created singleton component. A
 * static opened-notification handler is attached, and notifications that arrive while the app is
 * in focus are not displayed. CancelNotification removes one notification through OneSignal's REST
 * API with a blocking HTTP DELETE, logging any web error together with the server's reply body.
 */
using System.Net;
using System.IO;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class OneSignalUtility : MonoBehaviour
    {
        #region ---[ SINGLETON ]-----------------------------------------------------------------------------------

        private static OneSignalUtility m_Instance;

        public static OneSignalUtility Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // A component already in the scene is reused; a new GameObject is created and
                    // registered with ManagerList only when none exists.
                    m_Instance = FindObjectOfType<OneSignalUtility>();
                    if (m_Instance == null)
                    {
                        GameObject notificationGameObj = new GameObject("OneSignalUtility");
                        m_Instance = notificationGameObj.AddComponent<OneSignalUtility>();
                        ManagerList.Instance.AddInToList(notificationGameObj);
                    }
                }
                return m_Instance;
            }
        }
        #endregion

        private static readonly string m_ApplicationID = "YOUR_ONESIGNAL_APP_ID";

        /// <summary>
        /// Static, so the delegate is created once and the same instance is handed to the SDK by
        /// every Start call.
        /// </summary>
        private static OneSignal.NotificationOpened m_OSNotificationOpenedHandler;

        public bool Initialize()
        {
            return true;
        }

        void Start()
        {
            // StartInit opens the SDK builder; the handler is attached and initialization is
            // completed with EndInit in the chained call below.
            var unityBuilder = OneSignal.StartInit(m_ApplicationID);
            if (m_OSNotificationOpenedHandler == null)
            {
                m_OSNotificationOpenedHandler = HandleNotificationOpened;
            }
            unityBuilder.HandleNotificationOpened(m_OSNotificationOpenedHandler).EndInit();

            // With None, notifications received while the app is in the foreground are not shown
            // to the user.
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.None;
        }

        static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }

        #region Push Notification
        void OnApplicationPause(bool pause)
        {

        }

        /// <summary>
        /// A null or empty ID sends nothing. The request carries the notification ID in the path
        /// and the app ID as a query parameter, and GetResponse blocks the calling thread until the
        /// server answers. On a WebException the message is logged, followed by the response body
        /// when the server returned one.
        /// </summary>
        void CancelNotification(string notificationID)
        {
            if (!string.IsNullOrEmpty(notificationID))
            {
                string url = string.Format("https://onesignal.com/api/v1/notifications/{0}?app_id={1}", notificationID, m_ApplicationID);
                HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                webRequest.KeepAlive = true;
                webRequest.Method = "DELETE";
                webRequest.ContentType = "application/json; charset=utf-8";

                string result = null;
                try
                {
                    using (var response = webRequest.GetResponse() as HttpWebResponse)
                    {
                        using (var streamReader = new StreamReader(response.GetResponseStream()))
                        {
                            result = streamReader.ReadToEnd();
                        }
                    }
                }
                catch (WebException ex)
                {
                    Debug.LogError(ex.Message);
                    if (ex.Response != null)
                    {
                        Debug.LogError(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd());
                    }
                }
            }
        }
        #endregion
    }
}
