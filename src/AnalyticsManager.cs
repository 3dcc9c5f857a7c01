/*
 * Collects gameplay and menu usage counters and forwards named events, with attributes, to up to
 * four analytics sinks: SeedMetricsEvent, SeedUnityAnalyticsEvent, SeedUnifiedAnalyticsEvent and
 * SeedAppsFlyerAnalyticsEvent. A lazily created singleton component holds two kinds of data.
 * Per-level gameplay data is snapshotted by ResetData and incremented by the On* hooks.
 * Per-session menu counters are flushed by OnApplicationPause when the app pauses and cleared when
 * it resumes. Each Send* method that builds events first returns when IsEnabled is false;
 * otherwise it builds one event per sink, stamps it with player ID and country through
 * AddEssentialInfo and sends it through RecordEvent. SendLevelExitEvent turns the gameplay data
 * into a summary plus per-hero events, so ResetData has to run at level start for the hooks to
 * record anything.
 */
using System.Collections.Generic;
using UnityEngine;
using StringUtil = System.String;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The tracked instance is the one built by Instance, and the gameplay data, menu counters and
    /// resume time live on it. The Send* methods and player info properties are static and run
    /// without it, but the pause handler only runs on a live component.
    /// </summary>
    public class AnalyticsManager : MonoBehaviour
    {
        /// <summary>
        /// Order matters: each value's integer is the index of its slot in AnalyticsMainMenuData,
        /// whose array is sized from the count of names, so adding a value adds a slot. EnterLevel
        /// is flushed as an EndSession count, and every other value as an Enter event named by the
        /// value.
        /// </summary>
        public enum AnalyticsCounterType
        {
            Inventory,
            Party,
            World,
            Store,
            Setting,
            MailBox,
            ChangeDevice,
            Policy,
            Credits,
            EnterLevel
        }
        
        /// <summary>
        /// Selects the counter OnPlayerControl increments: SingleHero adds to RotateHeroCount and
        /// Wheel to RotateWheelCount.
        /// </summary>
        public enum PlayerControlType
        {
            SingleHero,
            Wheel
        }

        /// <summary>
        /// Per-hero record for one level. Its stats are copied once when
        /// AnalyticsGamePlayData.Reset runs. Death, skill and combo counts are then added by the
        /// OnHero* hooks until SendLevelExitEvent reports them.
        /// </summary>
        [System.Serializable]
        protected class AnalyticsHeroData
        {
            public int Rank = 0;
            public int Level = 0;

            public int HP = 0;
            public int Attack = 0;
            public int AbilityPoint = 0;
            public int Defense = 0;

            public int DeadCount = 0;

            public int SkillUsedCountInPlayerPhase = 0;
            public int SkillUsedCountInEnemyPhase = 0;

            /// <summary>
            /// Running sum of ComboManager's current combo taken at every skill use, in whatever
            /// phase the use happened.
            /// </summary>
            public int SkillUsedTotalCombo = 0;
            /// <summary>
            /// Stays 0 until CalculateData runs with at least one player-phase skill use.
            /// </summary>
            public float AverageCombo = 0;

            public AnalyticsHeroData()
            { }

            public void CalculateData()
            {
                // Divides the combo sum by player-phase uses only, so a sum of 12 over 4
                // player-phase uses gives 3.0. With no player-phase uses the division is skipped,
                // which avoids dividing by zero, and AverageCombo keeps its current value.
                if (this.SkillUsedCountInPlayerPhase > 0)
                {
                    this.AverageCombo = (float)this.SkillUsedTotalCombo / (float)this.SkillUsedCountInPlayerPhase;
                }
            }
        }

        /// <summary>
        /// Per-level gameplay counters owned by the manager. Reset refills them from the current
        /// level and hero team, and CalculateData derives the averages just before reporting.
        /// </summary>
        protected class AnalyticsGamePlayData
        {
            public bool IsClearedBefore = false;
            /// <summary>
            /// The default of 1 lasts only until Reset, which copies PlayerRank; PlayerRank is 0
            /// when no player info is loaded.
            /// </summary>
            public int PlayerLevel = 1;

            public int RotateHeroCount = 0;

            public int RotateWheelCount = 0;

            /// <summary>
            /// Four buckets indexed by mutual attack count, which OnMutualAttack clamps into 0..3.
            /// SendLevelExitEvent reports one attribute per bucket.
            /// </summary>
            public int[] MutualAttackCount = new int[4];

            /// <summary>
            /// Keyed by hero Name. Only heroes present when Reset runs get entries, so hooks called
            /// later with other names change nothing.
            /// </summary>
            public Dictionary<string, AnalyticsHeroData> HeroDataMap = new Dictionary<string, AnalyticsHeroData>();

            public AnalyticsGamePlayData()
            { }

            public void Reset()
            {
                // Reads level and player state at call time, so ResetData belongs after the level
                // is chosen and the player info is loaded.
                this.IsClearedBefore = LevelSystem.Instance.IsCurrentLevelClearedBefore();
                this.PlayerLevel = AnalyticsManager.PlayerRank;

                this.RotateHeroCount = this.RotateWheelCount = 0;
                // Zeroes the buckets in place instead of reallocating, which keeps the array
                // length that the clamp in OnMutualAttack relies on.
                for (int i = 0; i < this.MutualAttackCount.Length; ++i)
                {
                    this.MutualAttackCount[i] = 0;
                }

                // Clearing drops the previous level's heroes. New AnalyticsHeroData objects are
                // built below, so death, skill and combo figures start from zero.
                this.HeroDataMap.Clear();
                // With no current team, or a null hero list, the map stays empty and every
                // per-hero hook does nothing for this level.
                if (HeroTeamComponent.Current != null)
                {
                    List<HeroComponent> heroList = HeroTeamComponent.Current.GetAllHeroes();
                    if (heroList != null)
                    {
                        for (int i = 0; i < heroList.Count; ++i)
                        {
                            // Null heroes are skipped, and the first hero with a given Name wins.
                            // The ContainsKey check keeps Add from throwing when a later hero
                            // repeats that name.
                            if (heroList[i] != null && !this.HeroDataMap.ContainsKey(heroList[i].Name))
                            {
                                AnalyticsHeroData heroData = new AnalyticsHeroData();
                                // Rank, level and stats are a snapshot taken at this moment;
                                // changes made during the level do not reach this record.
                                heroData.Rank = heroList[i].MemberInfo.Rank;
                                heroData.Level = heroList[i].MemberInfo.Level;
                                heroData.HP = heroList[i].MaxHP;
                                heroData.Attack = (int)heroList[i].CurrentAttack;
                                heroData.AbilityPoint = (int)heroList[i].CurrentAbilityPoint;
                                heroData.Defense = (int)heroList[i].CurrentDefense;
                                this.HeroDataMap.Add(heroList[i].Name, heroData);
                            }
                        }
                    }
                }
            }

            public void CalculateData()
            {
                // Computes every hero's AverageCombo. It must run before those values are read,
                // which SendLevelExitEvent does when it builds the Part2 events.
                if (this.HeroDataMap != null)
                {
                    foreach (var heroData in this.HeroDataMap.Values)
                    {
                        heroData.CalculateData();
                    }
                }
            }
        }

        /// <summary>
        /// Per-session counts of menu visits, one slot per AnalyticsCounterType. The slots are
        /// cleared when the app resumes and flushed when it pauses.
        /// </summary>
        protected class AnalyticsMainMenuData
        {
            /// <summary>
            /// Sized from the enum's name count, which gives ten slots for the values shown, and
            /// each slot matches an enum value's integer.
            /// </summary>
            private int[] m_CounterArray = new int[System.Enum.GetNames(typeof(AnalyticsCounterType)).Length];            

            public AnalyticsMainMenuData()
            { }

            public void Reset()
            {
                for (int i = 0; i < this.m_CounterArray.Length; ++i)
                {
                    this.m_CounterArray[i] = 0;
                }
            }

            public void UpdateCounterByIndex(int index)
            {
                // Out-of-range indexes are ignored without error, such as a negative number or a
                // value past the last enum member passed to the int overload of
                // OnAnalyticsCounterUpdate.
                if (index >= 0 && index < this.m_CounterArray.Length)
                {
                    this.m_CounterArray[index]++;
                }
            }

            public void SendCounterEvent()
            {
                // The EnterLevel slot is reported with its count as an EndSession event. Every
                // other non-zero slot yields a single Enter event carrying the type name, so a
                // count of 5 for Store still sends one Enter named Store. Zero slots send nothing,
                // and slots are visited in enum order.
                int priorityIndex = (int)AnalyticsCounterType.EnterLevel;
                // Counts are not cleared here; the Reset on resume clears them. A second pause
                // without a resume in between would therefore send the same counts again.
                for (int i = 0; i < this.m_CounterArray.Length; ++i)
                {
                    if (this.m_CounterArray[i] > 0)
                    {
                        if (i == priorityIndex)
                        {
                            AnalyticsManager.SendEndSessionEvent(this.m_CounterArray[i]);
                        }
                        else
                        {
                            AnalyticsManager.SendEnterEvent(((AnalyticsCounterType)i).ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set by Start and tested in OnApplicationFocus; it is static, so it is shared by all
        /// instances.
        /// </summary>
        private static bool m_IsStarted = false;
        /// <summary>
        /// Global switch checked at the top of every Send* method that builds events; when false
        /// they return before creating anything. Gameplay and menu counters keep accumulating
        /// either way.
        /// </summary>
        public static bool IsEnabled = true;

        /// <summary>
        /// Assigned only by the Instance getter, so an AnalyticsManager attached to a GameObject
        /// any other way is not the one Instance returns.
        /// </summary>
        private static AnalyticsManager m_Instance = null;

        public AnalyticsManager()
        {
        }

        /// <summary>
        /// Null until the first ResetData. While it is null, the gameplay hooks do nothing and
        /// SendLevelExitEvent skips the play-data and hero events.
        /// </summary>
        protected AnalyticsGamePlayData m_GamePlayData = null;
        /// <summary>
        /// Created together with the component, so the menu counter methods and the pause handler
        /// have data from the start.
        /// </summary>
        protected AnalyticsMainMenuData m_MainMenuData = new AnalyticsMainMenuData();

        /// <summary>
        /// Name strings for callers to pass to the Send* methods. This class sends
        /// OnboardingOnFirstLaunch itself from HandleOnboarding and uses OnboardingFinishedTutorial
        /// as a prefix in OnFinishedTutorial.
        /// </summary>
        public static readonly string ActionEquipEventName      = "equip";
        public static readonly string ActionSellEventName       = "sell";
        public static readonly string ActionDeviceChangeEventName = "deviceChange";
        public static readonly string ActionStorySkipEventName = "storySkip";
        public static readonly string ActionTeamModifiedEventName = "teamModified";
        public static readonly string ActionPausedEventName = "puased";
        public static readonly string PlayEventOutOfStamina = "outOfStamina";
        public static readonly string OnboardingOnFirstLaunch = "onFirstLaunch";
        public static readonly string OnboardingGotName = "gotName";
        public static readonly string OnboardingFinishedTutorial = "finished_";
        public static readonly string OnboardingPlayedFirstGame = "playedFirstGame";
        public static readonly string OnboardingSeenLogo = "seenLogo";
        public static readonly string OnboardingPatchFinished = "patchFinished";
        public static readonly string OnboardingStartButtonTapped = "startButtonTapped";
        public static readonly string OnboardingSeenStory = "seenStory";

        /// <summary>
        /// Public reason strings. SendPurchaseFailedEvent records whatever reason it is given under
        /// the "reason" attribute.
        /// </summary>
        public static readonly string PurchasFailedCancelled = "cancelled";
        public static readonly string PurchasFailedError = "error";
        public static readonly string PurchasFailedNotEnoughResource = "notEnoughResource";

        /// <summary>
        /// PlayerPrefs key whose presence alone marks the first-launch event as handled; the stored
        /// value 0 is never read.
        /// </summary>
        private static readonly string m_AnalyticsFirstLaunch = "AnalyticsFirstLaunch";
        /// <summary>
        /// Time.time in seconds at the last resume. It stays 0 until the first resume, so the first
        /// pause measures from game start.
        /// </summary>
        private float m_ResumeTime = 0;

        public static string PlayerRankKey
        {
            get { return "PlayerRank"; }
        }

        /// <summary>
        /// Returns the player's level, or 0 when PlayerSystem has no player info yet;
        /// AnalyticsGamePlayData.Reset copies this value.
        /// </summary>
        public static int PlayerRank
        {
            get
            {
                if (PlayerSystem.Instance.PlayerInfo != null)
                {
                    return PlayerSystem.Instance.PlayerInfo.Level;
                }
                return 0;
            }
        }

        /// <summary>
        /// Key under which AddEssentialInfo attaches PlayerID to every event; CountryKey plays the
        /// same role for Country.
        /// </summary>
        public static string PlayerIDKey
        {
            get { return "PlayerID"; }
        }

        public static string CountryKey
        {
            get { return "Country"; }
        }

        /// <summary>
        /// Gives an empty string rather than null when no player info is loaded, so every event
        /// still gets a PlayerID entry; Country below follows the same rule.
        /// </summary>
        public static string PlayerID
        {
            get
            {
                if (PlayerSystem.Instance.PlayerInfo != null)
                {
                    return PlayerSystem.Instance.PlayerInfo.PlayerID;
                }
                return StringUtil.Empty;
            }
        }

        public static string Country
        {
            get
            {
                if (PlayerSystem.Instance.PlayerInfo != null)
                {
                    return PlayerSystem.Instance.PlayerInfo.Country;
                }
                return StringUtil.Empty;
            }
        }
        
        public static AnalyticsManager Instance
        {
            get
            {
                // On first access this builds a GameObject named AnalyticsManager, attaches the
                // component and initializes the unified and AppsFlyer event systems. It then hands
                // the object to ManagerList. The static Send* methods do not go through Instance,
                // so these Init calls happen only once something reads this property.
                if (m_Instance == null)
                {
                    GameObject obj = new GameObject("AnalyticsManager");
                    m_Instance = obj.AddComponent<AnalyticsManager>();
                    SeedUnifiedAnalyticsEvent.Init();
                    SeedAppsFlyerAnalyticsEvent.Init();

                    ManagerList.Instance.AddInToList(obj);
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Always returns true and changes no state.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        public void ResetData()
        {
            // Creates the gameplay data on first use and refreshes it on every call. Calling it at
            // level start gives the hooks a fresh snapshot to count into.
            if (this.m_GamePlayData == null)
            {
                this.m_GamePlayData = new AnalyticsGamePlayData();
            }

            if (this.m_GamePlayData != null)
            {
                this.m_GamePlayData.Reset();
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            if (m_IsStarted)
            {
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (this.m_MainMenuData != null)
            {
                // On pause the menu counters are flushed first, then the whole minutes since the
                // last resume are sent. For example, 150 seconds gives FloorToInt(2.5) = 2, and
                // anything under 60 seconds sends 0.
                if (pause)
                {
                    this.m_MainMenuData.SendCounterEvent();
                    float duration = Time.time - this.m_ResumeTime;
                    // A negative duration, meaning Time.time is earlier than the stored resume
                    // time, sends no PlaySession event.
                    if (duration >= 0)
                    {
                        SendPlaySessionEvent(Mathf.FloorToInt(duration / 60));
                    }
                }
                else
                {
                    // On resume the counters start from zero and the session timer restarts, so
                    // each pause reports only activity since the last resume.
                    this.m_MainMenuData.Reset();
                    this.m_ResumeTime = Time.time;
                }
            }
        }
        
        /// <summary>
        /// Unity runs Start before the component's first frame; it raises the shared static flag.
        /// </summary>
        private void Start()
        {
            m_IsStarted = true;
        }

        public static void SendLoginEvent()
        {
        }

        public void HandleOnboarding()
        {
            // Sends the first-launch event only when the PlayerPrefs key is absent, then writes
            // the key. The key is written even when IsEnabled is false, so a first launch that
            // happens while disabled is never reported later.
            if (!PlayerPrefs.HasKey(m_AnalyticsFirstLaunch))
            {
                SendOnboardingEvent(OnboardingOnFirstLaunch);
                PlayerPrefs.SetInt(m_AnalyticsFirstLaunch, 0);
            }
        }

        public void OnFinishedTutorial(string name)
        {
            // Prefixes the name with OnboardingFinishedTutorial, so "Battle" gives
            // "finished_Battle". A null name is formatted as empty and leaves only the prefix.
            SendOnboardingEvent(string.Format("{0}{1}", OnboardingFinishedTutorial, name));
        }

        /// <summary>
        /// Enum overload; the value's integer selects the counter slot.
        /// </summary>
        public void OnAnalyticsCounterUpdate(AnalyticsCounterType type)
        {
            if (this.m_MainMenuData != null)
            {
                this.m_MainMenuData.UpdateCounterByIndex((int)type);
            }
        }

        /// <summary>
        /// Index overload for callers holding a raw number; values outside the slot range are
        /// dropped by UpdateCounterByIndex.
        /// </summary>
        public void OnAnalyticsCounterUpdate(int index)
        {
            if (this.m_MainMenuData != null)
            {
                this.m_MainMenuData.UpdateCounterByIndex(index);
            }
        }

        public void HandleOnLaunch()
        {
            string performanceLvl = "med";
            // PerformanceType 1 maps to "low" and 3 to "high". Any other value stays "med",
            // including 0, which GetInt returns when the key is missing.
            switch (PlayerPrefs.GetInt("PerformanceType"))
            {
                case 1:
                    performanceLvl = "low";
                    break;
                case 3:
                    performanceLvl = "high";
                    break;
            }
            // Volumes, current language and the Application.platform name are read at call time,
            // so the AudioManager and SSLocalization singletons need to be usable when this runs.
            SendOnLaunchEvent(performanceLvl, AudioManager.Instance.MusicVolume, AudioManager.Instance.SfxVolume,
                SSLocalization.Instance.CurrentLanguage, Application.platform.ToString());
        }

        public void OnPlayerControl(PlayerControlType controlType)
        {
            // Nothing is counted before ResetData creates the gameplay data.
            if (this.m_GamePlayData != null)
            {
                if (controlType == PlayerControlType.SingleHero)
                {
                    this.m_GamePlayData.RotateHeroCount++;
                }
                else if (controlType == PlayerControlType.Wheel)
                {
                    this.m_GamePlayData.RotateWheelCount++;
                }
            }
        }

        public void OnMutualAttack(int mutualCount)
        {
            if (this.m_GamePlayData != null && this.m_GamePlayData.MutualAttackCount != null)
            {
                // Clamps into the four buckets: 2 goes to bucket 2, 7 to bucket 3 and -1 to bucket
                // 0, so every count of three or more shares the last bucket.
                int index = Mathf.Clamp(mutualCount, 0, this.m_GamePlayData.MutualAttackCount.Length - 1);
                this.m_GamePlayData.MutualAttackCount[index]++;
            }
        }

        public void OnHeroDead(string heroName)
        {
            // Counts a death only for a hero recorded at the last ResetData; unknown, null or
            // empty names are ignored.
            if (this.m_GamePlayData != null && !string.IsNullOrEmpty(heroName) && this.m_GamePlayData.HeroDataMap != null)
            {
                if (this.m_GamePlayData.HeroDataMap.ContainsKey(heroName))
                {
                    this.m_GamePlayData.HeroDataMap[heroName].DeadCount++;
                }
            }
        }

        public void OnHeroUseSkill(string heroName)
        {
            if (this.m_GamePlayData != null && !string.IsNullOrEmpty(heroName) && this.m_GamePlayData.HeroDataMap != null)
            {
                if (this.m_GamePlayData.HeroDataMap.ContainsKey(heroName))
                {
                    // A use in the hero phase or the monster phase bumps the matching counter. In
                    // any other phase neither counter moves, but the combo is still added below.
                    if (PhaseManager.Instance.CurrentState == PhaseManager.State.HeroPhaseState)
                    {
                        this.m_GamePlayData.HeroDataMap[heroName].SkillUsedCountInPlayerPhase++;
                    }
                    else if (PhaseManager.Instance.CurrentState == PhaseManager.State.MonsterPhaseState)
                    {
                        this.m_GamePlayData.HeroDataMap[heroName].SkillUsedCountInEnemyPhase++;
                    }

                    // Adds ComboManager's combo count at the moment of use to the hero's running
                    // sum, which CalculateData later averages.
                    this.m_GamePlayData.HeroDataMap[heroName].SkillUsedTotalCombo += ComboManager.Instance.CurrentComboCount;
                }
            }
        }

        public void SendLevelExitEvent(StringUtil completeState, StringUtil levelName)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Reports nothing unless a level is current. It sends one metrics summary and one
            // Unity level-data event. When gameplay data exists it adds one play-data event plus
            // two events per hero, so three heroes give 1 + 1 + 1 + 6 = 9 events.
            if (LevelSystem.Instance.CurrentLevel != null)
            {
                // Fetched once and shared by the metrics event and the Unity level-data event
                // below.
                LevelSystem.AnalyticsLevelData levelData = LevelSystem.Instance.GetAnalyticsLevelData();
                SeedMetricsEvent evt = new SeedMetricsEvent("LevelExit");
                if (evt != null)
                {
                    AnalyticsManager.AddEssentialInfo(evt);
                    evt.AddAttribute("Name", levelName);
                    evt.AddMetric("LevelStatus", completeState);
                    if (levelData != null)
                    {
                        // CalculateData runs before the object is attached here and before its
                        // fields are copied into the Unity event, so both carry the derived
                        // values.
                        levelData.CalculateData();
                        evt.AddMetric("LevelData", levelData);
                    }
                    if (this.m_GamePlayData != null)
                    {
                        // Computes each hero's AverageCombo. The Part2 hero events below read
                        // those values, so this step has to stay ahead of them.
                        this.m_GamePlayData.CalculateData();
                        evt.AddMetric("GamePlayData", this.m_GamePlayData);
                    }
                    AnalyticsManager.RecordEvent(evt);
                }

                // The Unity sink gets flat attributes instead of whole objects, so the level
                // figures are copied one by one.
                SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("LevelExit-LevelData");
                if (unityEvent != null)
                {
                    AnalyticsManager.AddEssentialInfo(unityEvent);
                    unityEvent.AddAttribute("LevelName", levelName);
                    unityEvent.AddAttribute("LevelStatus", completeState);
                    if (levelData != null)
                    {
                        unityEvent.AddAttribute("PlayTime", levelData.PlayTime);
                        unityEvent.AddAttribute("MaxCombo", levelData.MaxCombo);
                        unityEvent.AddAttribute("TotalCombo", levelData.TotalCombo);
                        unityEvent.AddAttribute("ComboCounter", levelData.ComboCounter);
                        unityEvent.AddAttribute("AverageCombo", levelData.AverageCombo);
                    }

                    AnalyticsManager.RecordEvent(unityEvent);
                }

                if (this.m_GamePlayData != null)
                {
                    unityEvent = new SeedUnityAnalyticsEvent("LevelExit-PlayData");
                    if (unityEvent != null)
                    {
                        AnalyticsManager.AddEssentialInfo(unityEvent);
                        unityEvent.AddAttribute("LevelName", levelName);
                        unityEvent.AddAttribute("LevelStatus", completeState);
                        unityEvent.AddAttribute("RotateHeroCount", this.m_GamePlayData.RotateHeroCount);
                        unityEvent.AddAttribute("RotateWheelCount", this.m_GamePlayData.RotateWheelCount);

                        int[] mutualAttackCount = this.m_GamePlayData.MutualAttackCount;
                        for (int mutualCounterIndex = 0; mutualCounterIndex < mutualAttackCount.Length; ++mutualCounterIndex)
                        {
                            // The D format writes the index as plain digits, giving the keys
                            // MutualAttackCount[0] through MutualAttackCount[3] for the four
                            // buckets.
                            StringUtil key = StringUtil.Format("MutualAttackCount[{0:D}]", mutualCounterIndex);
                            unityEvent.AddAttribute(key, mutualAttackCount[mutualCounterIndex]);
                        }
                        AnalyticsManager.RecordEvent(unityEvent);
                    }

                    Dictionary<string, AnalyticsHeroData> heroDataMap = this.m_GamePlayData.HeroDataMap;
                    // Each hero's data is split over two events: Part1 carries the stat snapshot
                    // and deaths, and Part2 carries the skill and combo figures. Both repeat the
                    // level name, status and hero name.
                    foreach (var heroData in heroDataMap)
                    {
                        unityEvent = new SeedUnityAnalyticsEvent("LevelExit-PlayData-HeroData-Part1");
                        if (unityEvent != null)
                        {
                            AnalyticsManager.AddEssentialInfo(unityEvent);
                            unityEvent.AddAttribute("LevelName", levelName);
                            unityEvent.AddAttribute("LevelStatus", completeState);
                            unityEvent.AddAttribute("HeroName", heroData.Key);
                            unityEvent.AddAttribute("Rank", heroData.Value.Rank);
                            unityEvent.AddAttribute("Level", heroData.Value.Level);
                            unityEvent.AddAttribute("HP", heroData.Value.HP);
                            unityEvent.AddAttribute("Attack", heroData.Value.Attack);
                            unityEvent.AddAttribute("AbilityPoint", heroData.Value.AbilityPoint);
                            unityEvent.AddAttribute("Defense", heroData.Value.Defense);
                            unityEvent.AddAttribute("DeadCount", heroData.Value.DeadCount);

                            AnalyticsManager.RecordEvent(unityEvent);
                        }

                        unityEvent = new SeedUnityAnalyticsEvent("LevelExit-PlayData-HeroData-Part2");
                        if (unityEvent != null)
                        {
                            AnalyticsManager.AddEssentialInfo(unityEvent);
                            unityEvent.AddAttribute("LevelName", levelName);
                            unityEvent.AddAttribute("LevelStatus", completeState);
                            unityEvent.AddAttribute("HeroName", heroData.Key);
                            unityEvent.AddAttribute("SkillUsedCountInPlayerPhase", heroData.Value.SkillUsedCountInPlayerPhase);
                            unityEvent.AddAttribute("SkillUsedCountInEnemyPhase", heroData.Value.SkillUsedCountInEnemyPhase);
                            unityEvent.AddAttribute("SkillUsedTotalCombo", heroData.Value.SkillUsedTotalCombo);
                            unityEvent.AddAttribute("AverageCombo", heroData.Value.AverageCombo);

                            AnalyticsManager.RecordEvent(unityEvent);
                        }
                    }
                }
            }
        }

        public static void SendLevelExitEvent(bool hasCompleted)
        { }

        public static void SendUsedCharacterEvent()
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sends one metrics and one Unity UsedCharacter event for each non-null member of the
            // active team, each with that hero's level. A missing team, or a team with no members,
            // sends nothing.
            TeamInfo activeTeam = TeamSystem.Instance.GetActiveTeam();
            if (activeTeam != null)
            {
                if (activeTeam.MemberCount > 0)
                {
                    for (int i = 0; i < activeTeam.MemberCount; ++i)
                    {
                        HeroInfo heroInfo = activeTeam.GetHeroByIndex(i);
                        if (heroInfo != null)
                        {
                            SeedMetricsEvent evt = new SeedMetricsEvent("UsedCharacter");
                            if (evt != null)
                            {
                                AnalyticsManager.AddEssentialInfo(evt);
                                evt.AddMetric("Level", heroInfo.Level);
                                AnalyticsManager.RecordEvent(evt);
                            }

                            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("UsedCharacter");
                            if (unityEvent != null)
                            {
                                AnalyticsManager.AddEssentialInfo(unityEvent);
                                unityEvent.AddAttribute("Level", heroInfo.Level);
                                AnalyticsManager.RecordEvent(unityEvent);
                            }
                        }
                    }
                }
            }
        }

        public static void SendActCompleteEvent()
        { }

        public static void SendSkillUpgradeEvent(HeroInfo heroInfo, int abilityIndex)
        {
        }

        public static void SendLevelUpEvent(int from, int to)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Equal levels send nothing. Diff is to minus from, so 3 to 5 gives 2 and 5 to 3 gives
            // -2. The metrics event carries FromLevel as an attribute and ToLevel and Diff as
            // metrics; the Unity event carries all three as attributes.
            if (from != to)
            {
                SeedMetricsEvent evt = new SeedMetricsEvent("LevelUp");
                if (evt != null)
                {
                    AnalyticsManager.AddEssentialInfo(evt);
                    evt.AddAttribute("FromLevel", from);
                    evt.AddMetric("ToLevel", to);
                    evt.AddMetric("Diff", (to - from));
                    AnalyticsManager.RecordEvent(evt);
                }

                SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("LevelUp");
                if (unityEvent != null)
                {
                    AnalyticsManager.AddEssentialInfo(unityEvent);
                    unityEvent.AddAttribute("FromLevel", from);
                    unityEvent.AddAttribute("ToLevel", to);
                    unityEvent.AddAttribute("Diff", (to - from));
                    AnalyticsManager.RecordEvent(unityEvent);
                }
            }
        }

        public static void SendChangeSettingsEvent()
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Records a settings change with the fixed type "Device" on the metrics and Unity
            // sinks.
            SeedMetricsEvent evt = new SeedMetricsEvent("ChangeSettings");
            if (evt != null)
            {
                AnalyticsManager.AddEssentialInfo(evt);
                evt.AddAttribute("Type", "Device");
                AnalyticsManager.RecordEvent(evt);
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("ChangeSettings");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("Type", "Device");
                AnalyticsManager.RecordEvent(unityEvent);
            }
        }

        public static void SendDidChangeDeviceEvent()
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // DidChange is always true, and the event carries no other detail besides the
            // essential info.
            SeedMetricsEvent evt = new SeedMetricsEvent("ChangeDevice");
            if (evt != null)
            {
                AnalyticsManager.AddEssentialInfo(evt);
                evt.AddAttribute("DidChange", true);
                AnalyticsManager.RecordEvent(evt);
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("ChangeDevice");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("DidChange", true);
                AnalyticsManager.RecordEvent(unityEvent);
            }
        }

        public static void SendTutorialSelectionEvent(StringUtil message, StringUtil status)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Message and status must both be non-empty, or nothing is sent. Status becomes a
            // metric on the metrics event and an attribute on the Unity event.
            if (!string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(status))
            {
                SeedMetricsEvent evt = new SeedMetricsEvent("TutorialSelection");
                if (evt != null)
                {
                    AnalyticsManager.AddEssentialInfo(evt);
                    evt.AddAttribute("Type", message);
                    evt.AddMetric("Status", status);
                    AnalyticsManager.RecordEvent(evt);
                }

                SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("TutorialSelection");
                if (unityEvent != null)
                {
                    AnalyticsManager.AddEssentialInfo(unityEvent);
                    unityEvent.AddAttribute("Type", message);
                    unityEvent.AddAttribute("Status", status);
                    AnalyticsManager.RecordEvent(unityEvent);
                }
            }
        }

		public static void SendSkipStoryEvent()
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sends DidSkip true to the metrics and Unity sinks.
            SeedMetricsEvent evt = new SeedMetricsEvent("SkipStory");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("DidSkip", true);
				AnalyticsManager.RecordEvent(evt);
			}

			SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("SkipStory");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("DidSkip", true);
				AnalyticsManager.RecordEvent(unityEvent);
			}
		}

		public static void SendShowAdvertisementEvent(StringUtil placement)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Only the metrics sink receives this event, with the placement stored under "Name".
            SeedMetricsEvent evt = new SeedMetricsEvent("ShowAdvertisement");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("Name", placement);
				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendReadMailEvent(MailInfo info)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // A null mail sends nothing; otherwise only its GroupID and the essential info go to
            // the metrics sink.
            if (info != null)
			{
				SeedMetricsEvent evt = new SeedMetricsEvent("ReadMail");
				if (evt != null)
				{
                    AnalyticsManager.AddEssentialInfo(evt);
					evt.AddAttribute("GroupID", info.GroupID);
					AnalyticsManager.RecordEvent(evt);
				}
			}
		}

        /// <summary>
        /// Returns the literal "Unknown" whatever the game state.
        /// </summary>
        private static StringUtil GetCurrentLevelName()
        {
			return "Unknown";
        }

        public static void SendFinishedLevelEvent(StringUtil levelName)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Uses the lowercase key "levelName", unlike "Name" and "LevelName" in
            // SendLevelExitEvent.
            SeedMetricsEvent evt = new SeedMetricsEvent("FinishedLevel");
            if (evt != null)
            {
                AnalyticsManager.AddEssentialInfo(evt);
                evt.AddAttribute("levelName", levelName);
                AnalyticsManager.RecordEvent(evt);
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("FinishedLevel");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("levelName", levelName);
                AnalyticsManager.RecordEvent(unityEvent);
            }
        }

        public static void SendEnterEvent(StringUtil name)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Also reached from AnalyticsMainMenuData.SendCounterEvent, which passes an
            // AnalyticsCounterType name such as "Store".
            SeedMetricsEvent evt = new SeedMetricsEvent("Enter");
            if (evt != null)
            {
                AnalyticsManager.AddEssentialInfo(evt);
                evt.AddAttribute("name", name);
                AnalyticsManager.RecordEvent(evt);
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("Enter");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("name", name);
                AnalyticsManager.RecordEvent(unityEvent);
            }
        }

        public static void SendActionEvent(StringUtil name)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // The Unity sink is sent first, then the metrics sink; each event has the single
            // "name" attribute.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("Action");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("name", name);
                AnalyticsManager.RecordEvent(unityEvent);
            }

			SeedMetricsEvent evt = new SeedMetricsEvent("Action");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("name", name);
				AnalyticsManager.RecordEvent(evt);
			}
        }

        public static decimal DecimalParse(string input)
        {
            // Every character that is not a digit, '.' or ',' is stripped before parsing. The last
            // separator is taken as the decimal point, unless it is followed by exactly three
            // digits and the other separator kind is absent, in which case it groups thousands.
            // For example, "$1,299.00" and "1.299,00 €" both become 1299.00, and "1,99 €" becomes
            // 1.99. A value with no digits leaves an empty string, which decimal.Parse rejects
            // with a FormatException.
            string number = System.Text.RegularExpressions.Regex.Replace(input, @"[^\d.,]", "");
            // Only the last '.' or ',' can be a decimal point; a result of -1 means the cleaned
            // string has no separator at all.
            int sep = number.LastIndexOfAny(new char[] { '.', ',' });
            // Three trailing digits with only one separator kind are read as grouping, so "1,299"
            // becomes 1299 and "12.345.678" becomes 12345678. "1,234.567" keeps .567 as a fraction
            // because both kinds appear.
            if (sep >= 0 && number.Length - sep - 1 == 3 && number.IndexOf(number[sep] == '.' ? ',' : '.') < 0)
            {
                sep = -1;
            }
            // Any separator left in the integer part is a grouping mark and is removed.
            string integerPart = (sep >= 0 ? number.Substring(0, sep) : number).Replace(".", "").Replace(",", "");
            string fractionPart = sep >= 0 ? number.Substring(sep + 1) : "";
            // The parts are joined with '.' and parsed with the invariant culture, so the device
            // locale cannot change the result. A trailing separator, as in "5.", leaves an empty
            // fraction and parses as 5.
            return decimal.Parse(fractionPart.Length > 0 ? integerPart + "." + fractionPart : integerPart,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SendPurchaseMadeEvent(StringUtil itemID, StringUtil resource, StringUtil value, string currencyType, bool promo)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Fans one purchase out to four sinks in order: Unity, metrics, unified, AppsFlyer.
            // The Unity and unified sinks also get a transaction with the price parsed by
            // DecimalParse. If value has no digits, that parse throws FormatException after the
            // Unity event is recorded, and the remaining sinks are not reached.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("PurchaseMade");
            if(unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("itemID", itemID);
                unityEvent.AddAttribute("resource", resource);
                unityEvent.AddAttribute("value", value);
                unityEvent.AddAttribute("promo", promo);
                AnalyticsManager.RecordEvent(unityEvent);
                // A null or empty currencyType falls back to "SOR"; the same fallback is repeated
                // for each sink below.
                string currency = !string.IsNullOrEmpty(currencyType) ? currencyType : "SOR";
                unityEvent.SendTransaction(itemID, DecimalParse(value), currency, StringUtil.Empty, StringUtil.Empty);
            }

			SeedMetricsEvent evt = new SeedMetricsEvent("PurchaseMade");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("itemID", itemID);
				evt.AddAttribute("resource", resource);
				evt.AddAttribute("value", value);
				evt.AddAttribute("promo", promo);

				AnalyticsManager.RecordEvent(evt);
			}

			SeedUnifiedAnalyticsEvent unifiedEvt = new SeedUnifiedAnalyticsEvent("PurchaseMode");
			if (unifiedEvt != null)
			{
                AnalyticsManager.AddEssentialInfo(unifiedEvt);
				unifiedEvt.AddAttribute("itemID", itemID);
				unifiedEvt.AddAttribute("resource", resource);
				unifiedEvt.AddAttribute("value", value);
				unifiedEvt.AddAttribute("promo", promo);

				AnalyticsManager.RecordEvent(unifiedEvt);
                string currency = !string.IsNullOrEmpty(currencyType) ? currencyType : "SOR";
                unifiedEvt.SendTransaction(itemID, DecimalParse(value), currency);
			}

			SeedAppsFlyerAnalyticsEvent appFlyEvt = new SeedAppsFlyerAnalyticsEvent("PurchaseMode");
			if (appFlyEvt != null)
			{
                // AppsFlyer receives the raw value string as af_revenue with a fixed quantity of
                // "1", and it is sent through SendTransaction instead of RecordEvent.
                string currency = !string.IsNullOrEmpty(currencyType) ? currencyType : "SOR";
                AnalyticsManager.AddEssentialInfo(appFlyEvt);
				appFlyEvt.AddAttribute("af_currency", currency);
				appFlyEvt.AddAttribute("af_revenue", value);
				appFlyEvt.AddAttribute("af_quantity", "1");
				appFlyEvt.AddAttribute("itemID", itemID);
				appFlyEvt.AddAttribute("resource", resource);
				appFlyEvt.AddAttribute("value", value);
				appFlyEvt.AddAttribute("promo", promo);
				appFlyEvt.SendTransaction();
			}

        }

        public static void SendPurchaseFailedEvent(StringUtil itemID, StringUtil reason)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sent to the Unity, metrics and unified sinks but not AppsFlyer, with the reason
            // passed through as given.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("PurchaseFailed");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("itemID", itemID);
                unityEvent.AddAttribute("reason", reason);
                AnalyticsManager.RecordEvent(unityEvent);
            }

			SeedMetricsEvent evt = new SeedMetricsEvent("PurchaseFailed");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("itemID", itemID);
				evt.AddAttribute("reason", reason);

				AnalyticsManager.RecordEvent(evt);
			}

			SeedUnifiedAnalyticsEvent unifiedEvt = new SeedUnifiedAnalyticsEvent("PurchaseFailed");
			if (unifiedEvt != null)
			{
                AnalyticsManager.AddEssentialInfo(unifiedEvt);
				unifiedEvt.AddAttribute("itemID", itemID);
				unifiedEvt.AddAttribute("reason", reason);

				AnalyticsManager.RecordEvent(unifiedEvt);
			}

        }

		public static void SendGuardianLevelUpEvent(StringUtil ID)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sends the guardian ID unchanged to the Unity and metrics sinks.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("GuardianLevelUp");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("GuardianLevelUp");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendGuardianRankUpEvent(StringUtil ID)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Same two sinks and single ID attribute as the level-up event above, under the
            // GuardianRankUp name.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("GuardianRankUp");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("GuardianRankUp");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(evt);
			}
		}

        public static void SendPlayerLevelUpEvent(int level)
        {
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sends the level under the lowercase "level" key to the Unity and metrics sinks.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("PlayerLevelUp");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unityEvent);
                unityEvent.AddAttribute("level", level);
                AnalyticsManager.RecordEvent(unityEvent);
            }

            SeedMetricsEvent evt = new SeedMetricsEvent("PlayerLevelUp");
            if (evt != null)
            {
                AnalyticsManager.AddEssentialInfo(evt);
                evt.AddAttribute("level", level);
                AnalyticsManager.RecordEvent(evt);
            }
        }

		public static void SendOnboardingEvent(StringUtil name)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // The only event in this class that reaches all four sinks through RecordEvent;
            // HandleOnboarding and OnFinishedTutorial feed it.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("Onboarding");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("name", name);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("Onboarding");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("name", name);

				AnalyticsManager.RecordEvent(evt);
			}

			SeedUnifiedAnalyticsEvent unifiedEvt = new SeedUnifiedAnalyticsEvent("Onboarding");
			if (unifiedEvt != null)
			{
                AnalyticsManager.AddEssentialInfo(unifiedEvt);
				unifiedEvt.AddAttribute("name", name);

				AnalyticsManager.RecordEvent(unifiedEvt);
			}

			SeedAppsFlyerAnalyticsEvent appFlyEvt = new SeedAppsFlyerAnalyticsEvent("Onboarding");
			if (appFlyEvt != null)
			{
                AnalyticsManager.AddEssentialInfo(appFlyEvt);
				appFlyEvt.AddAttribute("name", name);

				AnalyticsManager.RecordEvent(appFlyEvt);
			}
		}

		public static void SendGachaFinishedEvent(StringUtil ID, int numOpened, bool renew)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // The ID, numOpened and renew values are recorded exactly as given, on the Unity and
            // metrics sinks.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("GachaFinished");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("ID", ID);
				unityEvent.AddAttribute("numOpened", numOpened);
				unityEvent.AddAttribute("renew", renew);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("GachaFinished");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("ID", ID);
				evt.AddAttribute("numOpened", numOpened);
				evt.AddAttribute("renew", renew);

				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendEndSessionEvent(int numPlayed)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // SendCounterEvent passes the EnterLevel slot count here when the menu counters are
            // flushed on pause.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("EndSession");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("numPlayed", numPlayed);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("EndSession");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("numPlayed", numPlayed);

				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendPlaySessionEvent(int duration)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // OnApplicationPause passes whole minutes here, floored from the seconds since the
            // last resume.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("PlaySession");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("duration", duration);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("PlaySession");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("duration", duration);

				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendAchievementUnlockedEvent(StringUtil ID)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("AchievementUnlocked");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("AchievementUnlocked");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("ID", ID);

				AnalyticsManager.RecordEvent(evt);
			}
		}

		public static void SendOnLaunchEvent(StringUtil quality, float musicVol, float sfxVol, StringUtil lang, StringUtil plat)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            // Sends the same five launch values to the Unity, metrics and unified sinks;
            // HandleOnLaunch supplies them from preferences, audio, localization and platform.
            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("OnLaunch");
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("quality", quality);
				unityEvent.AddAttribute("musicVol", musicVol);
				unityEvent.AddAttribute("sfxVol", sfxVol);
				unityEvent.AddAttribute("lang", lang);
				unityEvent.AddAttribute("plat", plat);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("OnLaunch");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("quality", quality);
				evt.AddAttribute("musicVol", musicVol);
				evt.AddAttribute("sfxVol", sfxVol);
				evt.AddAttribute("lang", lang);
				evt.AddAttribute("plat", plat);
				AnalyticsManager.RecordEvent(evt);
			}

            SeedUnifiedAnalyticsEvent unifiedEvt = new SeedUnifiedAnalyticsEvent("OnLaunch");
            if (unityEvent != null)
            {
                AnalyticsManager.AddEssentialInfo(unifiedEvt);
                unifiedEvt.AddAttribute("quality", quality);
                unifiedEvt.AddAttribute("musicVol", musicVol);
                unifiedEvt.AddAttribute("sfxVol", sfxVol);
                unifiedEvt.AddAttribute("lang", lang);
                unifiedEvt.AddAttribute("plat", plat);

                AnalyticsManager.RecordEvent(unifiedEvt);
            }

        }

		public static void SendPlayEvent(StringUtil type)
		{
            if (!AnalyticsManager.IsEnabled)
            {
                return;
            }

            SeedUnityAnalyticsEvent unityEvent = new SeedUnityAnalyticsEvent("Play");
			// Sends the type under the lowercase "type" key to the Unity and metrics sinks.
			if (unityEvent != null)
			{
                AnalyticsManager.AddEssentialInfo(unityEvent);
				unityEvent.AddAttribute("type", type);

				AnalyticsManager.RecordEvent(unityEvent);
			}

			SeedMetricsEvent evt = new SeedMetricsEvent("Play");
			if (evt != null)
			{
                AnalyticsManager.AddEssentialInfo(evt);
				evt.AddAttribute("type", type);

				AnalyticsManager.RecordEvent(evt);
			}
		}

        private static void RecordEvent(SeedMetricsEvent seedMetricsEvent)
        {
            // Each RecordEvent overload sends a non-null event through that event type's own Send
            // and ignores null.
            if (seedMetricsEvent != null)
            {
                seedMetricsEvent.Send();
            }
        }

        protected static void AddEssentialInfo(SeedMetricsEvent seedMetricsEvent)
        {
            // The metrics overload stores the essential info as metrics. The Unity and unified
            // overloads use AddUnityAnalytic, and the AppsFlyer overload uses AddAnalytic. All of
            // them attach the same PlayerID and Country values, which are empty when no player
            // info is loaded.
            if (seedMetricsEvent != null)
            {
                seedMetricsEvent.AddMetric(AnalyticsManager.PlayerIDKey, AnalyticsManager.PlayerID);
                seedMetricsEvent.AddMetric(AnalyticsManager.CountryKey, AnalyticsManager.Country);
            }
        }

        private static void RecordEvent(SeedUnityAnalyticsEvent seedUnityAnalyticsEvent)
        {
            // Unity counterpart of the metrics RecordEvent; null events are skipped.
            if (seedUnityAnalyticsEvent != null)
            {
                seedUnityAnalyticsEvent.Send();
            }
        }

        protected static void AddEssentialInfo(SeedUnityAnalyticsEvent seedMetricsEvent)
        {
            // Attaches PlayerID and Country through AddUnityAnalytic, which is how the Unity sink
            // receives its essential info.
            if (seedMetricsEvent != null)
            {
                seedMetricsEvent.AddUnityAnalytic(AnalyticsManager.PlayerIDKey, AnalyticsManager.PlayerID);
                seedMetricsEvent.AddUnityAnalytic(AnalyticsManager.CountryKey, AnalyticsManager.Country);
            }
        }

        private static void RecordEvent(SeedUnifiedAnalyticsEvent seedUnifiedAnalyticsEvent)
        {
            // Unified counterpart of RecordEvent; null events are skipped.
            if (seedUnifiedAnalyticsEvent != null)
            {
                seedUnifiedAnalyticsEvent.Send();
            }
        }

        protected static void AddEssentialInfo(SeedUnifiedAnalyticsEvent seedUnifiedAnalyticsEvent)
        {
            // The unified sink takes its essential info through AddUnityAnalytic, the same call
            // the Unity overload uses.
            if (seedUnifiedAnalyticsEvent != null)
            {
                seedUnifiedAnalyticsEvent.AddUnityAnalytic(AnalyticsManager.PlayerIDKey, AnalyticsManager.PlayerID);
                seedUnifiedAnalyticsEvent.AddUnityAnalytic(AnalyticsManager.CountryKey, AnalyticsManager.Country);
            }
        }

        private static void RecordEvent(SeedAppsFlyerAnalyticsEvent seedAppsFlyerAnalyticsEvent)
        {
            // Used by SendOnboardingEvent. The AppsFlyer purchase event is sent through its own
            // SendTransaction instead.
            if (seedAppsFlyerAnalyticsEvent != null)
            {
                seedAppsFlyerAnalyticsEvent.Send();
            }
        }

        protected static void AddEssentialInfo(SeedAppsFlyerAnalyticsEvent seedAppsFlyerAnalyticsEvent)
        {
            // AppsFlyer events take their essential info through AddAnalytic, under the same
            // PlayerID and Country keys as the other sinks.
            if (seedAppsFlyerAnalyticsEvent != null)
            {
                seedAppsFlyerAnalyticsEvent.AddAnalytic(AnalyticsManager.PlayerIDKey, AnalyticsManager.PlayerID);
                seedAppsFlyerAnalyticsEvent.AddAnalytic(AnalyticsManager.CountryKey, AnalyticsManager.Country);
            }
        }
    }
}
