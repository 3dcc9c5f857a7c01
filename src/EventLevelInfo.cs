/*
 * Holds the client-side state of one event level: its ID, display key, end time, per-difficulty
 * finished counts and the time schedules that decide when it is open. Init copies a schema record,
 * looks up the level content and its sort order, builds the schedule list from that content's
 * schedule, then runs CheckSchedule once. CheckSchedule picks the first schedule active now; when
 * that choice changes it may reset the counts, marks the level system's event list dirty and
 * invokes NotifyEventChangedHandler. IsInSchedule, IsNew and GetRemainTimeString read the schedule
 * chosen by the last CheckSchedule call, so they only change when it is called again.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [Serializable]
    public class EventLevelInfo
    {
        private int m_EventLevelID;
        private int m_SortOrder;
        private string m_EventLevelIDString;
        private DateTime? m_EndTime;

        /// <summary>
        /// Finished counts indexed by difficulty; refilled from the schema in Init and zeroed by
        /// CheckSchedule when a new schedule period starts after the stored end time has passed.
        /// </summary>
        private List<int> m_DifficultyFinishedCountList = new List<int>();

        private List<ProductSchedule> m_ScheduleList = new List<ProductSchedule>();
        /// <summary>
        /// Null when no schedule entry is active at the last check.
        /// </summary>
        private ProductSchedule m_CurrentSchedule;

        private WorldContent.World.Map.Chapter.Level m_LevelContent;

        public EventLevelInfo()
        {
        }

        public int EventLevelID
        {
            get
            {
                return m_EventLevelID;
            }
        }

        public string EventLevelIDString
        {
            get
            {
                return m_EventLevelIDString;
            }
        }

        public bool IsScheduled { get; private set; }

        public bool IsInSchedule
        {
            // Unscheduled levels always count as in schedule; scheduled ones only while the last
            // CheckSchedule found an active entry.
            get { return !IsScheduled || m_CurrentSchedule != null; }
        }

        public bool IsNew
        {
            get
            {
                if (IsScheduled)
                {
                    if (IsInSchedule && LevelSystem.Instance.IsEventLevelItemNew(EventLevelID, m_CurrentSchedule))
                    {
                        return true;
                    }
                }
                else
                {
                    if (LevelSystem.Instance.IsNonScheduledEventItemNew(EventLevelID))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public WorldContent.World.Map.Chapter.Level LevelContent
        {
            get
            {
                return m_LevelContent;
            }
        }

        public int SortOrder
        {
            get { return m_SortOrder; }
        }

        public Action<ProductSchedule> NotifyEventChangedHandler;

        public bool Init(EventLevelSchema data)
        {
            m_EventLevelID = data.ID;
            // For an ID of 12 this gives the event chapter constant, a dash, then 12.
            m_EventLevelIDString = string.Format("{0}-{1}", LevelSystem.EVENT_CHAPTER, data.ID);

            m_EndTime = UIUtility.GetDateFromString(data.EndTime);

            m_DifficultyFinishedCountList.Clear();
            m_DifficultyFinishedCountList.AddRange(data.DifficultyFinishedCountList);

            m_LevelContent = LevelSystem.Instance.GetEventLevelContentByID(m_EventLevelID, out m_SortOrder);
            if (m_LevelContent != null && m_LevelContent.schedule != null)
            {
                // IsScheduled keeps its default false if the content or its schedule is missing.
                IsScheduled = m_LevelContent.schedule.timeEnabled;
            }
            // GenerateSchedule must fill m_ScheduleList before CheckSchedule scans it.
            GenerateSchedule();
            CheckSchedule();

            return true;
        }

        public void CheckSchedule()
        {
            ProductSchedule oldSchedule = m_CurrentSchedule;
            m_CurrentSchedule = null;

            if (m_ScheduleList != null)
            {
                for (int i = 0; i < m_ScheduleList.Count; ++i)
                {
                    // The first active entry in list order wins, even if several overlap.
                    if (m_ScheduleList[i] != null && m_ScheduleList[i].IsInScheduleNow())
                    {
                        m_CurrentSchedule = m_ScheduleList[i];
                        break;
                    }
                }
            }

            if (m_CurrentSchedule != oldSchedule)
            {
                if (m_CurrentSchedule != null)
                {
                    // If the stored end time has already passed, a new period has begun: the end
                    // time moves to the new schedule's due date and every difficulty count drops
                    // to 0. A null end time skips this reset.
                    if (m_EndTime != null && m_EndTime <= ServerTimeSystem.CurrentServerTime)
                    {
                        m_EndTime = m_CurrentSchedule.DueDateTime;
                        for (int i = 0; i < m_DifficultyFinishedCountList.Count; ++i)
                        {
                            m_DifficultyFinishedCountList[i] = 0;
                        }
                    }
                }

                // Runs on every change of the chosen schedule, including a change to null.
                LevelSystem.Instance.IsEventLevelListDirty = true;
                if (NotifyEventChangedHandler != null)
                {
                    NotifyEventChangedHandler(m_CurrentSchedule);
                }
            }
        }

        public string GetRemainTimeString()
        {
            if (m_CurrentSchedule != null)
            {
                return m_CurrentSchedule.GetRemainTimeString();
            }
            return StoreSystem.DEFAULT_TIME_SPAN;
        }

        public int GetFinishedCountByDifficulty(int difficulty)
        {
            // The index must fit both the counts list and the content's stage list; with 3 counts
            // and 2 stages, difficulty 2 returns -1.
            if (difficulty >= 0 && difficulty < m_DifficultyFinishedCountList.Count &&
                m_LevelContent != null && difficulty < m_LevelContent.stageList.Count)
            {
                return m_DifficultyFinishedCountList[difficulty];
            }
            // Also returned when the level content is null.
            return -1;
        }

        /// <summary>
        /// Finds the earliest start time at or after the current server time across all schedules,
        /// or null if none lies ahead; a schedule already running has a past start and is skipped.
        /// </summary>
        public DateTime? GetNextScheduleDateTime()
        {
            DateTime? nextDateTime = null;

            for (int i = 0; i < m_ScheduleList.Count; ++i)
            {
                if (m_ScheduleList[i] != null)
                {
                    DateTime time = m_ScheduleList[i].StartDateTime;
                    if (time >= ServerTimeSystem.CurrentServerTime)
                    {
                        if (nextDateTime == null || time < nextDateTime)
                        {
                            nextDateTime = time;
                        }
                    }
                }
            }

            return nextDateTime;
        }

        private void GenerateSchedule()
        {
            if (m_LevelContent != null && m_LevelContent.schedule != null)
            {
                // Without content or a schedule nothing is generated and the list stays as it is.
                ScheduleUtility.GenerateSchedule(m_LevelContent.schedule, m_ScheduleList);
            }
        }
    }
}
