/*
 * Tracks which level the player is in, the player's per-level progress, and the time-limited event
 * levels, all built from server replies and the loaded world content. Process is the entry point
 * for server data: it rebuilds the per-level status map, the unlock notices and the event-level
 * map. The UI then reads that state through the lookup, unlock-key and event-list methods. The
 * current level is held as five integers that LevelID and FullLevelID turn into and out of
 * dash-separated strings. Entry checks, cost formulas, play analytics and the "new" markers saved
 * in PlayerPrefs sit on top of that shared state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A single instance is created lazily through Instance and kept across scene loads. It is
    /// registered with PacketActionManager so that Process receives server reply groups.
    /// </summary>
    public class LevelSystem : MonoBehaviour, IPacketProcessable
    {
        public enum LevelExitStatus
        {
            None,
            Complete,
            Failed,
            Leave,
            TimeUp,
        }

        // Level data from server
        public bool IsCurrentLevelEventLevel = false;
        public bool IsEventLevelListDirty = false;
        /// <summary>
        /// Set on every Update and cleared by GetCurrentEventLevelContentList. The cached event
        /// list is therefore rebuilt at most once per frame, and only when something asks for it.
        /// </summary>
        private bool m_ShouldUpdateCurrentEventLevelInfoList = false;
        private static readonly string EVENT_LEVEL_ITEM_NEW_KEY = "EventLevelItemNewKey";
        /// <summary>
        /// Event level ID mapped to the server time its item was last shown. It is loaded in
        /// Initialize and persisted as JSON under EVENT_LEVEL_ITEM_NEW_KEY. It stays null until
        /// Initialize runs.
        /// </summary>
        private Dictionary<int, DateTime> m_LastShownTimeMap;
        /// <summary>
        /// Event level ID mapped to its runtime info. It is filled only from ReplyEventLevelStatus
        /// and changed in place by ModifyEventLevelStatus.
        /// </summary>
        private Dictionary<int, EventLevelInfo> m_EventLevelInfoMap = new Dictionary<int, EventLevelInfo>();
        /// <summary>
        /// Reused result buffer for GetCurrentEventLevelContentList. Callers receive this same
        /// list, so its contents change on the next rebuild.
        /// </summary>
        private List<WorldContent.World.Map.Chapter.Level> m_CurrentEventLevelContentList = new List<WorldContent.World.Map.Chapter.Level>();
        public static readonly string EVENT_CHAPTER = "event_chapter";
        /// <summary>
        /// Holds, in index order, the values behind the World, Map, Chapter, Level and Difficulty
        /// properties. The ID setters write it directly, and on a parse error they swap in a backup
        /// array.
        /// </summary>
        private int[] m_LevelDataFields = new int[5];
        public LevelInfo CurrentLevel = null;
        public List<ulong> AlivedHeroesGUID = new List<ulong>();
        public LevelExitStatus ExitStatus = LevelExitStatus.None;
        public List<TeamInfo.MemberInfo> CurrentMemberList = new List<TeamInfo.MemberInfo>();
        public ReplyEnterLevelSchema Schema = (ReplyEnterLevelSchema)null;

        public bool HasNewEvent { get; private set; }
        public bool HasEvent { get; private set; }

        public static bool IsEventChapter(string chapterID)
        {
            // The comparison lowercases the input, so "EVENT_CHAPTER" and "Event_Chapter" both
            // match. Null or empty input returns false without calling ToLower.
            return !string.IsNullOrEmpty(chapterID) && chapterID.ToLower().Equals(EVENT_CHAPTER);
        }

        private void InitEventLevelList(ReplyEventLevelStatus schema)
        {
            // The map is rebuilt from scratch, so event levels missing from a new full reply
            // disappear.
            m_EventLevelInfoMap.Clear();
            for (int i = 0; i < schema.Data.EventLevelList.Count; ++i)
            {
                EventLevelInfo eventLevelInfo = new EventLevelInfo();
                // An entry is stored only when Init accepts the schema. A repeated ID in one reply
                // would make Dictionary.Add throw.
                if (eventLevelInfo.Init(schema.Data.EventLevelList[i]))
                {
                    m_EventLevelInfoMap.Add(schema.Data.EventLevelList[i].ID, eventLevelInfo);
                }
            }
        }

        /// <summary>
        /// Applies a partial server update. Only IDs already known from the last full
        /// ReplyEventLevelStatus are re-initialised; unknown IDs are logged and dropped rather than
        /// added.
        /// </summary>
        private void UpdateEventLevelList(ModifyEventLevelStatus schema)
        {
            for (int i = 0; i < schema.Data.EventLevelList.Count; ++i)
            {
                EventLevelSchema eventSchema = schema.Data.EventLevelList[i];
                if (m_EventLevelInfoMap.ContainsKey(eventSchema.ID))
                {
                    m_EventLevelInfoMap[eventSchema.ID].Init(eventSchema);
                }
                else
                {
                    Debug.LogError(string.Format("Can not update event level id: {0}", eventSchema.ID));
                }
            }
        }

        /// <summary>
        /// Runs each frame. It asks every event to re-evaluate its schedule, then recomputes both
        /// flags from scratch, so they reflect only the current frame's state.
        /// </summary>
        private void Update()
        {
            // Both flags are reset first, so an empty map leaves them false.
            HasNewEvent = false;
            HasEvent = false;

            foreach (EventLevelInfo value in m_EventLevelInfoMap.Values)
            {
                value.CheckSchedule();
                if (value.IsNew)
                {
                    HasNewEvent = true;
                }
                if (value.IsInSchedule)
                {
                    HasEvent = true;
                }
            }
            m_ShouldUpdateCurrentEventLevelInfoList = true;
        }


        /// <summary>
        /// An valiad check must be done before calling this function.
        /// (Check HasEvent field)
        /// </summary>
        public List<WorldContent.World.Map.Chapter.Level> GetCurrentEventLevelContentList()
        {
            // The list is rebuilt only when Update has run since the last rebuild. Before the
            // first Update, it returns whatever the buffer already holds, which starts empty.
            if (m_ShouldUpdateCurrentEventLevelInfoList)
            {
                m_ShouldUpdateCurrentEventLevelInfoList = false;
                m_CurrentEventLevelContentList.Clear();
                foreach (EventLevelInfo info in m_EventLevelInfoMap.Values)
                {
                    // Only events whose schedule is active right now are included.
                    if (info.IsInSchedule)
                    {
                        m_CurrentEventLevelContentList.Add(info.LevelContent);
                    }
                }

                if (m_CurrentEventLevelContentList.Count > 1)
                {
                    // The sort runs in ascending SortOrder. Entries whose ID has no EventLevelInfo
                    // are placed first, because the comparer returns -1 for them.
                    m_CurrentEventLevelContentList.Sort(
                        (WorldContent.World.Map.Chapter.Level x, WorldContent.World.Map.Chapter.Level y) =>
                        {
                            EventLevelInfo xInfo = GetEventLevelInfoByID(x.id);
                            EventLevelInfo yInfo = GetEventLevelInfoByID(y.id);
                            if (xInfo == null)
                            {
                                return -1;
                            }

                            if (yInfo == null)
                            {
                                return 1;
                            }
                            return xInfo.SortOrder.CompareTo(yInfo.SortOrder);
                        });
                }
            }

            return m_CurrentEventLevelContentList;
        }

        public EventLevelInfo GetEventLevelInfoByID(int id)
        {
            // Returns null for unknown IDs. Callers such as the sort comparer above depend on
            // that.
            if (m_EventLevelInfoMap.ContainsKey(id))
            {
                return m_EventLevelInfoMap[id];
            }
            return null;
        }

        public EventLevelInfo GetEventLevelInfoByIDString(string id)
        {
            // A linear scan matching the string form of the event ID. The first match wins.
            foreach (EventLevelInfo info in m_EventLevelInfoMap.Values)
            {
                if (info.EventLevelIDString == id)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires Initialize to have run, because the map is dereferenced directly. Each call
        /// rewrites and saves the whole map, so the stored JSON always mirrors memory.
        /// </summary>
        public void UpdateEventLevelItemShownTime(int id)
        {
            m_LastShownTimeMap[id] = ServerTimeSystem.CurrentServerTime;
            string timeString = Newtonsoft.Json.JsonConvert.SerializeObject(m_LastShownTimeMap);

            PlayerPrefs.SetString(EVENT_LEVEL_ITEM_NEW_KEY, timeString);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// An item counts as new when its ID has never been recorded as shown. Before Initialize
        /// the map is null, and the answer is false.
        /// </summary>
        public bool IsNonScheduledEventItemNew(int id)
        {
            if (m_LastShownTimeMap != null)
            {
                return !m_LastShownTimeMap.ContainsKey(id);
            }
            return false;
        }

        public bool IsEventLevelItemNew(int id, ProductSchedule schedule)
        {
            if (null == schedule || null == m_LastShownTimeMap)
            {
                return false;
            }
            // An item counts as new if it was never shown, or if its last shown time falls outside
            // the given schedule. For example, an item shown during last week's run is new again
            // once this week's run begins.
            return !m_LastShownTimeMap.ContainsKey(id) || !schedule.IsInSchedule(m_LastShownTimeMap[id]);
        }

        /// <summary>
        /// Searches the world content's event level list by ID. sortOrder becomes the matching
        /// index, or stays 999 when the ID is not found or the content is not loaded.
        /// </summary>
        public WorldContent.World.Map.Chapter.Level GetEventLevelContentByID(int id, out int sortOrder)
        {
            sortOrder = 999;
            WorldContent content = ContentManager.Instance.GetWorldContent();
            if (content != null)
            {
                for (int i = 0; i < content.eventLevelList.Count; ++i)
                {
                    if (content.eventLevelList[i].id == id)
                    {
                        sortOrder = i;
                        return content.eventLevelList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the earliest upcoming start time among events that are scheduled but not running
        /// now. The result is null when no such event reports a next time.
        /// </summary>
        public DateTime? GetNextActiveEventLevelStartTime()
        {
            DateTime? retTime = null;
            DateTime? temp = null;
            foreach (EventLevelInfo info in m_EventLevelInfoMap.Values)
            {
                if (info.IsScheduled && !info.IsInSchedule)
                {
                    temp = info.GetNextScheduleDateTime();
                    if (temp.HasValue)
                    {
                        if (retTime.HasValue)
                        {
                            // Keeps the smaller time. If the candidate is not earlier than the
                            // current best, the loop moves on, so ties keep the first one found.
                            if (temp.HasValue && retTime.HasValue && (temp.GetValueOrDefault() >= retTime.GetValueOrDefault()))
                            {
                                continue;
                            }
                        }
                        retTime = temp;
                    }
                }
            }
            return retTime;
        }

        /// <summary>
        /// Maps an event icon ID to an image name through ContentManager. The result is an empty
        /// string if the ID is unknown or the content is not loaded.
        /// </summary>
        public string GetEventIconImageNameByID(int id)
        {
            WorldContent content = ContentManager.Instance.GetWorldContent();
            if (content != null)
            {
                for (int i = 0; i < content.eventIconList.Count; ++i)
                {
                    WorldContent.EventIcon iconInfo = content.eventIconList[i];
                    if (iconInfo.id == id)
                    {
                        return ContentManager.Instance.GetImageName(iconInfo.imageID);
                    }
                }
            }
            return string.Empty;
        }

        public int World
        {
            get
            {
                return m_LevelDataFields[0];
            }
            set
            {
                m_LevelDataFields[0] = value;
            }
        }

        public int Map
        {
            get
            {
                return m_LevelDataFields[1];
            }
            set
            {
                m_LevelDataFields[1] = value;
            }
        }

        public int Chapter
        {
            get
            {
                return m_LevelDataFields[2];
            }
            set
            {
                m_LevelDataFields[2] = value;
            }
        }

        public int Level
        {
            get
            {
                return m_LevelDataFields[3];
            }
            set
            {
                m_LevelDataFields[3] = value;
            }
        }

        public int Difficulty
        {
            get
            {
                return m_LevelDataFields[4];
            }
            set
            {
                m_LevelDataFields[4] = value;
            }
        }

        /// <summary>
        /// The event form is "event_chapter-&lt;Level&gt;". The normal form is
        /// "World-Map-Chapter-Level", for example 1-2-3-4 gives "1-2-3-4". Difficulty is never part
        /// of this string; FullLevelID adds it.
        /// </summary>
        public string LevelID
        {
            get
            {
                if (IsCurrentLevelEventLevel)
                {
                    return string.Format("{0}-{1}", EVENT_CHAPTER, Level);
                }
                return string.Format("{0}-{1}-{2}-{3}", World, Map, Chapter, Level);
            }
            set
            {
                // The setter accepts either the event form, which needs at least two parts, or the
                // normal form, which needs at least four numeric parts. Extra parts such as a
                // trailing difficulty are ignored. Input with no dash changes nothing.
                string[] IDs = value.Split('-');
                if (IDs.Length > 1)
                {
                    if (IsEventChapter(IDs[0]))
                    {
                        if (int.TryParse(IDs[1], out m_LevelDataFields[3]))
                        {
                            // An event level keeps only its number. World, Map and Chapter are
                            // zeroed, and Difficulty is left unchanged.
                            m_LevelDataFields[0] = 0;
                            m_LevelDataFields[1] = 0;
                            m_LevelDataFields[2] = 0;

                            IsCurrentLevelEventLevel = true;
                        }
                    }
                    else
                    {
                        // This is 4, the number of leading fields a LevelID carries. The
                        // Difficulty slot is deliberately left untouched.
                        int nextIndexToWrite = m_LevelDataFields.Length - 1;
                        if (IDs.Length >= nextIndexToWrite)
                        {
                            // TryParse writes straight into the live array, so a copy is taken
                            // first. A bad part such as "1-x-1-1" can then be rolled back to the
                            // values held before the call.
                            int[] backup = new int[m_LevelDataFields.Length];
                            m_LevelDataFields.CopyTo(backup, 0);
                            bool hasParsingError = false;

                            for (int i = 0; i < nextIndexToWrite; ++i)
                            {
                                if (!int.TryParse(IDs[i], out m_LevelDataFields[i]))
                                {
                                    hasParsingError = true;
                                    break;
                                }
                            }

                            if (hasParsingError)
                            {
                                // Restores the earlier values and leaves IsCurrentLevelEventLevel
                                // as it was.
                                m_LevelDataFields = backup;
                            }
                            else
                            {
                                IsCurrentLevelEventLevel = false;
                            }

                        }

                    }
                }
            }
        }

        public string FullLevelID
        {
            get
            {
                // Appends Difficulty to LevelID. Level 1-2-3-4 at difficulty 2 gives "1-2-3-4-2",
                // and event level 7 at difficulty 3 gives "event_chapter-7-3".
                return string.Format("{0}-{1}", LevelID, Difficulty);
            }
            set
            {
                // Mirrors the LevelID setter but also reads Difficulty. The event form needs three
                // parts, and the normal form needs at least five numeric parts, all of which are
                // parsed with the same backup rollback.
                string[] IDs = value.Split('-');
                if (IDs.Length > 2)
                {
                    if (IsEventChapter(IDs[0]))
                    {
                        // Level is written before Difficulty is parsed. The zeroing and the event
                        // flag follow only when both parts parse.
                        if (int.TryParse(IDs[1], out m_LevelDataFields[3]) && int.TryParse(IDs[2], out m_LevelDataFields[4]))
                        {
                            m_LevelDataFields[0] = 0;
                            m_LevelDataFields[1] = 0;
                            m_LevelDataFields[2] = 0;

                            IsCurrentLevelEventLevel = true;
                        }
                    }
                    else
                    {
                        if (IDs.Length >= m_LevelDataFields.Length)
                        {
                            int[] backup = new int[m_LevelDataFields.Length];
                            m_LevelDataFields.CopyTo(backup, 0);
                            bool hasParsingError = false;

                            for (int i = 0; i < m_LevelDataFields.Length; ++i)
                            {
                                if (!int.TryParse(IDs[i], out m_LevelDataFields[i]))
                                {
                                    hasParsingError = true;
                                    break;
                                }
                            }

                            if (hasParsingError)
                            {
                                m_LevelDataFields = backup;
                            }
                            else
                            {
                                IsCurrentLevelEventLevel = false;
                            }

                        }

                    }
                }

            }
        }

        /// <summary>
        /// Reused result buffer for GetLevelContentList's normal chapters. Each call clears and
        /// refills it.
        /// </summary>
        private List<WorldContent.World.Map.Chapter.Level> m_CacheLevelContentList = new List<WorldContent.World.Map.Chapter.Level>();
        /// <summary>
        /// Reused single-entry request payload for stamina package use. Its first element's
        /// quantity is overwritten on every request.
        /// </summary>
        private List<ConsumptiveItemSchema> m_StaminaItemList = new List<ConsumptiveItemSchema>();

        // The instance of this class
        private static LevelSystem m_Instance;

        // The key is LevelID string.
        private Dictionary<string, LevelStatus> m_LevelStatus = null;

        /// <summary>
        /// Five parts, so the FullLevelID setter takes its normal path and sets every field to 1.
        /// </summary>
        private const string m_DefaultFirstLevel = "1-1-1-1-1";

        /// <summary>
        /// Filled from each ReplyLevelStatus. IsNewChapter compares it with a chapter's first level
        /// ID.
        /// </summary>
        public string m_CurrentProgressID;

        // This class is not constructable.
        private LevelSystem() 
        {
            // Runs the FullLevelID setter, so the five level fields start at 1 and the event flag
            // is false.
            FullLevelID = m_DefaultFirstLevel;
        }

        // Note: At the start point, the LevelSystem server data must be the `invalid` value.
        public static LevelSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Instantiate this manager into the manager list & system list
                    GameObject obj = new GameObject("LevelSystem");
                    // Keeps the manager object, and with it all level state, alive across scene
                    // changes.
                    DontDestroyOnLoad(obj);

                    m_Instance = obj.AddComponent<LevelSystem>();
                    // The status map exists from creation on, so the lookups that index
                    // m_LevelStatus directly do not hit null before the first server reply.
                    m_Instance.m_LevelStatus = new Dictionary<string, LevelStatus>(16);
                    ManagerList.Instance.AddInToList(obj);

                    // From here on, incoming reply groups reach Process.
                    PacketActionManager.Instance.Register(m_Instance);
                }

                return m_Instance;
            }
        }

        #region new ========================================================
        /// <summary>
        /// Must run before UpdateEventLevelItemShownTime. It restores the shown-time map from
        /// PlayerPrefs, and unreadable JSON is swallowed so that play continues with an empty map.
        /// It always returns true.
        /// </summary>
        public bool Initialize()
        {
            if (PlayerPrefs.HasKey(EVENT_LEVEL_ITEM_NEW_KEY))
            {
                string timeString = PlayerPrefs.GetString(EVENT_LEVEL_ITEM_NEW_KEY);
                if (!string.IsNullOrEmpty(timeString))
                {
                    try
                    {
                        m_LastShownTimeMap = Newtonsoft.Json.JsonConvert.DeserializeObject
                            <Dictionary<int, DateTime>>(timeString);
                    }
                    catch
                    {
                    }
                }
            }

            // Covers three cases: no saved key, an empty saved string, and a failed
            // deserialisation. In each one the map ends up empty rather than null.
            if (null == m_LastShownTimeMap)
            {
                m_LastShownTimeMap = new Dictionary<int, DateTime>();
            }

            return true;
        }

        public int Priority
        {
            get
            {
                return PacketActionManager.Process_Priority_LOW;
            }
        }

        /// <summary>
        /// A snapshot taken by CheckAndRecordPreviousLevelCondition for the current level. It holds
        /// whether the difficulty was already cleared, whether the chapter's key requirements are
        /// met, and the neighbouring unlock conditions.
        /// </summary>
        public struct PreviousPlayedLevelStatus
        {
            public bool HasPlayed;
            public bool MatchedKey1;
            public bool MatchedKey2;
            public int UnlockDifficulty;
            public WorldContent.World.ChapterUnlock Previous;
            public WorldContent.World.ChapterUnlock Current;
            public WorldContent.World.ChapterUnlock Next;
        }

        public PreviousPlayedLevelStatus PreviousPlayedStatus;

        /// <summary>
        /// Does nothing when the current LevelID has no status entry, so PreviousPlayedStatus keeps
        /// its earlier values in that case.
        /// </summary>
        public void CheckAndRecordPreviousLevelCondition()
        {
            LevelStatus status;
            if (m_LevelStatus.TryGetValue(LevelID, out status))
            {
                PreviousPlayedStatus.HasPlayed = status.ClearedDifficulties.Contains(Difficulty);

                // The World, Map and Chapter used here come from the current level fields, so the
                // snapshot is only meaningful after the level ID has been set.
                CheckUnlockDifficultyCondition(World, Map, Chapter, Difficulty, out PreviousPlayedStatus.MatchedKey1, 
                    out PreviousPlayedStatus.MatchedKey2, out PreviousPlayedStatus.UnlockDifficulty);

                GetUnlockDifficultyCondition(ContentManager.Instance.GetChapter(World, Map, Chapter), status.UnlockedDifficulty,
                    out PreviousPlayedStatus.Previous, out PreviousPlayedStatus.Current, out PreviousPlayedStatus.Next);
            }
        }


        /// <summary>
        /// Parses "key=value" pairs separated by commas. For example, "UnlockNewChapter=3,Flag"
        /// yields UnlockNewChapter→"3" and Flag→"". Null or empty input gives an empty map, and a
        /// repeated key makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> ExtractCommandValues(string commandString)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(commandString))
            {
                string[] pairs = commandString.Split(',');
                foreach (string str in pairs)
                {
                    string[] keyValue = str.Split('=');
                    if (keyValue.Length > 0)
                    {
                        string key = keyValue[0];
                        string value = string.Empty;
                        if (keyValue.Length > 1)
                        {
                            value = keyValue[1];
                        }

                        ret.Add(key, value);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Handles up to three packet kinds in one group, in this order: full level status, full
        /// event list, then event updates. A group carrying both event kinds therefore rebuilds the
        /// list before the update is applied.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            if (null == group)
            {
                return;
            }

            if (group.Contains<ReplyLevelStatus>())
            {
                // The new-difficulty markers are reloaded from PlayerPrefs on every status reply.
                LoadLevelDifficultyHasNewState();
                // Chapter and map notices are cleared, so they are non-zero only when this reply
                // names them. NewUnlockDifficultyID is not cleared here and keeps its earlier
                // value unless the command is present.
                NewUnlockChapterID = 0;
                NewUnlockMapID = 0;

                ReplyLevelStatus data = group.ReplyPacket<ReplyLevelStatus>();
                m_CurrentProgressID = data.Data.CurrentProgressID;

                // An empty Status string discards all known level status and starts a fresh map.
                // Otherwise existing entries are kept and updated in place below.
                if (null == m_LevelStatus || string.IsNullOrEmpty(data.Data.Status))
                {
                    m_LevelStatus = new Dictionary<string, LevelStatus>(data.Data.PlayedLevels.Count);
                }

                Dictionary<string, string> commands = ExtractCommandValues(data.Data.Status);
                string command_value = string.Empty;
                // Values that are not numbers are ignored and leave the field at its reset value.
                if (commands.TryGetValue("UnlockNewChapter", out command_value))
                {
                    int unlockNewChapter = 0;
                    if (int.TryParse(command_value, out unlockNewChapter))
                    {
                        NewUnlockChapterID = unlockNewChapter;
                    }
                }

                if (commands.TryGetValue("UnlockNewMap", out command_value))
                {
                    int unlockNewMap = 0;
                    if (int.TryParse(command_value, out unlockNewMap))
                    {
                        NewUnlockMapID = unlockNewMap;
                    }
                }

                if (commands.TryGetValue("UnlockNewDifficulty", out command_value))
                {
                    int unlockNewDifficulty = 0;
                    if (int.TryParse(command_value, out unlockNewDifficulty))
                    {
                        NewUnlockDifficultyID = unlockNewDifficulty;
                    }
                }

                for (int index = 0; index < data.Data.PlayedLevels.Count; ++index)
                {
                    LevelStatusSchema schema = data.Data.PlayedLevels[index];

                    LevelStatus status = null;
                    // Known levels are refreshed in place. New level IDs get a fresh LevelStatus,
                    // and its constructor computes the cleared list and the key grouping.
                    if (m_LevelStatus.TryGetValue(schema.ID, out status))
                    {
                        status.UpdateStatus(schema);
                    }
                    else
                    {
                        // this object should be destroyed while the game is changed to another game state.
                        m_LevelStatus.Add(schema.ID, new LevelStatus(schema));
                    }
                }
            }

            if (group.Contains<ReplyEventLevelStatus>())
            {
                ReplyEventLevelStatus data = group.ReplyPacket<ReplyEventLevelStatus>();
                InitEventLevelList(data);
            }

            if (group.Contains<ModifyEventLevelStatus>())
            {
                ModifyEventLevelStatus data = group.ReplyPacket<ModifyEventLevelStatus>();
                UpdateEventLevelList(data);
            }
        }

        /// <summary>
        /// The level status data must exist, after the player has played some levels.
        /// </summary>
        public bool IsCurrentLevelClearedBefore()
        {
            LevelStatus status = null;
            // Looks up the current LevelID, so event levels are keyed as "event_chapter-<n>". It
            // is false when the level has no status entry yet.
            if (m_LevelStatus.TryGetValue(LevelID, out status))
            {
                // Unlocked highest difficulty level.
                return status.ClearedDifficulties.Contains(Difficulty);
            }
            return false;
        }

        // 當解鎖時從伺服器取得參數值
        public int NewUnlockChapterID;
        public int NewUnlockMapID;
        public int NewUnlockDifficultyID;

        /// <summary>
        /// Groups one level's cleared difficulties by the unlock condition whose difficulty band
        /// they fall in, separately for key type 1 and key type 2. Each map is keyed by the
        /// condition's diff.
        /// </summary>
        public class LevelDifficultyKey
        {
            public Dictionary<int, List<int>> ObtainedKey1List { get; private set; }
            public Dictionary<int, List<int>> ObtainedKey2List { get; private set; }

            private List<WorldContent.World.ChapterUnlock> m_UnlockCondition;
            private WorldContent.World.Map.Chapter.Level m_LevelData;

            /// <summary>
            /// The properties are always null at this point, so both dictionaries are created on
            /// every construction.
            /// </summary>
            public LevelDifficultyKey()
            {
                if (null == ObtainedKey1List)
                {
                    ObtainedKey1List = new Dictionary<int, List<int>>();
                }
                if (null == ObtainedKey2List)
                {
                    ObtainedKey2List = new Dictionary<int, List<int>>();
                }
            }

            public WorldContent.World.ChapterUnlock GetUnlockCondition(int difficulty)
            {
                // Difficulty 1 never has an unlock condition. The first entry whose diff matches
                // is returned, and null is returned otherwise.
                if (null != m_UnlockCondition && difficulty > 1)
                {
                    for (int i = 0; i < m_UnlockCondition.Count; ++i)
                    {
                        WorldContent.World.ChapterUnlock condition = m_UnlockCondition[i];
                        if (condition.diff == difficulty)
                        {
                            return condition;
                        }
                    }
                }
                return null;
            }

            public int GetStageContentUnlockKeyType(int difficulty)
            {
                // Difficulty is 1-based and stageList is 0-based. Difficulty 0 or below, or one
                // past the stage count, returns 0.
                int index = difficulty - 1;
                if (null != m_LevelData && m_LevelData.stageList.Count > index)
                {
                    return m_LevelData.stageList[index].unlockKey;
                }

                return 0;
            }

            public void RecordLevelKeys(List<WorldContent.World.ChapterUnlock> unlockCondition, LevelStatus status, WorldContent.World.Map.Chapter.Level levelData)
            {
                // The previous grouping is always cleared, and the new inputs are stored even when
                // the early return below is taken.
                ObtainedKey1List.Clear();
                ObtainedKey2List.Clear();
                m_UnlockCondition = unlockCondition;
                m_LevelData = levelData;

                if (null == unlockCondition || null == status || null == levelData)
                {
                    return;
                }
                
                for (int i = 0; i < unlockCondition.Count; ++i)
                {
                    WorldContent.World.ChapterUnlock hereCondition = unlockCondition[i];
                    // Each condition covers the band from just above the previous condition's diff
                    // up to its own diff. The first band starts at 2. For unlock diffs [3, 5], the
                    // bands are 2–3 and 4–5.
                    WorldContent.World.ChapterUnlock preCondition = (i <= 0) ? null : unlockCondition[i - 1];

                    int minDifficultyMemberCount = (null != preCondition) ? (preCondition.diff + 1) : 2;
                    int maxDifficultyMemberCount = hereCondition.diff;

                    List<int> obtainedKeyType1List = new List<int>();
                    List<int> obtainedKeyType2List = new List<int>();

                    foreach (int clearedDiff in status.ClearedDifficulties)
                    {
                        if (clearedDiff > 1 && clearedDiff >= minDifficultyMemberCount && clearedDiff <= maxDifficultyMemberCount)
                        {
                            // The key type comes from the stage at that difficulty. With cleared
                            // {1, 2, 3, 5} and stage keys 1 at diff 2, 2 at diff 3 and 1 at diff
                            // 5, the result is ObtainedKey1List {3:[2], 5:[5]} and
                            // ObtainedKey2List {3:[3]}.
                            int keyType = levelData.stageList[clearedDiff - 1].unlockKey;
                            switch (keyType)
                            {
                                case 1: obtainedKeyType1List.Add(clearedDiff); break;
                                case 2: obtainedKeyType2List.Add(clearedDiff); break;
                            }
                        }                            
                    }

                    // Empty bands get no entry. Readers must use TryGetValue, and a missing key
                    // means zero keys.
                    if (obtainedKeyType1List.Count > 0)
                    {
                        ObtainedKey1List.Add(maxDifficultyMemberCount, obtainedKeyType1List);
                    }

                    if (obtainedKeyType2List.Count > 0)
                    {
                        ObtainedKey2List.Add(maxDifficultyMemberCount, obtainedKeyType2List);
                    }
                }
            }
        }

        /// <summary>
        /// Progress for one level, keyed in LevelSystem by "World-Map-Chapter-Level". It is built
        /// from and refreshed by LevelStatusSchema.
        /// </summary>
        public class LevelStatus
        {
            public int HighestPlayedDifficulty;
            public List<int> ClearedDifficulties = new List<int>();
            public int UnlockedDifficulty = 1;
            private string m_LevelID;

            public LevelDifficultyKey DifficultyKey;

            public LevelStatus(LevelStatusSchema schema)
            {
                UpdateStatus(schema);
            }

            public void UpdateStatus(LevelStatusSchema schema)
            {
                // A fresh key grouping is created on every update, so stale key groupings never
                // survive a refresh.
                DifficultyKey = new LevelDifficultyKey();
                UnlockedDifficulty = (int)schema.UnlockDifficulty;

                m_LevelID = schema.ID;

                ClearedDifficulties.Clear();
                HighestPlayedDifficulty = 0;
                // Index i of the schema's bool list is difficulty i+1. For example, [true, false,
                // true] gives ClearedDifficulties {1, 3} and HighestPlayedDifficulty 3.
                for (int index = 0; index < schema.ClearedDifficultyList.Count; ++index)
                {
                    bool tempCleared = schema.ClearedDifficultyList[index];
                    int celarDifficultIndex = index + 1;

                    if (tempCleared)
                    {
                        if (celarDifficultIndex > HighestPlayedDifficulty)
                        {
                            HighestPlayedDifficulty = celarDifficultIndex;
                        }

                        ClearedDifficulties.Add(celarDifficultIndex);
                    }
                }

                RecordLevelKeys();
            }

            public void RecordLevelKeys()
            {
                // With nothing above difficulty 1 unlocked or cleared, no key can have been
                // earned, so the grouping stays empty.
                if (UnlockedDifficulty <= 1 || HighestPlayedDifficulty <= 1)
                {
                    return;
                }

                string[] ids = m_LevelID.Split('-');
                // Only IDs with at least four dash-separated parts are handled, which leaves out
                // event IDs like "event_chapter-3". Those parts must be integers, because
                // int.Parse throws otherwise.
                if (ids.Length >= 4)
                {
                    int worldID = int.Parse(ids[0]);
                    int mapID = int.Parse(ids[1]);
                    int chapterID = int.Parse(ids[2]);
                    int levelID = int.Parse(ids[3]);

                    WorldContent.World.Map.Chapter chapter;
                    // Uses the loaded world content. If the chapter or level is not found,
                    // DifficultyKey stays empty.
                    if (LevelSystem.GetChapter(worldID, mapID, chapterID, out chapter))
                    {
                        List<WorldContent.World.ChapterUnlock> unlockCondition = chapter.unlockList;
                        WorldContent.World.Map.Chapter.Level levelData;
                        if (LevelSystem.GetLevel(worldID, mapID, chapterID, levelID, out levelData))
                        {
                            DifficultyKey.RecordLevelKeys(unlockCondition, this, levelData);
                        }
                    }
                }
            }

            public WorldContent.World.ChapterUnlock GetUnlockCondition()
            {
                // Finds the unlock condition for the highest unlocked difficulty, which is the
                // requirement the player is currently working toward.
                return (null == DifficultyKey) ? null : DifficultyKey.GetUnlockCondition(UnlockedDifficulty);
            }

            public int GetStageContentUnlockKeyType(int difficulty)
            {
                return (null == DifficultyKey) ? 0 : DifficultyKey.GetStageContentUnlockKeyType(difficulty);
            }

            /// <summary>
            /// Membership test on the cleared list, using the same 1-based difficulty numbers.
            /// </summary>
            public bool IsCleared(int difficulty)
            {
                for (int i = 0; i < ClearedDifficulties.Count; ++i)
                {
                    if (ClearedDifficulties[i] == difficulty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified chapter has new unlocked condition, which make user playable.
        /// </summary>
        /// <returns><c>true</c> if this instance is new chapter; otherwise, <c>false</c>.</returns>
        /// <param name="chapterID">Chapter ID. e.g., 1-1-1</param>
        public bool IsNewChapter(string chapterID)
        {
            // Expects "World-Map-Chapter". The third part must be an integer, because int.Parse
            // throws otherwise.
            string[] ids = chapterID.Split('-');
            if (ids.Length > 2)
            {
                // 如果ChapterID相同，且Progress  Index第一關，代表剛上一關解鎖
                if (int.Parse(ids[2]) == NewUnlockChapterID && string.Format("{0}-{1}", chapterID, "1").Equals(m_CurrentProgressID))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNewMap(int mapID)
        {
            if (mapID == NewUnlockMapID)
            {
                return true;
            }
            return false;
        }

        public bool HasNewChapter()
        {
            if (NewUnlockChapterID != 0)
            {
                return true;
            }
            return false;
        }

        public bool HasNewMap()
        {
            if (NewUnlockMapID != 0)
            {
                return true;
            }
            return false;
        }

        public bool HasNewDifficulty()
        {
            if (NewUnlockDifficultyID != 0)
            {
                return true;
            }
            return false;
        }
        #endregion
        // End new ====================================================================

        /// <summary>
        /// The level status data must exist, after the player has played some levels.
        /// </summary>
        /// <param name="mapID">Map ID. e.g., 1-1</param>
        public bool CanShowTheMap(string mapID)
        {
            // True if any played level's key begins with mapID, so a map is shown once any of its
            // levels has status. For example, "1-1" matches "1-1-2-3".
            foreach (KeyValuePair<string, LevelStatus> pair in m_LevelStatus)
            {
                if (pair.Key.IndexOf(mapID) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The level status data must exist, after the player has played some levels.
        /// </summary>
        /// <param name="chapterID">Chapter ID. e.g., 1-1-1</param>
        public bool CanShowTheChapter(string chapterID)
        {
            // The same prefix test as CanShowTheMap, applied to a chapter ID such as "1-1-2".
            foreach (KeyValuePair<string, LevelStatus> pair in m_LevelStatus)
            {
                if (pair.Key.IndexOf(chapterID) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The level status data must exist, after the player has played some levels.
        /// </summary>
        /// <param name="levelID">Level ID. e.g., 1-1-1-1</param>
        public bool CanShowTheLevel(string levelID)
        {
            // Exact key match only. Unlike the other lookups it reads through Instance and
            // tolerates a null map.
            return Instance.m_LevelStatus != null && Instance.m_LevelStatus.ContainsKey(levelID);
        }

        public bool TryGetLevelStatus(string levelID, out LevelStatus status)
        {
            status = null;
            // Throws if the status map is null. The map is created in Instance, so that only
            // happens on an instance not made through it.
            return m_LevelStatus.TryGetValue(levelID, out status);
        }

        /// <summary>
        /// Prepares state when the server accepts entry to a level. Null data is ignored. Otherwise
        /// it snapshots the active team, resets analytics, then builds LevelInfo and the monster
        /// setup from the reply.
        /// </summary>
        public void BuildCurrentLevel(ReplyEnterLevelSchema data)
        {
			if( data != null )
			{
                Schema = data;
                BagSystem.Instance.RewardExtraGold = 0;

                CurrentMemberList.Clear();
               	int iIndex = TeamSystem.Instance.ActiveTeamIndex;
				// An active team index outside the team list leaves CurrentMemberList empty rather
				// than throwing.
				if ((iIndex >= 0) && (iIndex < (TeamSystem.Instance.TeamList.Count)))
				{
					for (int i=0; i<TeamSystem.Instance.TeamList[iIndex].MemberCount; i++)
					{
						TeamInfo.MemberInfo tempMemberInfo = TeamSystem.Instance.TeamList[iIndex].GetMemberInfoByMemberIndex(i);
						if (null != tempMemberInfo)
						{
							CurrentMemberList.Add(tempMemberInfo);
						}
					}
				}

				ResetAnalyticsData();

                // Set the current level
                CurrentLevel = new LevelInfo((ReplyEnterLevelSchema)data);
                // Monsters are configured only when LevelInfo found stage content. Otherwise the
                // failure is logged and CurrentLevel still holds the incomplete LevelInfo.
                if (CurrentLevel.StageContent != null)
                {
                    // Prepare monster settings
                    MonsterSystem.Instance.SetupMonsters(CurrentLevel.StageContent.enemyList);
                }
                else
                {
                    Debug.LogError(string.Format("Failed to create a level info: {0}", data.ID));
                }

            }
        }

        /// <summary>
        /// Gets the selected world, map, chapter, level and get the correct content file.
        /// </summary>
        public bool GetCurrentLevel(out WorldContent.World.Map.Chapter.Level outLevel)
        {

            // Event levels are looked up by their number in the event list, and normal levels by
            // the four-level hierarchy.
            if (FullLevelID.Contains(EVENT_CHAPTER))
            {
                int sortOrder;
                outLevel = GetEventLevelContentByID(Level, out sortOrder);
                return (outLevel != null);
            }
            return LevelSystem.GetLevel(World, Map, Chapter, Level, out outLevel);
        }

        /// <summary>
        /// Return the current stage content which contains the monster contents.
        /// </summary>
        public bool GetCurrentStage(out WorldContent.World.Map.Chapter.Level.Stage stage)
        {
            stage = null;
            WorldContent.World.Map.Chapter.Level data;
            // Difficulty is 1-based. Difficulty 2 on a level with three stages returns
            // stageList[1], and difficulty 0 or above the stage count fails with stage null.
            if (GetCurrentLevel(out data) && Difficulty > 0 && data.stageList.Count >= Difficulty)
            {
                stage = data.stageList[Difficulty - 1];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the unlock entry whose diff equals difficulty, and returns it with its neighbours.
        /// For diffs [2, 4, 6] and difficulty 4, previous is 2, current is 4 and next is 6. When no
        /// entry matches, all three stay null.
        /// </summary>
        public void GetUnlockDifficultyCondition(WorldContent.World.Map.Chapter chapter, int difficulty,
            out WorldContent.World.ChapterUnlock previous, out WorldContent.World.ChapterUnlock current, out WorldContent.World.ChapterUnlock next)
        {
            previous = null;
            current = null;
            next = null;
            for (int i = 0; i < chapter.unlockList.Count; ++i)
            {
                if (chapter.unlockList[i].diff == difficulty)
                {
                    if (i > 0)
                    {
                        previous = chapter.unlockList[i - 1];
                    }
                    else
                    {
                        previous = null;
                    }

                    current = chapter.unlockList[i];

                    if (i != chapter.unlockList.Count - 1)
                    {
                        next = chapter.unlockList[i + 1];
                    }
                    else
                    {
                        next = null;
                    }

                    break;
                }
            }   
        }

        /// <summary>
        /// Reads the required amount of each key type from one unlock condition. A missing type
        /// stays 0, and if a type is listed twice, the last amount wins.
        /// </summary>
        public void GetUnlockDifficultyCondition(WorldContent.World.ChapterUnlock condition, out int key1, out int key2)
        {
            key1 = 0;
            key2 = 0;
            if (condition != null)
            {
                foreach (WorldContent.World.ChapterUnlock.ChapterUnlockKey keys in condition.keyList)
                {
                    if (keys.key == 1)
                    {
                        key1 = keys.amount;
                    }
                    else if (keys.key == 2)
                    {
                        key2 = keys.amount;
                    }
                }  
            }
        }

        /// <summary>
        /// Counts the level keys. key(1) and key(2)
        /// </summary>
        /// <param name="worldID">World I.</param>
        /// <param name="mapID">Map I.</param>
        /// <param name="chapterID">Chapter I.</param>
        /// <param name="fromDiff">From diff.</param>
        /// <param name="toDiff">To diff.</param>
        /// <param name="key1">Key1.</param>
        /// <param name="key2">Key2.</param>
        private void GetLevelStatusKeys(int worldID, int mapID, int chapterID, int fromDiff, int toDiff, out int key1, out int key2)
        {
            key1 = 0;
            key2 = 0;

            WorldContent.World.Map.Chapter chapter;

            if (LevelSystem.GetChapter(worldID, mapID, chapterID, out chapter))
            {
                int levelCount = chapter.levelList.Count;
                // Levels are visited in chapter order. The scan stops at the first level with no
                // status or with too low a highest difficulty, so later levels are never counted.
                for (int levelIndex = 0; levelIndex < levelCount; ++levelIndex)
                {
                    string levelID = string.Format("{0}-{1}-{2}-{3}", worldID, mapID, chapter.id, chapter.levelList[levelIndex].id);
                    LevelStatus status;
                    // if this level never be played, skip here.
                    if (!m_LevelStatus.TryGetValue(levelID, out status))
                    {
                        break;
                    }

                    // if this level has never been played by a player, skip the others difficulties.
                    if (status.HighestPlayedDifficulty == 0 || status.HighestPlayedDifficulty < fromDiff)
                    {
                        break;
                    }

                    for (int diffIndex = 0; diffIndex < status.ClearedDifficulties.Count; ++diffIndex)
                    {
                        int diffValue = status.ClearedDifficulties[diffIndex];
                        if (diffValue >= fromDiff && diffValue <= toDiff)
                        {
                            int unlockKey = chapter.levelList[levelIndex].stageList[diffIndex].unlockKey;
                            switch (unlockKey)
                            {
                                case 1:
                                    key1 += 1;
                                    break;
                                case 2:
                                    key2 += 1;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the view unlock condition match the design requirement.
        /// </summary>
        public void CheckUnlockDifficultyCondition(int worldID, int mapID, int chapterID, int difficulty, 
            out bool matchedKey1, out bool matchedKey2, out int unlock_difficulty)
        {
            // Both results stay false, and unlock_difficulty stays -1, when the chapter is
            // missing, when it has no levels, or when any level lacks status.
            matchedKey1 = false;
            matchedKey2 = false;
            unlock_difficulty = -1;

            WorldContent.World.Map.Chapter chapter;

            if (!LevelSystem.GetChapter(worldID, mapID, chapterID, out chapter))
            {
                // 失敗了～～～什麼都不做
                return;
            }

            if (chapter.levelList.Count <= 0)
            {
                return;
            }

            // A chapter with no unlock list has no requirement, so both keys count as met.
            if (chapter.unlockList.Count <= 0)
            {
                matchedKey1 = true;
                matchedKey2 = true;
                return;
            }

            int level_keyType1 = 0;
            int level_keyType2 = 0;
            string chapterID_prefix = string.Format("{0}-{1}-{2}", worldID, mapID, chapter.id);

            for (int i = 0; i < chapter.levelList.Count; ++i)
            {
                string levelID = string.Format("{0}-{1}", chapterID_prefix, chapter.levelList[i].id);
                LevelStatus status = null;
                if (!m_LevelStatus.TryGetValue(levelID, out status))
                {
                    return;
                }

                // The target difficulty is taken from the first level's UnlockedDifficulty and
                // then applied to every level in the chapter.
                if (unlock_difficulty == -1)
                {
                    unlock_difficulty = status.UnlockedDifficulty;
                }

                // Only difficulty 1 is unlocked, so nothing is required. The method returns with
                // both matched flags still false.
                if (unlock_difficulty <= 1)
                {
                    // No any unlock conditions.
                    return;
                }

                List<int> obtainedLevelgList;
                // Adds up, across all levels, the keys earned in the band ending at the target
                // difficulty, as grouped by LevelDifficultyKey.
                if (status.DifficultyKey.ObtainedKey1List.TryGetValue(unlock_difficulty, out obtainedLevelgList))
                {
                    level_keyType1 += obtainedLevelgList.Count;
                }
                if (status.DifficultyKey.ObtainedKey2List.TryGetValue(unlock_difficulty, out obtainedLevelgList))
                {
                    level_keyType2 += obtainedLevelgList.Count;
                }
            }

            int condition_keyType1 = 0;
            int condition_keyType2 = 0;
            for (int index = 0; index < chapter.unlockList.Count; ++index)
            {
                WorldContent.World.ChapterUnlock condition = chapter.unlockList[index];
                // Finds the requirement for the target difficulty. Key types not listed require 0
                // and so always match.
                if (condition.diff == unlock_difficulty)
                {
                    for (int keyIndex = 0; keyIndex < condition.keyList.Count; ++keyIndex)
                    {
                        WorldContent.World.ChapterUnlock.ChapterUnlockKey key = condition.keyList[keyIndex];
                        if (key.key == 1)
                        {
                            condition_keyType1 = key.amount;
                        }
                        else if (key.key == 2)
                        {
                            condition_keyType2 = key.amount;
                        }
                    }
                }
            }

            // For example, three levels each holding one type-1 key give 3, which meets a
            // requirement of 3 but not 4.
            matchedKey1 = level_keyType1 >= condition_keyType1;
            matchedKey2 = level_keyType2 >= condition_keyType2;
        }

        /// <summary>
        /// Counts the keys obtained toward the chapter's current unlock difficulty, using the same
        /// walk as CheckUnlockDifficultyCondition. If a later level lacks status, the counts
        /// gathered so far are left in the outputs.
        /// </summary>
        public void GetNowKeyAmount(int worldID, int mapID, int chapterID, out int obtained_key1, out int obtained_key2)
        {
            obtained_key1 = 0;
            obtained_key2 = 0;
            WorldContent.World.Map.Chapter chapter;

            if (!LevelSystem.GetChapter(worldID, mapID, chapterID, out chapter))
            {
                // 失敗了～～～什麼都不做
                return;
            }

            if (chapter.levelList.Count <= 0)
            {
                return;
            }

            // Chapters without unlock conditions report zero keys.
            if (chapter.unlockList.Count <= 0)
            {
                return;
            }

            int unlock_difficulty = -1;
            string chapterID_prefix = string.Format("{0}-{1}-{2}", worldID, mapID, chapter.id);

            for (int i = 0; i < chapter.levelList.Count; ++i)
            {
                string levelID = string.Format("{0}-{1}", chapterID_prefix, chapter.levelList[i].id);
                LevelStatus status = null;
                if (!m_LevelStatus.TryGetValue(levelID, out status))
                {
                    return;
                }

                if (unlock_difficulty == -1)
                {
                    unlock_difficulty = status.UnlockedDifficulty;
                }

                if (unlock_difficulty <= 1)
                {
                    // No any unlock conditions.
                    return;
                }

                List<int> obtainedLevelgList;
                if (status.DifficultyKey.ObtainedKey1List.TryGetValue(unlock_difficulty, out obtainedLevelgList))
                {
                    obtained_key1 += obtainedLevelgList.Count;
                }
                if (status.DifficultyKey.ObtainedKey2List.TryGetValue(unlock_difficulty, out obtainedLevelgList))
                {
                    obtained_key2 += obtainedLevelgList.Count;
                }
            }
        }

        /// <summary>
        /// Gets the world. Return TRUE if success.
        /// </summary>
        public static bool GetWorld(int worldID, out WorldContent.World outWorld)
        {
            // All four lookups walk the world content in order and take the first ID match. Each
            // returns false with a null result if content is not loaded or nothing matches.
            WorldContent content = ContentManager.Instance.GetWorldContent();
            if (content != null)
            {
                foreach (WorldContent.World world in content.worldList)
                {
                    if (world.id == worldID)
                    {
                        outWorld = world;
                        return true;
                    }
                }
            }

            outWorld = null;
            return false;
        }

        /// <summary>
        /// Gets the map. Return TRUE if success.
        /// </summary>
        public static bool GetMap(int worldID, int mapID, out WorldContent.World.Map outMap)
        {
            WorldContent.World world;
            // Each lookup builds on the one above it, so a missing world also makes map, chapter
            // and level lookups fail.
            if (GetWorld(worldID, out world))
            {
                foreach (WorldContent.World.Map map in world.mapList)
                {
                    if (map.id == mapID)
                    {
                        outMap = map;
                        return true;
                    }
                }
            }

            outMap = null;
            return false;
        }

        /// <summary>
        /// Gets the chapter. Return TRUE if success.
        /// </summary>
        public static bool GetChapter(int worldID, int mapID, int chapterID, out WorldContent.World.Map.Chapter outChapter)
        {
            WorldContent.World.Map map;
            if (GetMap(worldID, mapID, out map))
            {
                foreach (WorldContent.World.Map.Chapter chapter in map.chapterList)
                {
                    if (chapter.id == chapterID)
                    {
                        outChapter = chapter;
                        return true;
                    }
                }
            }

            outChapter = null;
            return false;
        }

        /// <summary>
        /// Gets the level. Return TRUE if success.
        /// </summary>
        public static bool GetLevel(int worldID, int mapID, int chapterID, int levelID, out WorldContent.World.Map.Chapter.Level outLevel)
        {
            WorldContent.World.Map.Chapter chapter;
            if (GetChapter(worldID, mapID, chapterID, out chapter))
            {
                foreach (WorldContent.World.Map.Chapter.Level level in chapter.levelList)
                {
                    if (level.id == levelID)
                    {
                        outLevel = level;

                        return true;
                    }
                }
            }

            outLevel = null;
            return false;
        }

        #region Level Analytics
        /// <summary>
        /// Per-play statistics. Reset at level build, PlayTime and combo totals accumulate during
        /// play, and CalculateData derives the average.
        /// </summary>
        public class AnalyticsLevelData
        {
            public float PlayTime;
            public int MaxCombo;
            public int TotalCombo;
            public int ComboCounter;
            public float AverageCombo;

            public AnalyticsLevelData()
            {

            }

            public void Reset()
            {
                PlayTime = 0f;
                MaxCombo = 0;
                TotalCombo = 0;
                ComboCounter = 0;
                AverageCombo = 0f;
            }

            public void CalculateData()
            {
                if (ComboCounter > 0)
                {
                    // For example, TotalCombo 30 over ComboCounter 4 gives 7.5. With no combos
                    // recorded, the average keeps its reset value of 0.
                    AverageCombo = (float)TotalCombo / (float)ComboCounter;
                }
            }
        }

        /// <summary>
        /// Called from BuildCurrentLevel. It creates the data on first use, so UpdateLevelData and
        /// UpdateComboRecords do nothing before any level has been built.
        /// </summary>
        protected void ResetAnalyticsData()
        {
            if (m_AnalyticsLevelData == null)
            {
                m_AnalyticsLevelData = new AnalyticsLevelData();
            }

            if (m_AnalyticsLevelData != null)
            {
                m_AnalyticsLevelData.Reset();
            }
        }

        public void UpdateLevelData()
        {
            if (m_AnalyticsLevelData != null)
            {
                // Adds the game-play delta, so it is meant to be called once per gameplay tick.
                m_AnalyticsLevelData.PlayTime += GamePlaySettings.Instance.GetGamePlayDeltaTime();
            }
        }

        /// <summary>
        /// Each call counts as one combo event. MaxCombo keeps the largest single value, and
        /// TotalCombo sums all values for the average.
        /// </summary>
        public void UpdateComboRecords(int comboCount)
        {
            if (m_AnalyticsLevelData != null)
            {
                if (comboCount > m_AnalyticsLevelData.MaxCombo)
                {
                    m_AnalyticsLevelData.MaxCombo = comboCount;
                }
                m_AnalyticsLevelData.ComboCounter += 1;
                m_AnalyticsLevelData.TotalCombo += comboCount;
            }
        }

        public AnalyticsLevelData GetAnalyticsLevelData()
        {
            return m_AnalyticsLevelData;
        }

        /// <summary>
        /// Stays null until ResetAnalyticsData runs. GetAnalyticsLevelData can therefore return
        /// null.
        /// </summary>
        private AnalyticsLevelData m_AnalyticsLevelData;
        #endregion

        #region Validation
        /// <summary>
        /// Checks in a fixed order: bag space, crystal, gold, then stamina. Only the first failing
        /// check is handled. succeedCallback runs only when every check passes, or after the
        /// stamina advertisement path.
        /// </summary>
        public void ValidateToEnterLevel(int stamina, int gold, int crystal, string levelID,
            MessageBoxComponent.HandleOKEvent succeedCallback, MessageBoxComponent.HandleOKEvent failedCallback)
        {
            if (BagSystem.Instance.BagInfoObject.IsFull)
            {
                // When the bag can still grow and an advertisement is available, the player may
                // watch one. Validation then runs again from the start with the same arguments.
                if (!BagSystem.Instance.BagInfoObject.IsReachedBagLimitSize &&
                    AdvertisementSystem.Instance.IsAvailableToShowAdvertisement(AdvertisementSystem.AdvertisementType.ExpandBagSlots))
                {
                    UIUtility.ShowStoreYesNoPage("id_ad_bag_full_title", string.Empty, "BagbuyContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, delegate()
                    {
                        AdvertisementSystem.Instance.ShowAdvertisement(AdvertisementSystem.AdvertisementType.ExpandBagSlots, delegate()
                        {
                            ValidateToEnterLevel(stamina, gold, crystal, levelID, succeedCallback, failedCallback);
                        }, string.Empty);
                    }, null,
                    SSLocalization.Instance.GetString("id_ad_bag_button_text"), MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_ADVERTISEMENT, OnExpandBagSlotMessageBoxCreatedCallback);
                }
                else
                {
                    UIUtility.ShowOKPage("id_bag_full_title", "id_bag_full_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
            }
            else if ((long)BagSystem.Instance.Crystal < crystal)
            {
                UIUtility.ShowOKPage("id_gacha_crystal_failded_title", "id_gacha_crystal_failded_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else if ((long)BagSystem.Instance.Gold < gold)
            {
                UIUtility.ShowOKPage("id_not_enough_gold_title", "id_not_enough_gold_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else if (PlayerSystem.Instance.Stamina < stamina)
            {
                int required_stamina_package = 0;
                ConsumptiveItemInfo info = null;
                // Asks the bag for the first stamina item usable to cover the requirement, along
                // with how many of it are needed.
                required_stamina_package = BagSystem.Instance.BagInfoObject.GetFirstUsableStaminaInfo(stamina, out info);
                if (required_stamina_package > 0 && null != info)
                {
                    // If the player holds too few packages, this branch does nothing and execution
                    // continues to the stamina purchase below. The advertisement branch is not
                    // tried, because it is an else-if of the outer check.
                    if (info.Quantity >= required_stamina_package)
                    {
                        string stamina_unit_string = (required_stamina_package <= 1) ?
                            SSLocalization.Instance.GetString("CURRENCY_STAMINA_PACKAGE") : 
                            SSLocalization.Instance.GetString("CURRENCY_STAMINA_PACKAGES");
                        UIUtility.ShowStoreYesNoPage("id_use_stamina_package_title", string.Empty, null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, delegate()
                        {
                            // The single-entry list is reused: it is created on first use, and
                            // afterwards only its quantity changes.
                            if (m_StaminaItemList.Count == 0)
                            {
                                ConsumptiveItemSchema tempItem = new ConsumptiveItemSchema();
                                tempItem.ID = 1;
                                tempItem.Qty = required_stamina_package;
                                m_StaminaItemList.Add(tempItem);
                            }
                            else
                            {
                                m_StaminaItemList[0].Qty = required_stamina_package;
                            }

                            ServerConnection connection = ServerConnection.CreateServerConnectionUI(
                                new RequestUseStaminaPackage(m_StaminaItemList),
                                null,
                                true);

                            if (null != connection)
                            {
                                int retry_counter = 0;
                                // A connection failure is retried only for error IDs of 0 or
                                // below.
                                connection.CanConnectionFailedRetryHandler = delegate(int errorID)
                                {
                                    return (errorID <= 0);
                                };

                                // The counter is shared by this connection's timeouts: the first
                                // and second return true, and the third returns false, so at most
                                // two timeout retries happen.
                                connection.CanTimeOutRetryHandler = delegate()
                                {
                                    ++retry_counter;
                                    return retry_counter < 3;
                                };

                                connection.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                                {
                                    messageboxOption.heading = string.Empty;
                                };

                                connection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
                                {
                                    // The message shows packages used times the item's value. For
                                    // example, 2 packages of 50 report 100. Dismissing it runs
                                    // failedCallback, so entry is not retried automatically.
                                    UIUtility.ShowOKPage("id_stamina_has_recovered_title", string.Format(SSLocalization.Instance.GetString("id_stamina_has_recovered_content"), 
                                        required_stamina_package * info.ItemValue), failedCallback, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
                                };
                            }

                        }, null, required_stamina_package.ToString(), MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_STAMINA_PACKAGE, 
                            (messageBoxComponent) =>
                            {
                                messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                                messageBoxComponent.SetContentText(string.Format(SSLocalization.Instance.GetString("id_use_stamina_package_content"),
                                    required_stamina_package * info.ItemValue, required_stamina_package, stamina_unit_string));
                            });

                        // Leaves without reaching the purchase fallback below, because the
                        // confirmation box has taken over.
                        return;
                    }
                }
                else if (AdvertisementSystem.Instance.IsAvailableToShowAdvertisement(AdvertisementSystem.AdvertisementType.IncreaseStamina))
                {
                    UIUtility.ShowStoreYesNoPage("id_ad_stamina_not_enough_title", "id_ad_stamina_not_enough_content", string.Empty, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, delegate()
                    {
                        AdvertisementSystem.Instance.ShowAdvertisement(AdvertisementSystem.AdvertisementType.IncreaseStamina, delegate()
                        {
                            // After the advertisement, the level is entered directly without
                            // checking stamina again.
                            HandleValidateEnterLevelSucceed(succeedCallback);
                        }, string.Format("{0}\"level\":\"{1}\"{2}", "{", levelID, "}"));
                    }, null,
                    SSLocalization.Instance.GetString("id_ad_stamina_button_text"), MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_ADVERTISEMENT, null);
                    return;
                }
                     
                int requiredPackageCount = 0;
                if (PlayerSystem.Instance.MaxStamina > 0)
                {
                    // The number of store packs needed is the ceiling of the shortfall divided by
                    // MaxStamina. For example, needing 25 with 10 on hand and a max of 10 gives
                    // (25−10−1)/10+1 = 2. With a MaxStamina of 0 the count passed is 0.
                    requiredPackageCount = ((stamina - PlayerSystem.Instance.Stamina - 1) / PlayerSystem.Instance.MaxStamina) + 1;
                }
                StoreSystem.Instance.BuyStamina(StoreStaminaProduct.DefaultProduct, failedCallback, requiredPackageCount);
            }
            else
            {
                HandleValidateEnterLevelSucceed(succeedCallback);
            }
        }

        /// <summary>
        /// Fills the bag-expansion box text with three values: the current capacity, the capacity
        /// after expansion, and the increment. For example, 50 and 10 give "50", "60" and "+10".
        /// </summary>
        void OnExpandBagSlotMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
            GameObject contentObject = messageBoxComponent.GetContentGameObject();
            if (null != contentObject)
            {
                TextModifyComponent textComponent = contentObject.GetComponent<TextModifyComponent>();
                if (null != textComponent)
                {
                    textComponent.SetText(new string[]{
                        BagSystem.Instance.CurrentBagCapacity.ToString(),
                        (BagSystem.Instance.CurrentBagCapacity + BagSystem.Instance.BagInfoObject.BagSlotSize).ToString(),
                        "+" + BagSystem.Instance.BagInfoObject.BagSlotSize.ToString()
                        });

                }
            }
        }

        private void HandleValidateEnterLevelSucceed(MessageBoxComponent.HandleOKEvent succeedCallback)
        {
            // The unlock notices are cleared only when there is a callback to run, so a null
            // callback leaves them in place.
            if (null != succeedCallback)
            {
                NewUnlockChapterID = 0;
                NewUnlockDifficultyID = 0;
                NewUnlockMapID = 0;
                succeedCallback();
            }
        }
        #endregion

        #region Get Level Content
        /// <summary>
        /// Event chapters return the shared event list. A normal "World-Map-Chapter" ID returns the
        /// chapter's levels that have status, from last to first. It returns null when the ID is
        /// malformed or the chapter is missing.
        /// </summary>
        public List<WorldContent.World.Map.Chapter.Level> GetLevelContentList(string chapterID)
        {
            if (IsEventChapter(chapterID))
            {
                return GetCurrentEventLevelContentList();
            }

            string[] ids = chapterID.Split('-');
            if (ids.Length >= 3)
            {
                int[] iDs = new int[3];
                for (int i = 0; i < 3; ++i)
                {
                    if (!int.TryParse(ids[i], out iDs[i]))
                    {
                        return null;
                    }
                }

                WorldContent.World.Map.Chapter chapter;
                if (!GetChapter(iDs[0], iDs[1], iDs[2], out chapter))
                {
                    return null;
                }

                m_CacheLevelContentList.Clear();
                for (int levelIndex = chapter.levelList.Count - 1; levelIndex >= 0; --levelIndex)
                {
                    WorldContent.World.Map.Chapter.Level tempLevel = chapter.levelList[levelIndex];
                    if (tempLevel != null)
                    {
                        // The status key is built from the chapterID string as passed, so that
                        // string must match the form used for status keys.
                        string tempLevelID = string.Format("{0}-{1}", chapterID, tempLevel.id);
                        LevelStatus status;

                        if (LevelSystem.Instance.TryGetLevelStatus(tempLevelID, out status))
                        {
                            m_CacheLevelContentList.Add(tempLevel);
                        }
                    }
                }
                // This is the shared cache, and the next call for any chapter overwrites it.
                return m_CacheLevelContentList;
            }

            return null;
        }

        // Get gold and stamina cost.
        public static bool GetCost(WorldContent.World.Map.Chapter.Level.Stage stage, int difficulty, string prefix,
                                out int stamina, out int gold, out int crystal)
        {
            stamina = 0;
            gold = 0;
            // Crystal is always taken directly from the stage, and is 0 when there is no stage.
            crystal = (stage != null) ? stage.costCrystal : 0;

            if (stage == null)
            {
                return false;
            }

            // Stamina cost
            if (stage.costStamina < 0)
            {
                float diffHPParam = Formula.HPDifficultyParam(stage.diff);
                float diffATKParam = Formula.AttackDifficultyParam(stage.diff);

                // A non-empty prefix selects an alternative formula key, for example prefix +
                // "StageEntryStaminaCost".
                string staminaKey = (!string.IsNullOrEmpty(prefix)) ? prefix + "StageEntryStaminaCost" : "StageEntryStaminaCost";
                string staminaFormula = ContentManager.Instance.GetConfigFormula(staminaKey);
                if (string.IsNullOrEmpty(staminaFormula))
                {
                    return false;
                }

                ContentFormulaParser staminaParser = new ContentFormulaParser(staminaFormula);
                Dictionary<string, float> staminaParam = new Dictionary<string, float>();
                staminaParam["$diffHP"] = diffHPParam;
                staminaParam["$diffATK"] = diffATKParam;

                int calStamina = (int)staminaParser.GetValue(staminaParam);
                // Stages flagged with staminaLimit are capped at the world-wide limit. For
                // example, a computed 40 with a limit of 30 gives 30.
                if (stage.staminaLimit && ContentManager.Instance.GetWorldContent().staminaLimit < calStamina)
                {
                    stamina = ContentManager.Instance.GetWorldContent().staminaLimit;
                }
                else
                {
                    stamina = calStamina;
                }
            }
            else
            {
                stamina = stage.costStamina;
            }

            // Gold Cost
            if (stage.costGold < 0)
            {
                string goldKey = (!string.IsNullOrEmpty(prefix)) ? prefix + "StageEntryFee" : "StageEntryFee";
                string goldFormula = ContentManager.Instance.GetConfigFormula(goldKey);
                if (string.IsNullOrEmpty(goldFormula))
                {
                    return false;
                }

                ContentFormulaParser goldParser = new ContentFormulaParser(goldFormula);
                Dictionary<string, float> goldParam = new Dictionary<string, float>();
                goldParam["$difficulty"] = difficulty;
                // The gold formula uses the stamina worked out above, so stamina must be computed
                // first.
                goldParam["$stamina"] = stamina;
                gold = (int)goldParser.GetValue(goldParam);
            }
            else
            {
                gold = stage.costGold;
            }

            return true;
        }
        #endregion

        #region music
        /// <summary>
        /// Looks up a level sound entry by ID. The result is an empty name with delay 0 when the ID
        /// is not found or the content is not loaded.
        /// </summary>
        public string GetMusicNameByID(int id, out float delay)
        {
            delay = 0.0f;
            WorldContent content = ContentManager.Instance.GetWorldContent();
            if (content != null)
            {
                for (int i = 0; i < content.levelSoundList.Count; ++i)
                {
                    WorldContent.LevelSound soundInfo = content.levelSoundList[i];
                    if (soundInfo.id == id)
                    {
                        delay = soundInfo.delay;
                        return soundInfo.filename;
                    }
                }
            }
            return string.Empty;
        }
        #endregion

        #region NewDifficulty
        /// <summary>
        /// IDs of chapters that still carry a new-difficulty marker. They are saved to PlayerPrefs
        /// as one comma-joined string under m_HasNewDifficultyKey.
        /// </summary>
        private List<string> m_HasNewDifficultyChapters = new List<string>();
        readonly string m_HasNewDifficultyKey = "LevelSystem_NewDifficulty";

        public void LoadLevelDifficultyHasNewState()
        {
            Debug.Log("Load Chapter!!!!!!!!!!!!");
            // The list is replaced only when a saved value exists. Otherwise the in-memory list is
            // kept. Repeated IDs in the saved string are dropped.
            if (PlayerPrefs.HasKey(m_HasNewDifficultyKey))
            {
                m_HasNewDifficultyChapters.Clear();
                string dataInfo = PlayerPrefs.GetString(m_HasNewDifficultyKey);
                string[] chapterIDdataList = dataInfo.Split(',');
                foreach (string chapterID in chapterIDdataList)
                {
                    if (m_HasNewDifficultyChapters.Contains(chapterID) == false)
                    {
                        m_HasNewDifficultyChapters.Add(chapterID);
                    }
                }
            }
        }

        public bool GetHasNewDifficultyByChaptersID(string chapterID)
        {
            return m_HasNewDifficultyChapters.Contains(chapterID);
        }

        /// <summary>
        /// Removing a marker, like adding one below, saves to PlayerPrefs at once, but only when
        /// the list actually changed.
        /// </summary>
        public void SetChaptersWithoutNewDifficulty(string chapterID)
        {
            if (m_HasNewDifficultyChapters.Contains(chapterID))
            {
                m_HasNewDifficultyChapters.Remove(chapterID);
                SaveHasNewDifficultyState();
            }
        }

        public void SetChaptersNewDifficulty(string chapterID)
        {
            if (m_HasNewDifficultyChapters.Contains(chapterID) == false)
            {
                m_HasNewDifficultyChapters.Add(chapterID);
                SaveHasNewDifficultyState();
            }
        }

        public void SaveHasNewDifficultyState()
        {
            string data = string.Empty;
            // Joins the IDs with commas and no trailing comma. For example, ["1-1-1", "1-1-2"]
            // becomes "1-1-1,1-1-2", which LoadLevelDifficultyHasNewState splits back apart.
            for (int index = 0; index < m_HasNewDifficultyChapters.Count; index++)
            {
                if (index == m_HasNewDifficultyChapters.Count - 1)
                {
                    data += m_HasNewDifficultyChapters[index].ToString();
                }
                else
                {
                    data += m_HasNewDifficultyChapters[index].ToString() + ",";
                }
            }
            PlayerPrefs.SetString(m_HasNewDifficultyKey, data);
            PlayerPrefs.Save();
        }
        #endregion
    }
}
