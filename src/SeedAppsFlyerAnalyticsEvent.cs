/*
 * Builds one named analytics event as string attributes and reports it through
 * AppsFlyer.trackRichEvent. The static Init configures the AppsFlyer SDK. The methods named after
 * SDK callbacks only log what they receive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class SeedAppsFlyerAnalyticsEvent
	{
		/// <summary>
		/// Readable only inside the class; it is the event name sent along with the attributes.
		/// </summary>
		public string Key { private get; set; }

        private Dictionary<string,string> m_AttributeValueList = new Dictionary<string,string>();
		
		public SeedAppsFlyerAnalyticsEvent(string key)
		{
            Key = key;
		}

        public static void Init()
        {
            AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");            
        }

        void Update()
        {
            
        }

        public void didReceiveConversionData(string data)
        {
            UnityEngine.Debug.Log(string.Format("AppsFlyerTrackerCallbacks data: {0}", data));
        }

        public void didReceiveConversionDataWithError(string error)
        {
            UnityEngine.Debug.Log(string.Format("AppsFlyerTrackerCallbacks error: {0}", error));
        }

        public void onAppOpenAttribution(string result)
        {
            UnityEngine.Debug.Log(string.Format("AppsFlyerTrackerCallbacks result: {0}", result));
        }

        public void onAppOpenAttributionFailure(string error)
        {
            UnityEngine.Debug.Log(string.Format("AppsFlyerTrackerCallbacks failure: {0}", error));
        }
        
        public void AppsFlyerTrackerCallbacks()
        {
            UnityEngine.Debug.Log("AppsFlyerTrackerCallbacks...");
        }

        /// <summary>
        /// The first value for a key wins; a repeated key or a null value is rejected and returns
        /// false. Values are stored as their ToString text, so 3 becomes "3".
        /// </summary>
        public bool AddAttribute(string key, object value)
        {
            string keyValue;
            if ((!m_AttributeValueList.TryGetValue(key, out keyValue)) && (value != null))
            {
                m_AttributeValueList.Add(key, value.ToString());
                return true;
            }
            return false;
        }

        public bool AddAnalytic(string key, object value)
        {
            return AddAttribute(key, value);
        }

        /// <summary>
        /// Nothing is reported when no attribute was added.
        /// </summary>
        public void Send()
        {
            if (m_AttributeValueList.Count > 0)
            {
                AppsFlyer.trackRichEvent(Key, m_AttributeValueList);
                Debug.Log("SeedAppsFlyerAnalyticsEvent trackEvent: " + Key);
            }
        }
        
        /// <summary>
        /// Reports even when there are no attributes, and marks the log line as a transaction.
        /// </summary>
        public void SendTransaction()
        {
            AppsFlyer.trackRichEvent(Key, m_AttributeValueList);
            Debug.Log("SeedAppsFlyerAnalyticsEvent trackEvent: " + Key + " SendTransaction");
        }
        
        /// <summary>
        /// Logs the key and then each attribute pair.
        /// </summary>
        private void ShowDebugLog()
        {
            UnityEngine.Debug.Log(string.Format("AppsFlyer Analytics Key: {0}", Key));
            foreach (KeyValuePair<string, string> pair in m_AttributeValueList)
            {
                UnityEngine.Debug.Log(string.Format("Attribute Key: {0}, Value: {1}", pair.Key, pair.Value));
            }
        }
	}
}
