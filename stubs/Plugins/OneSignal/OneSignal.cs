// Plug-in stand-in (OneSignal push notifications): accepts the set-up calls; nothing is registered and no notification
// arrives.
public class OneSignal
{
	public enum OSInFocusDisplayOption { None }
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static OSInFocusDisplayOption inFocusDisplayType;

	public static Builder StartInit(string appId) => new Builder();

	public class Builder
	{
		public Builder HandleNotificationOpened(NotificationOpened handler) => this;
		public void EndInit() { }
	}
}

public class OSNotificationOpenedResult { }
