// Plug-in stand-in (SA unified analytics): accepts the calls; nothing leaves the machine.
using System.Collections.Generic;

namespace SA.Analytics.Unified
{
	public class Manager
	{
		public static Manager Instance { get; } = new Manager();

		public void Init() { }
		public void CustomEvent(string eventName, Dictionary<string, object> attributes) { }
		public void Transaction(string productId, decimal price, string currency) { }
	}
}
