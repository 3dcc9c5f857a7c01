/*
 * Holds the logged-in player's PlayerInfo and keeps it current from server replies that the packet
 * manager routes through Process. A login reply creates the record. Later packets patch stamina,
 * experience, level, session and device code values into it, so those handlers depend on a record
 * already existing. Stamina is not pushed each tick: GetStaminaAndNextRecoveryTime derives it from
 * the last server value, the recovery start time and the recovery cycle, and caches it in
 * m_CurrentStamina. The record and the device code are persisted as Json.NET strings, and name
 * checks and level experience lookups are also served here.
 */
namespace GalriVo.Inverse
{
    using System;
    using Newtonsoft.Json;
	using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Plain player record copied from server schemas and serialized whole by SerializePlayerData.
    /// </summary>
    public class PlayerInfo
    {
		public string PrivateID;
        public string PlayerID;
        public string Name;
        public string Country;
        public int SessionID;
        public int Stamina;
        public int MaxStamina;
        public int Soul;
        public int Level;
        public int LevelProgress;
        public uint Experience;
        public uint EarnExp;
        public uint ExtraExp;
        public int FriendPoint;
        public string StaminaRecoverTime;
        public string ChangeDeviceCode;
        public uint CodeRemainTime;
        public string AccountID;
        public string AccountPrivateID;

        #region CTOR
        public PlayerInfo() { }
        /// <summary>
        /// Field by field copy of another record.
        /// </summary>
        internal PlayerInfo(PlayerInfo rhs)
        {
            this.PrivateID = rhs.PrivateID;
            this.PlayerID = rhs.PlayerID;
            this.Name = rhs.Name;
            this.Country = rhs.Country;
            this.SessionID = rhs.SessionID;
            this.Stamina = rhs.Stamina;
            this.MaxStamina = rhs.MaxStamina;
            this.Soul = rhs.Soul;
            this.Level = rhs.Level;
            this.LevelProgress = rhs.LevelProgress;
            this.Experience = rhs.Experience;
            this.FriendPoint = rhs.FriendPoint;
            this.StaminaRecoverTime = rhs.StaminaRecoverTime;
            this.ChangeDeviceCode = rhs.ChangeDeviceCode;
            this.CodeRemainTime = rhs.CodeRemainTime;
            this.AccountID = rhs.AccountID;
            this.AccountPrivateID = rhs.AccountPrivateID;
        }

        /// <summary>
        /// Copies the schema's fields; SessionID, Soul, FriendPoint, EarnExp, ExtraExp and the
        /// device code fields keep their defaults until set later, as Process does for SessionID
        /// after login.
        /// </summary>
        public PlayerInfo(PlayerInfoSchema schema)
        {
            this.PrivateID = schema.PrivateID;
            this.PlayerID = schema.PlayerID;
            this.Name = schema.Name;
            this.Country = schema.CountryName;
            this.Stamina = schema.Stamina;
            this.MaxStamina = schema.MaxStamina;
            this.Level = schema.Level;
            this.Experience = schema.Experience;
            this.LevelProgress = schema.LevelProgress;
            this.StaminaRecoverTime = schema.StaminaRecoverTime;
            this.AccountID = schema.AccountID;
            this.AccountPrivateID = schema.AccPrivateID;
        }
        #endregion
    }

    public class PlayerSystem : MonoBehaviour, IPacketProcessable
    {
        /// <summary>
        /// PlayerPrefs key storing the hero indicator flag as 1 or 0.
        /// </summary>
        protected static readonly string m_IndicatorString = "ShowIndicator";
        
        protected bool m_IsShowHeroIndicator = true;
        public bool IsShowHeroIndicator
        {
            get { return m_IsShowHeroIndicator; }
            // Each assignment writes through to PlayerPrefs and saves immediately.
            set
            {
                m_IsShowHeroIndicator = value;
                
                PlayerPrefs.SetInt( m_IndicatorString, ( m_IsShowHeroIndicator ? 1 : 0 ) );
                PlayerPrefs.Save( );
            }
        }

        /// <summary>
        /// Read from the loaded config on each access.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return ContentManager.Instance.ConfigContent.playerLvMax;
            }
        }
            

        /// <summary>
        /// Evaluates the config formula for a level's experience with $lv bound to the given level;
        /// the formula is fetched and parsed anew on every call.
        /// </summary>
        public float GetLvExp(int level )
        {
            string formula = ContentManager.Instance.GetConfigFormula( "playerlvToExp" );
            
            ContentFormulaParser formulaParser = new ContentFormulaParser( formula);
            Dictionary<string, float> mapExps = new Dictionary<string,float>();
            mapExps[ "$lv" ] = ( float ) level;
            
            return formulaParser.GetValue( mapExps );
        }

        private PlayerInfo m_PlayerInfo;
        public PlayerInfo PlayerInfo
        {
            get { return m_PlayerInfo; }
            private set { }
        }

        #region IPacketProcessable Members

        public int Priority
        {
            get{ return PacketActionManager.Process_Priority_DEFAULT; }
        }

        #endregion

        private static PlayerSystem m_Instance;
        /// <summary>
        /// Lazily creates the component, registers it for packets and restores the indicator flag
        /// before returning it.
        /// </summary>
        public static PlayerSystem Instance
        {
            get
            {
                if ( m_Instance == null )
                {
                    GameObject playerSystem = new GameObject("PlayerSystem");
                    m_Instance = playerSystem.AddComponent< PlayerSystem >( );
                    ManagerList.Instance.AddInToList( playerSystem );

                    PacketActionManager.Instance.Register( m_Instance );    
                    
                    m_Instance.LoadFromPlayerPreference();            
                }

                return m_Instance;
            }
        }
        
        /// <summary>
        /// Only a stored 1 means true; a missing key keeps the default of true.
        /// </summary>
        protected void LoadFromPlayerPreference()
        {
            if ( PlayerPrefs.HasKey( m_IndicatorString ) )
            {
                m_IsShowHeroIndicator = ( PlayerPrefs.GetInt( m_IndicatorString ) == 1 ) ? true : false;
            }
        }
			
        /// <summary>
        /// Seconds needed to recover one stamina point, set from the server's recovery cycle reply;
        /// while it is zero, local recovery is not computed.
        /// </summary>
        public float StaminaRecoveryTime
        {
            get;
            private set;
        }
			
        /// <summary>
        /// Prefers the locally recovered value; if that can't be derived but time is synced and a
        /// record exists, returns the last server value, otherwise 0.
        /// </summary>
        public int Stamina
        {
            get
            {
                int stamina = 0;
                float nextRecovery = 0;
                
                if ( GetStaminaAndNextRecoveryTime( out stamina, out nextRecovery ) )
                {
                    return stamina;
                }

                if ( ServerTimeSystem.HasSynced && m_PlayerInfo != null )
                {
                    return m_PlayerInfo.Stamina;
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns 0 before any record exists.
        /// </summary>
        public int MaxStamina
        {
            get
            {
                if ( m_PlayerInfo != null )
                {
                    return m_PlayerInfo.MaxStamina;
                }

                return 0;
            }
        }

        /// <summary>
        /// Cached stamina, reset to the server value whenever a packet supplies one and then
        /// advanced by GetStaminaAndNextRecoveryTime.
        /// </summary>
        private int m_CurrentStamina;
        
        public event Action PlayerInfoChangedHandler;

        /// <summary>
        /// Each packet kind in the group is handled independently in this fixed order, so a login
        /// in the same group creates m_PlayerInfo before the later handlers dereference it.
        /// </summary>
        public void Process( ServerRepliedPacketGroup group )
        {
            if ( group.Contains< LoginPacket >( ) )
            {
                LoginPacket loginPacket = group.ReplyPacket< LoginPacket >( );
        
                if ( loginPacket != null && loginPacket.Data != null )
                {
                    loginPacket.RedirectServerIP( );
                    PlayerInfoSchema playerInfoSchema = loginPacket.Data.PlayerInfo;
                    
                    m_PlayerInfo = new PlayerInfo( playerInfoSchema ); 
                    
                    m_PlayerInfo.SessionID = loginPacket.Data.SessionID;
                    
                    m_CurrentStamina = m_PlayerInfo.Stamina;
                    
                    // Saves game data once the new record and its session ID are in place.
                    GameDataParser.Instance.SaveToPlayerPrefs( );

					Debug.Log("TIME_TIME_TIME_TIME_TIME---- LoginPacket Stamina: " + m_CurrentStamina + " StaminaRecoverTime : " + m_PlayerInfo.StaminaRecoverTime);
                }
            }
            
            if ( group.Contains< NotifyStaminaUpdatePacket >( ) )
            {
                NotifyStaminaUpdatePacket staminaPacket = group.ReplyPacket< NotifyStaminaUpdatePacket >( );
        
                if ( staminaPacket != null && staminaPacket.Data != null )
                {
                    // The server's stamina and recovery start time become the new base from which
                    // local recovery is counted.
                    m_PlayerInfo.Stamina = staminaPacket.Data.Stamina;
                    m_PlayerInfo.StaminaRecoverTime = staminaPacket.Data.StaminaRecoverStartTime;
                    
                    m_CurrentStamina = m_PlayerInfo.Stamina;

                    Debug.Log("TIME_TIME_TIME_TIME_TIME---- NotifyStaminaUpdatePacket Stamina: " + m_CurrentStamina + " StaminaRecoverTime: " + m_PlayerInfo.StaminaRecoverTime);

                    if (PlayerInfoChangedHandler != null)
                    {
                        PlayerInfoChangedHandler( );
                    }

                    // Analytics gets an out of stamina event when the server value is zero or
                    // below.
                    if (m_PlayerInfo.Stamina <= 0)
                    {
                        AnalyticsManager.SendPlayEvent(AnalyticsManager.PlayEventOutOfStamina);
                    }
                }
            }
            
            if ( group.Contains< RewardPacket >( ) )
            {
                RewardPacket rewardPacket = group.ReplyPacket< RewardPacket >( );
        
                if ( rewardPacket != null && rewardPacket.Data != null )
                {
                    ReplyLevelRewardSchema resultData = rewardPacket.Data;
        
                    // Base and extra experience both add to the total, while EarnExp and ExtraExp
                    // hold only this reward's amounts.
                    m_PlayerInfo.Experience += resultData.PlayerExperience;
                    m_PlayerInfo.EarnExp = resultData.PlayerExperience;
                    
                    m_PlayerInfo.Experience += resultData.ExtraPlayerExperience;
                    m_PlayerInfo.ExtraExp = resultData.ExtraPlayerExperience;
                }
            }

            if ( group.Contains< ReplyPlayerLevelUpSchemaPacket >( ) )
            {
                ReplyPlayerLevelUpSchemaPacket levelPacket = group.ReplyPacket< ReplyPlayerLevelUpSchemaPacket >( );
                
                if ( levelPacket != null && levelPacket.Data != null )
                {
                    ReplyPlayerLevelUpSchema replyData = levelPacket.Data;
                    
                    // A level up replaces level, experience and stamina outright and also sets the
                    // bag's base size from the same reply.
                    m_PlayerInfo.Level = replyData.Level;
                    m_PlayerInfo.Experience = replyData.Experience;
                    m_PlayerInfo.MaxStamina = replyData.MaxStamina;
                    m_PlayerInfo.Stamina = replyData.Stamina;
                    
                    m_CurrentStamina = m_PlayerInfo.Stamina;

                    BagSystem.Instance.BagInfoObject.BaseBagSize = replyData.BasedBagSize;
                }
            }
            
            // A renewed session ID replaces the stored one and game data is saved again.
            if ( group.Contains< ReplyRenewSessionIDPacket >( ) )
			{
                ReplyRenewSessionIDPacket packet = group.ReplyPacket< ReplyRenewSessionIDPacket >( );
                
				if ( packet != null && packet.Data != null )
				{
                    m_PlayerInfo.SessionID = packet.Data.SessionID;
                    
                    GameDataParser.Instance.SaveToPlayerPrefs( );
				}
			}
            
            if ( group.Contains< ReplyLevelProgressUpdateSchemaPacket >( ) )
            {
                ReplyLevelProgressUpdateSchemaPacket progressPacket = group.ReplyPacket< ReplyLevelProgressUpdateSchemaPacket >( ); 
            
                if ( progressPacket != null && progressPacket.Data != null )
                {
                    // Level progress is overwritten with the server value.
                    m_PlayerInfo.LevelProgress = progressPacket.Data.Progress;
                }    
            }
            
            if ( group.Contains< ReplyStaminaRecoverCyclePacket >( ) )
            {
                ReplyStaminaRecoverCyclePacket recoverCyclePacket = group.ReplyPacket< ReplyStaminaRecoverCyclePacket >( ); 
            
                if ( recoverCyclePacket != null && recoverCyclePacket.Data != null )
                {
                    // The cycle set here drives all local stamina recovery and
                    // GetFullRecoveryTime.
                    StaminaRecoveryTime = recoverCyclePacket.Data.StaminaRecoverCycle;
                }    
            }
            
            if ( group.Contains< ReplyChangeDeviceCodePacket >( ) )
            {
                ReplyChangeDeviceCodePacket packet = group.ReplyPacket< ReplyChangeDeviceCodePacket >( ); 
            
                if ( packet != null && packet.Data != null )
                {
                    m_PlayerInfo.ChangeDeviceCode = packet.Data.InheritCode;
                    m_PlayerInfo.CodeRemainTime = packet.Data.RemainTime;
                    // Stamped with the local clock when the code and its remaining time arrive.
                    ReceiveCodeRemainTimeStamp = DateTime.Now;
                }    
            }
            
            if ( group.Contains< ReplyDevicePrivateCodePacket >( ) )
            {
                ReplyDevicePrivateCodePacket packet = group.ReplyPacket< ReplyDevicePrivateCodePacket >( );
                
				if ( packet != null && packet.Data != null )
				{
					// Runs only for a non-empty private code, and creates a blank record if none
					// exists yet.
					if ( !string.IsNullOrEmpty( packet.Data.PrivateCode ) )
					{
	                    if ( m_PlayerInfo == null )
	                    {
	                        m_PlayerInfo = new PlayerInfo();
	                    }
	                    
						if ( m_PlayerInfo != null )
						{
							m_PlayerInfo.PrivateID = packet.Data.PrivateID;
							
							// A pending player ID from a device change is applied once and then
							// cleared.
							if ( !string.IsNullOrEmpty( ChangeDevicePlayerID ) )
							{
								m_PlayerInfo.PlayerID = ChangeDevicePlayerID;
								
								ChangeDevicePlayerID = string.Empty;
							}
							
							DevicePrivateCode = packet.Data.PrivateCode;
							m_PlayerInfo.AccountID = packet.Data.AccountID;
							m_PlayerInfo.AccountPrivateID = packet.Data.AccPrivateID;
						}
					}
				}

            }
            
        }
        
        /// <summary>
        /// Resets the cache to the server value before recomputing; without the reset, a cache
        /// already at maximum would be returned unchanged by GetStaminaAndNextRecoveryTime.
        /// </summary>
        public void UpdateCurrentStamina()
        {
            m_CurrentStamina = m_PlayerInfo.Stamina;
            int stamina = 0;
            float recoverTime = 0;
            GetStaminaAndNextRecoveryTime( out stamina, out recoverTime );
        }

        /// <summary>
        /// Returns true with stamina and the seconds until the next point when they can be derived.
        /// Example: server stamina 5, max 10, cycle 300 s and 1000 s since recovery start. 1000 /
        /// 300 floors to 3, giving stamina 8, with the next point in 300 − 100 = 200 s. After 2000
        /// s the sum would be 11, clamped to 10 with 0 s left. Returns false with zeros when time
        /// isn't synced, there is no record, no time has elapsed or the cycle is unset.
        /// </summary>
        public bool GetStaminaAndNextRecoveryTime( out int stamina, out float nextRecoverTime )
        {
            if ( ServerTimeSystem.HasSynced && m_PlayerInfo != null )
            {
                // Compares the cached value, so once it reaches maximum the else branch keeps
                // returning it until something resets the cache.
                if ( m_CurrentStamina < m_PlayerInfo.MaxStamina )
                {
                    float elapsedTime = ServerTimeSystem.GetElapsedTime( m_PlayerInfo.StaminaRecoverTime );
                    if ( elapsedTime > 0 && StaminaRecoveryTime > 0.001f )
                    {
                        double secondElapsed = elapsedTime / StaminaRecoveryTime;
                        
                        nextRecoverTime = StaminaRecoveryTime - ( float ) ( elapsedTime % StaminaRecoveryTime );
                        
                        m_CurrentStamina = m_PlayerInfo.Stamina + (int)Math.Floor(secondElapsed);

                        if ( m_CurrentStamina >= m_PlayerInfo.MaxStamina )
                        {
                            m_CurrentStamina = m_PlayerInfo.MaxStamina;
                            nextRecoverTime = 0;
                        }

                        stamina = m_CurrentStamina;
                        
                        return true;
                    }
                }
                else
                {
                    stamina = m_CurrentStamina;
                    nextRecoverTime = 0;
                    
                    return true;
                }
            }

            stamina = 0;
            nextRecoverTime = 0;
        
            return false;
        }
        
        /// <summary>
        /// Clears the record and every PlayerPrefs key, including the indicator flag and the bonus
        /// seen time. It then reinitializes tutorial, audio, store, bonus and collection state, and
        /// BonusSystem reads the now missing key as never seen.
        /// </summary>
        public void ResetData()
        {
            m_PlayerInfo = null;
            
            PlayerPrefs.DeleteAll();
            
            TutorialLauncher.ResetTutorialStep();
            AudioManager.Instance.ResetAudioSetting();
            StoreSystem.Instance.Initialize();
            BonusSystem.Instance.Initialize();
            
            CollectionSystem.Instance.Initialize();
        }
        
        /// <summary>
        /// True once a login, a device code reply, a successful deserialization or UpdatePlayerInfo
        /// has supplied a record.
        /// </summary>
        public bool IsValid()
        {
            return !( null == m_PlayerInfo );
        }
        
        /// <summary>
        /// Replaces the record and resets cached stamina from it; newInfo must not be null.
        /// </summary>
        public void UpdatePlayerInfo( PlayerInfo newInfo )
        {
            m_PlayerInfo = newInfo;
            
            m_CurrentStamina = m_PlayerInfo.Stamina;
            
            GameDataParser.Instance.SaveToPlayerPrefs( );
        }

        #region Refactor
        /// <summary>
        /// Returns the record as JSON; if Json.NET throws, it logs and returns false with an empty
        /// string.
        /// </summary>
        public bool SerializePlayerData( out string data )
        {
            try{
                data = JsonConvert.SerializeObject(m_PlayerInfo);
                return ! string.IsNullOrEmpty(data);
            }
            catch( Exception ex )
            {
                Debug.Log(string.Format("PlayerSystem:Serialize Error: {0}", ex.ToString() ) );
            }
            
            data = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns false on an exception or a null result; when deserialization throws, the current
        /// record is left in place.
        /// </summary>
        public bool DeserializePlayerData( string data )
        {
            try
            {
                m_PlayerInfo = JsonConvert.DeserializeObject<PlayerInfo>(data);
                return (null != m_PlayerInfo );
            }
            catch( Exception ex )
            {
                Debug.Log(string.Format("PlayerSystem:Deserialize Error: {0}", ex.ToString() ) );
            }

            return false;

        }

        /// <summary>
        /// The code is written as a JSON string literal, which DeserializeDeviceData reads back.
        /// </summary>
        public bool SerializeDeviceData( out string data )
        {
            try{
                data = JsonConvert.SerializeObject( DevicePrivateCode );
                return ! string.IsNullOrEmpty( data );
            }
            catch( Exception ex )
            {
                Debug.Log( string.Format( "PlayerSystem:Serialize Device Data Error: {0}", ex.ToString( ) ) );
            }
            
            data = string.Empty;
            return false;
        }

        /// <summary>
        /// True only if a non-empty code was read; if reading throws, the previous code stays.
        /// </summary>
        public bool DeserializeDeviceData( string data )
        {
            try
            {
                DevicePrivateCode = JsonConvert.DeserializeObject< string >( data );
                return !string.IsNullOrEmpty( DevicePrivateCode );
            }
            catch( Exception ex )
            {
                Debug.Log( string.Format( "PlayerSystem:Deserialize Device Data Error: {0}", ex.ToString( ) ) );
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Set from the device private code reply or restored by DeserializeDeviceData.
        /// </summary>
        public string DevicePrivateCode;
        /// <summary>
        /// Player ID to apply at the next device private code reply; cleared once used.
        /// </summary>
        public string ChangeDevicePlayerID;
        public DateTime ReceiveCodeRemainTimeStamp;
        public int RewardGold;
        public int HelpFriendCount;
        public int HelpAdvanturerCount;

        /// <summary>
        /// Rejects null or empty names, names made only of spaces or only of underscores, and the
        /// current name. Example: "   " counts three spaces for a length of three and fails, while
        /// "a_b" counts one underscore for a length of three and passes.
        /// </summary>
        public bool VerifyPlayerName( string name )
        {
            if ( !string.IsNullOrEmpty( name) )
            {
                if ( name.Length == CountCharacters(name, ' ') ||
                    name.Length == CountCharacters(name, '_') ||
                    (Instance.PlayerInfo != null && name.Equals(Instance.PlayerInfo.Name)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Counts occurrences recursively with one call and one substring per character, so
        /// recursion depth equals the text length.
        /// </summary>
        protected int CountCharacters( string text, char character )
        {
            if ( string.IsNullOrEmpty( text ) )
            {
                return 0;
            }
            
            if ( text[ 0 ] == character )
            {
                return 1 + CountCharacters( text.Substring( 1 ), character );
            }
            
            return CountCharacters( text.Substring( 1 ), character );
        }

        /// <summary>
        /// Estimates when stamina will be full by adding the missing points times the cycle to the
        /// recovery start time, converted to local time. Example: max 10, stamina 7 and a 300 s
        /// cycle give 900 s after the start. Returns null with no record, no start time, full
        /// stamina or an unparseable time.
        /// </summary>
        public DateTime? GetFullRecoveryTime( )
        {
            if ( m_PlayerInfo != null && !string.IsNullOrEmpty( m_PlayerInfo.StaminaRecoverTime) )
            {
                int stamina = m_PlayerInfo.MaxStamina - m_PlayerInfo.Stamina;
                
                if ( stamina > 0 )
                {
                    DateTime? time = ServerTimeSystem.GetLocalDateTimeFromServerTimeString( m_PlayerInfo.StaminaRecoverTime );
                    
                    if ( time != null )
                    {
                        return time.Value.AddSeconds( stamina * StaminaRecoveryTime );
                    }
                }
            }
            
            return null;
        }
    }
}
