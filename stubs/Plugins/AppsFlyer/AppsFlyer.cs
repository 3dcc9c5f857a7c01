// Plug-in stand-in (AppsFlyer attribution): accepts the calls; nothing leaves the machine.
using System.Collections.Generic;

public class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { }
	public static void setAppID(string appId) { }
	public static void init(string key, string callbackObject) { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> values) { }
}
