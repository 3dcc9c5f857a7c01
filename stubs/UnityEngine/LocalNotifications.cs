// Engine stand-in: the device's local notification service - keeps the scheduled notifications; those whose fire date has passed are the received ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class LocalNotification
	{
		public string message;
		public DateTime fireDate;
		public Dictionary<string, string> userInfo;
	}

	public static class LocalNotificationService
	{
		/// <summary>The clock the fire dates are read on: UTC now, which the game's server time follows; a host may set the game's own.</summary>
		public static Func<DateTime> clock = () => DateTime.UtcNow;
		static readonly List<LocalNotification> notifications = new List<LocalNotification>();

		public static List<LocalNotification> scheduled => notifications.Where(n => n.fireDate > clock()).ToList();
		public static List<LocalNotification> received => notifications.Where(n => n.fireDate <= clock()).ToList();
		public static void Schedule(LocalNotification notification) => notifications.Add(notification);
		public static void Cancel(LocalNotification notification) => notifications.Remove(notification);
		public static void CancelAll() => notifications.Clear();
		public static void ClearReceived() => notifications.RemoveAll(n => n.fireDate <= clock());
	}
}
