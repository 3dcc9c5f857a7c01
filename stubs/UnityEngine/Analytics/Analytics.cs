// Engine stand-in: UnityEngine.Analytics. Accepts the calls and sends nothing.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) { }
	}
}
