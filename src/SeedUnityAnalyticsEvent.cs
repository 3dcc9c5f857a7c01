/*
 * Collects attributes for one named event and reports them through UnityEngine.Analytics as a
 * custom event, with a separate call for purchase transactions.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    //
    // a simple implementation of Unity's Analytics API
    //
    public class SeedUnityAnalyticsEvent
    {
        public string Key { private get; set; }

        public SeedUnityAnalyticsEvent(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The first value per key wins; a repeated key returns false and keeps the stored value.
        /// </summary>
        public bool AddAttribute(string key, object value)
        {
            object unityValue;
            if (!m_AttributeValueList.TryGetValue(key, out unityValue))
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
            Analytics.CustomEvent(Key, m_AttributeValueList);
        }

        /// <summary>
        /// Reports a purchase on its own, using neither Key nor the attributes; the receipt and
        /// signature are passed through unchanged.
        /// </summary>
        public void SendTransaction(string productId, decimal price, string currency, string receipt, string signature)
        {
            Analytics.Transaction(productId, price, currency, receipt, signature);
        }

        private Dictionary<string, object> m_AttributeValueList = new Dictionary<string, object>();
    }
}
