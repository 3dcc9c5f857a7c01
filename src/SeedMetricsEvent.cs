/*
 * Collects attributes for one named event and reports them with a single WWW request. The
 * attributes are serialized to JSON with Newtonsoft.Json, URL-escaped and sent as the value
 * parameter, together with a fixed domain and the key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class SeedMetricsEvent
    {
        public string Key { private get; set; }

        public SeedMetricsEvent(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The first value per key wins; unlike the AppsFlyer event, null values are stored.
        /// </summary>
        public bool AddAttribute(string key, object value)
        {
            object metricsValue;
            if (!m_AttributeValueList.TryGetValue(key, out metricsValue))
            {
                m_AttributeValueList.Add(key, value);
                return true;
            }
            return false;
        }

        public bool AddMetric(string key, object value)
        {
            return AddAttribute(key, value);
        }

        public void Send()
        {
            string saveDataPoint= string.Format("{0}/saveDataPoint?domain={1}&key={2}&value={3}", SeedMetricsServerIP, SeedMetricsDataPointDomain, Key, WWW.EscapeURL(Newtonsoft.Json.JsonConvert.SerializeObject(m_AttributeValueList)));
            // The request object is not kept, so the response and any error are never read.
            new WWW(saveDataPoint);
        }

        private static string SeedMetricsServerIP = "http://metrics.example:8080";
        private static string SeedMetricsDataPointDomain = "ravahla_live";

        private Dictionary<string,object> m_AttributeValueList = new Dictionary<string,object>();
    }
}
