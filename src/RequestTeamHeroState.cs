/*
 * Builds request 0x0501, which sets one hero's class in a team and can also set an equipment list.
 * Both constructors copy values from the member at construction, and GetPacketData serializes the
 * result.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Request Set Team 
    /// </summary>
    public class RequestTeamHeroState : RequestPacket
    {
        /// <summary>
        /// Whatever a constructor leaves unset keeps the schema's default values.
        /// </summary>
        RequestTeamHeroStateSchema m_Data = new RequestTeamHeroStateSchema();

        /// <summary>
        /// 팀 정보 변경(직업)
        /// </summary>
        public RequestTeamHeroState(int teamID, TeamInfo.MemberInfo teamMemeber)
        {
            // If the member is null, nothing is filled in, yet the request can still be sent with
            // default values.
            if (null != teamMemeber)
            {
                m_Data.TeamID = teamID;
                // A member whose CurrentClassInfo or Info is null fails here.
                m_Data.ClassItemID = teamMemeber.CurrentClassInfo.ItemID;
                m_Data.HeroItemID = teamMemeber.Info.ItemID;
            }
        }
        /// <summary>
        /// 팀 정보 변경(직업, 장비 세트)
        /// </summary>
        public RequestTeamHeroState(int teamID, TeamInfo.MemberInfo teamMemeber, List<UInt64> eqGUIDList)
        {
            // The member is checked before the list is touched, so a null member skips both the
            // IDs and the equipment.
            if (null != teamMemeber)
            {
                m_Data.TeamID = teamID;
                m_Data.ClassItemID = teamMemeber.CurrentClassInfo.ItemID;
                m_Data.HeroItemID = teamMemeber.Info.ItemID;

                // This only runs for a non-null member. A null list fails here, and the GUIDs are
                // appended in order, with duplicates kept.
                for (int i = 0; i < eqGUIDList.Count; ++i)
                {
                    m_Data.EquipmentGUIDList.Add(eqGUIDList[i]);
                }
            }
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestTeamHeroStateSchema>(m_Data);
        }
        
        protected override uint GetPacketID()
        {
            return 0x0501;
        }
    }
}
