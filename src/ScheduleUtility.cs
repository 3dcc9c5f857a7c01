/*
 * Expands a repeating TimeSchedule into concrete time slots that fall within the next 24 hours,
 * writing them into the caller's list. The list is cleared and refilled only when the schedule is
 * enabled and time-enabled; otherwise it is left untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class ScheduleUtility : MonoBehaviour
    {
        private static readonly int m_DaySeconds = 24 * 60 * 60;
        private static readonly DateTime m_UnixTime = new DateTime(1970, 1, 1);

        public static void GenerateSchedule(TimeSchedule schedule, List<ProductSchedule> scheduleList)
        {
            if (schedule != null && schedule.enabled && schedule.timeEnabled && scheduleList != null)
            {
                scheduleList.Clear();

                // Clamping to at least one second keeps the divisions below from dividing by zero.
                int sectionTime = Mathf.Max(schedule.repeatInterval, 1);

                // A non-positive repeatCount covers one day. For example, an interval of 3600
                // gives 86400 / 3600 + 1 = 25 slots.
                int totalCount = (schedule.repeatCount <= 0) ? m_DaySeconds / sectionTime + 1 : schedule.repeatCount;

                DateTime intervalStartTime = m_UnixTime.AddSeconds(schedule.startTime);
                DateTime intervalEndTime = intervalStartTime.AddSeconds(totalCount * sectionTime);
                DateTime utcNow = DateTime.UtcNow;
                DateTime utcUpdateTime = utcNow.AddSeconds(m_DaySeconds);
                // Slots are produced only if the whole run starts within the next 24 hours and has
                // not already ended.
                if (intervalStartTime <= utcUpdateTime && intervalEndTime > utcNow)
                {
                    TimeSpan ts = utcNow.Subtract(intervalStartTime);
                    int offset = 0;

                    if (ts.TotalSeconds > 0)
                    {
                        // 找到目前的 offset
                        int passedSeconds = Convert.ToInt32(ts.TotalSeconds);
                        // Skips slots that have already started. For example, a start 7300 seconds
                        // ago with a 3600 interval gives offset 2, so the current slot, which
                        // began 7200 seconds after the start, is the first one kept.
                        offset = passedSeconds / sectionTime;
                        totalCount -= offset;
                    }

                    for (int i = 0; i < totalCount; i++)
                    {
                        DateTime sectionStartTime = intervalStartTime.AddSeconds(sectionTime * (offset + i));
                        // Slots starting more than 24 hours from now are left for a later call.
                        if (sectionStartTime > utcUpdateTime)
                        {
                            break;
                        }

                        DateTime sectionEndTime = sectionStartTime.AddSeconds(schedule.duration);
                        ProductSchedule productSchedule = new ProductSchedule(sectionStartTime, sectionEndTime, true);
                        scheduleList.Add(productSchedule);
                    }
                }
            }
        }
    }
}
