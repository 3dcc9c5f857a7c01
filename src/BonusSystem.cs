/*
 * Tracks the daily bonus timer, the extra bonus rewards and the scheduled event bonuses on one
 * lazily created scene object. Process reads the server's bonus info reply and loads interval
 * settings from config on the first reply. It then splits reward groups into plain extras and
 * EventBonusInfo events, and marks the system ready once the content loader callback runs. Each
 * frame, Update picks the event whose schedule covers the current time and raises a change event.
 * GetRegularBonusState and OnApplicationPause derive stacked bonus counts and local notification
 * times from LastClaimTime and the static intervals.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using System.Collections.Generic;
	using System;

	public class BonusSystem : MonoBehaviour, IPacketProcessable, LocalNotificationHandler
	{
		/// <summary>
		/// Display data for one scheduled event bonus group, built from a server group whose ID is
		/// positive.
		/// </summary>
		public class EventBonusInfo
		{
			public string Name;
			public string Description;
			public string ImageName;
			public int ID;
			public ProductSchedule Schedule;
			public List< BonusInfo > BonusInfoList = new List< BonusInfo >();
			
			public EventBonusInfo( ExtraBonusGroupDataSchema groupSchema )
			{
				ID = groupSchema.ID;
				Name = ContentLocaleTable.GetDailyBonusAreaName( ID );
				Description = ContentLocaleTable.GetDailyBonusAreaDescription( ID );
				
				// The image comes from the config area whose id equals the group ID; with no match
				// ImageName stays null.
				ConfigContent.DailyBonusArea info = null;
				for ( int i = 0; i < ContentManager.Instance.ConfigContent.dailyBonusAreaList.Count; i++ )
				{
					if ( ContentManager.Instance.ConfigContent.dailyBonusAreaList[ i ].id == ID )
					{
						info = ContentManager.Instance.ConfigContent.dailyBonusAreaList[ i ];
						break;
					}
				}

				if ( info != null )
				{
					ImageName = ContentManager.Instance.GetImageName( info.imageID );
				}
				
				
				// Schedule stays null unless the group is scheduled and both times parse, and
				// Update never selects an event without a schedule.
				if ( groupSchema.IsScheduled )
				{
					DateTime? startTime = UIUtility.GetDateFromString( groupSchema.StartTime );
					DateTime? endTime = UIUtility.GetDateFromString( groupSchema.EndTime );
					
					if ( startTime != null && endTime != null )
					{
						Schedule = new ProductSchedule( startTime.Value, endTime.Value, true );
					}
				}
					
				// Rewards are rebuilt from the group's list, one BonusInfo per entry, in list
				// order.
				BonusInfoList.Clear( );
				for ( int i = 0; i < groupSchema.RewardList.Count; i++ )
				{
					BonusInfo bonusInfo = new BonusInfo( groupSchema.RewardList[ i ] );
					BonusInfoList.Add( bonusInfo );
				}
			}
		}
		
		/// <summary>
		/// PlayerPrefs key holding the time the player last saw the event bonus;
		/// PlayerSystem.ResetData deletes it along with every other key.
		/// </summary>
		private static readonly string m_NewBonusKey = "NewBonusKey";
		
		private static BonusSystem m_Instance;
		
		private bool m_HasSynced;

		public bool IsLogin;
		
		public bool IsReady
		{
			get
			{
				return m_HasSynced;
			}
		}
		
		public DateTime LastClaimTime
		{
			get;
			private set;
		}

		public int RegularBonusImageID
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Flat rewards from group 0 of the last bonus info reply; cleared and refilled on each
		/// reply.
		/// </summary>
		private List< BonusInfo > m_ExtraBonusList = new List< BonusInfo >( );
		public List< BonusInfo > ExtraBonusList
		{
			get
			{
				return m_ExtraBonusList;
			}
		}
		
		/// <summary>
		/// Every positive-ID group from the last reply, in reply order; Update scans it each frame.
		/// </summary>
		private List< EventBonusInfo > m_EventBonusList = new List< EventBonusInfo >( );
		public EventBonusInfo CurrentEventBonus
		{
			get;
			private set;
		}
		
		public event Action< EventBonusInfo > NotifyEventBonusChangedHandler;
	
		public event Action NotifyEventBonusSeenHandler;

		#region IPacketProcessable Members

		public int Priority
		{
			get
			{
				return PacketActionManager.Process_Priority_DEFAULT;
			}
		}
	
		#endregion
	
		#region LocalNotificationHandler Members
		
		public void HandleReceivedNotification( string data )
		{
			Debug.Log( "LocalNotification...BonusSystem::HandleReceivedNotification... " + data );
		}
	
		#endregion
			
		/// <summary>
		/// Creates the object on first access and registers it with the packet manager, so Process
		/// receives server replies from then on.
		/// </summary>
		public static BonusSystem Instance
		{
			get
			{
				if ( m_Instance == null )
				{
					GameObject bonusSystem = new GameObject( "BonusSystem" );
					
					m_Instance = bonusSystem.AddComponent< BonusSystem >( );
					
					ManagerList.Instance.AddInToList( bonusSystem );

					PacketActionManager.Instance.Register( m_Instance );
				}

				return m_Instance;
			}
		}

		/// <summary>
		/// True when the current event has a schedule and the player either never opened it or last
		/// opened it at a time outside this event's schedule, so a later event counts as unseen
		/// again.
		/// </summary>
		public bool HasNewEvent
		{
			get
			{
				if ( CurrentEventBonus != null && CurrentEventBonus.Schedule != null )
				{
					return ( m_LastShownTime == null || !CurrentEventBonus.Schedule.IsInSchedule( m_LastShownTime.Value ) );
				}

				return false;
			}
		}

		/// <summary>
		/// Restores the time saved by UpdateBonusShownTime; with no key or an empty value it stays
		/// null, which makes HasNewEvent true for any scheduled event.
		/// </summary>
		public void Initialize( )
		{
			m_LastShownTime = null;
			
			if ( PlayerPrefs.HasKey( m_NewBonusKey ) )
			{
				string timeString = PlayerPrefs.GetString( m_NewBonusKey );
				
				if ( !String.IsNullOrEmpty( timeString ) )
				{
					m_LastShownTime = UIUtility.GetDateFromString( timeString );
				}
			}
		}
		
		public void ClaimBonus( Action< ReplyBonusChestRewardSchema > succeessCallback )
		{
			ServerConnection serverConnnect = 
			ServerConnection.CreateServerConnectionUI( new RequestClaimBonus( ), null, true );
			
			if ( serverConnnect != null )
			{
				int retry_counter = 0;
				
				// Connection failures are retried only for error IDs of zero or below.
				serverConnnect.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate( 
					delegate( int errorID ) {	
						return ( errorID <= 0 );
				});
				
				// The counter is captured per call: the first two timeouts return true and retry,
				// and the third returns false.
				serverConnnect.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate( 
					delegate( ) {	
						retry_counter++;
						return ( retry_counter < 3 );
				});				
			
				
				// The callback runs only when the reply group holds the chest reward packet; other
				// replies are ignored.
				serverConnnect.ConnectionSucceededHandler = delegate( ServerRepliedPacketGroup packetGroup ) {
				
					if ( succeessCallback != null && packetGroup.Contains< ReplyBonusChestRewardPacket > ( ) )
					{
						ReplyBonusChestRewardPacket serverPacket = packetGroup.ReplyPacket< ReplyBonusChestRewardPacket > ( );
						
						if ( serverPacket != null)
						{
							succeessCallback( serverPacket.Data );
						}
					}
				};
			}
		}

		private DateTime? m_LastShownTime = null;
			
		/// <summary>
		/// Static settings loaded by Process, in seconds from config or from built-in defaults.
		/// </summary>
		private static int m_MaxStackRegularBonus;
		private static TimeSpan m_BonusRequestInterval;
		private static TimeSpan m_BonusNotificationRepeatInterval;
		
		/// <summary>
		/// On pause after sync, schedules local notifications for when bonuses become available.
		/// Example with LastClaimTime 10:00, a 4 hour interval and an 8 hour repeat: the first
		/// notice is at 14:00 if none is stacked and the second at 18:00 if fewer than two are.
		/// Repeats then follow at 02:00, 10:00 and onward.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if ( pause )
			{
				if ( m_HasSynced )
				{
					int currentBonusCount = 0;
					string remainedTime = string.Empty;
					
					GetRegularBonusState( out currentBonusCount, out remainedTime );
					
					DateTime expireTime = LastClaimTime + m_BonusRequestInterval;
					
					if ( currentBonusCount < 1 )
					{
						LocalNotificationUtility.Instance.PostLocalNotification( this, "id_notification_bonus_regular_1", expireTime, "id_notification_bonus_regular_1" );
					}
					
					expireTime = expireTime + m_BonusRequestInterval;
					
					if ( currentBonusCount < 2 )
					{
						LocalNotificationUtility.Instance.PostLocalNotification( this, "id_notification_bonus_regular_2", expireTime, "id_notification_bonus_regular_2" );
					}
					
					// Only posted repeats count toward the nine, so times already past are skipped
					// without using up a slot.
					int maxStack = 0;
					while(maxStack < 9)	
					{
						expireTime += m_BonusNotificationRepeatInterval;
						
						if (expireTime < ServerTimeSystem.CurrentServerTime)
						{
							continue;
						}
						
						LocalNotificationUtility.Instance.PostLocalNotification( this, "id_notification_bonus_regular_repeat", expireTime, "id_notification_bonus_regular_repeat" );
						
						maxStack++;
					}
					

				}
			}
		}
		
		public void Process(ServerRepliedPacketGroup group)
		{
			if ( group.Contains< ReplyBonusInfoPacket >( ) )
			{

				ConfigContent configContent;
				// Settings are read while m_HasSynced is false, which lasts until the loader
				// callback below runs, so several early replies each reload them.
				if ( !m_HasSynced )
				{
					configContent = ContentManager.Instance.GetConfigContent( );
					if ( configContent != null )
					{
						m_MaxStackRegularBonus = configContent.dailyBonusGiveLimit;
						m_BonusRequestInterval = new TimeSpan( 0, 0, configContent.dailyBonusGiveInterval );
						m_BonusNotificationRepeatInterval = new TimeSpan( 0, 0, configContent.dailyBonusGiveFullAlertTime );
					}
					else
					{

						// Fallback values: two stacked bonuses, one every 4 hours, and a repeat
						// notice every 8 hours.
						m_MaxStackRegularBonus = 2;
						m_BonusRequestInterval = new TimeSpan( 4, 0, 0 );
						m_BonusNotificationRepeatInterval = new TimeSpan( 8, 0, 0 );
					}
				}

				ReplyBonusInfoPacket replyPacket = group.ReplyPacket< ReplyBonusInfoPacket >( );
				
				if ( replyPacket != null && replyPacket.Data != null )
				{
					// An unparseable time keeps the previous LastClaimTime.
					DateTime? time = UIUtility.GetDateFromString( replyPacket.Data.LastChestRecoveredTime );
					if ( time != null )
					{
							LastClaimTime = time.Value;
					}
					
						m_ExtraBonusList.Clear( );
						m_EventBonusList.Clear( );
	
						for ( int i = 0; i < replyPacket.Data.ExtraBonusRewardGroupDataList.Count; i++ )
						{
							ExtraBonusGroupDataSchema groupSchema = replyPacket.Data.ExtraBonusRewardGroupDataList[ i ];
							
							// Group ID 0 adds flat rewards to ExtraBonusList and positive IDs
							// become events; negative IDs are dropped.
							if ( groupSchema.ID == 0 )
							{
								for ( int j = 0; j < groupSchema.RewardList.Count; j++ )
								{
									BonusInfo bonusInfo = new BonusInfo( groupSchema.RewardList[ j ] );
									
									m_ExtraBonusList.Add( bonusInfo );
								}
							}
							else
							if ( groupSchema.ID > 0 )
							{
								EventBonusInfo eventBonusInfo = new EventBonusInfo( groupSchema );
								
								m_EventBonusList.Add( eventBonusInfo );
							}
						}
						
						// IsReady turns true only when the content loader runs this callback, not
						// when the packet arrives.
						ContentLoaderScheduler.Instance.LoadGo(
							delegate( ) {
								m_HasSynced = true;
							}, true, "id_loading_progress_bonus"
						);
				}
			}
		}
		
		/// <summary>
		/// Counts bonuses stacked since LastClaimTime, one per elapsed interval up to the stack
		/// limit, and formats the wait for the next one. Example: a claim at 10:00, a 4 hour
		/// interval, a limit of 2 and now 15:00. 14:00 has passed, so count is 1. 18:00 has not, so
		/// remainedTime shows 3 hours and the loop stops. At the limit remainedTime stays empty.
		/// </summary>
		public void GetRegularBonusState( out int count, out string remainedTime )
		{
			count = 0;
			remainedTime = string.Empty;
			
			DateTime bonusExpireTime = LastClaimTime;
			
			for ( int i = 0; i < m_MaxStackRegularBonus; i++ )
			{
				bonusExpireTime = bonusExpireTime + m_BonusRequestInterval;
				
				if ( ServerTimeSystem.CurrentServerTime >= bonusExpireTime )
				{
					count++;
				}
				else
				{
					remainedTime = UIUtility.GetTimeStringFromTimeSpan( bonusExpireTime - ServerTimeSystem.CurrentServerTime );
					
					break;
				}
			}
		}

		/// <summary>
		/// Stores now as the seen time in memory and PlayerPrefs, so HasNewEvent stays false while
		/// the current event's schedule covers that time.
		/// </summary>
		public void UpdateBonusShownTime( )
		{
			m_LastShownTime = ServerTimeSystem.CurrentServerTime;
			PlayerPrefs.SetString( m_NewBonusKey, m_LastShownTime.ToString( ) );
			PlayerPrefs.Save( );
			
			if ( NotifyEventBonusSeenHandler != null )
			{
				NotifyEventBonusSeenHandler( );
			}
		}
		
		/// <summary>
		/// Each frame selects the first listed event whose schedule covers now. The handler
		/// receives the previously selected event, which may be null, not the new one.
		/// </summary>
		private void Update( )
		{
			EventBonusInfo currentEvent = CurrentEventBonus;
			CurrentEventBonus = null;
			
			for ( int i = 0; i < m_EventBonusList.Count; i++ )
			{
				EventBonusInfo info = m_EventBonusList[ i ];
				
				if ( info != null && info.Schedule != null && info.Schedule.IsInScheduleNow( ) )
				{
					CurrentEventBonus = info;
					break;
				}
			}
			
			if ( currentEvent != CurrentEventBonus && NotifyEventBonusChangedHandler != null )
			{
				NotifyEventBonusChangedHandler( currentEvent );
			}
		}
				

	}
}
