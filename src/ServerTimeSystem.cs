/*
 * Keeps an estimate of server time as a static clock: each reply handled by ServerTimeProcessor
 * passes its server timestamp to SyncServerTime, which stores it alongside the local UTC time at
 * that moment, and CurrentServerTime adds the local time elapsed since then. Initialize must run
 * first to register the processor and clear HasSynced. The first sync also fixes ReloginTime to
 * the next 20:00 on the server clock, and IsDayPassed turns true once server time passes it.
 */
using System;

namespace GalriVo.Inverse
{
	public static class ServerTimeSystem
	{
		#region Members
		private static DateTime m_LastSyncServerTime;
		private static DateTime m_LastSyncLocalTime;
		private static ServerTimeProcessor m_ServerTimeProcessor;
		private static DateTime m_ReloginTime;
		#endregion

		#region Properties
		public static bool HasSynced { get; private set; }
		public static DateTime ReloginTime { get { return m_ReloginTime; } }
		public static bool IsDayPassed
		{
			get
			{
				return HasSynced && ReloginTime < CurrentServerTime;
			}
		}
		
		public static void UpdateReloginTime()
		{
			TimeSpan resetTime = new TimeSpan (20, 0, 0);
			DateTime thisDayResetTime = CurrentServerTime.Date + resetTime;
			
			// Example: at 21:30 server time today's 20:00 mark has passed, so ReloginTime becomes
			// 20:00 tomorrow; at 19:00 it stays 20:00 today.
			if (CurrentServerTime > thisDayResetTime)
			{
				m_ReloginTime = thisDayResetTime.AddDays (1);
			}
			else
			{
				m_ReloginTime = thisDayResetTime;
			}
		}

		public class ServerTimeProcessor : IPacketProcessable
		{
			#region Properties
			public int Priority
			{
				get { return PacketActionManager.Process_Priority_HIGH; }
			}
			#endregion

			#region Method
			public void Process(ServerRepliedPacketGroup group)
			{
				if (group != null)
				{
					ServerTimeSystem.SyncServerTime(group.ReplyPacketSchema.ServerTime);
				}
			}
			#endregion
		}

		public static DateTime LastSyncServerTime
		{
			get { return m_LastSyncServerTime; }
			set {
				m_LastSyncServerTime = value;
				m_LastSyncLocalTime = DateTime.UtcNow;
			}
		}

		public static DateTime LastSyncLocalTime
		{
			get { return m_LastSyncLocalTime; }
		}
		#endregion
		
		#region Method

		public static void Initialize()
		{
			m_ServerTimeProcessor = new ServerTimeProcessor();
			PacketActionManager.Instance.Register(m_ServerTimeProcessor);

			HasSynced = false;
		}

		public static DateTime CurrentServerTime
		{
			get { return m_LastSyncServerTime + (DateTime.UtcNow - m_LastSyncLocalTime); }
		}

		public static void SyncServerTime(string time)
		{
			DateTime? parsedTime = UIUtility.GetDateFromString(time);
			// A string that fails to parse falls back to local UTC now, so HasSynced still turns
			// true.
			LastSyncServerTime = parsedTime.HasValue ? parsedTime.Value : DateTime.UtcNow;
			if (!HasSynced)
			{
				UpdateReloginTime();
			}

			HasSynced = true;
		}

		public static float GetElapsedTime(DateTime startTime)
		{
			return (float)(CurrentServerTime - startTime).TotalSeconds;
		}


		public static float GetElapsedTime(string startTime)
		{
			DateTime parsedTime;
			if (DateTime.TryParse(startTime, out parsedTime) && parsedTime != default(DateTime))
			{
				return GetElapsedTime(parsedTime);
			}

			return 0f;
		}

		public static DateTime? GetLocalDateTimeFromServerTimeString(string serverTime)
		{
			DateTime time;
			if (DateTime.TryParse(serverTime, out time))
			{
				// Shifts a server timestamp by the local-minus-server offset taken at the last
				// sync.
				return time + (m_LastSyncLocalTime - m_LastSyncServerTime);
			}

			return null;
		}
		#endregion
	}
}
