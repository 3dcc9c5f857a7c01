/*
 * Collects attributes for one named event and forwards them to the SA.Analytics.Unified manager as
 * a custom event; Init initializes that manager.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Common.Pattern;

namespace GalriVo.Inverse
{
    public class SeedUnifiedAnalyticsEvent
    {
        public string Key { private get; set; }

        public SeedUnifiedAnalyticsEvent(string key)
        {
            Key = key;
        }

        public static void Init()
        {
            SA.Analytics.Unified.Manager.Instance.Init();
        }

        /// <summary>
        /// The first value per key wins; a repeated key returns false and keeps the stored value.
        /// </summary>
        public bool AddAttribute(string key, object value)
        {
            object unifiedValue;
            if (!m_AttributeValueList.TryGetValue(key, out unifiedValue))
            {
                m_AttributeValueList.Add(key, value);
                return true;
            }
            return false;
        }

        public bool AddUnityAnalytic(string key, object value)
        {
            return AddAttribute(key, value);
        }

        public void Send()
        {
            SA.Analytics.Unified.Manager.Instance.CustomEvent(Key, m_AttributeValueList);
        }

        /// <summary>
        /// Reports a purchase on its own, using neither Key nor the attributes.
        /// </summary>
        public void SendTransaction(string productId, decimal price, string currency)
        {
            SA.Analytics.Unified.Manager.Instance.Transaction(productId, price, currency);
        }

        private Dictionary<string, object> m_AttributeValueList = new Dictionary<string, object>();        
    }
}
