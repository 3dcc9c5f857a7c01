/*
 * Builds request 0x0502, which removes one piece of equipment by GUID. One constructor takes only
 * the GUID, and the other also names the team and the hero.
 */
using System;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Request equipment remove 
    /// </summary>
    public class RequestUnequipment : RequestPacket
    {
        RequestUnequipSchema m_Data = new RequestUnequipSchema();

        public RequestUnequipment(UInt64 EquipmentGUID)
        {
            // The GUID-only form sends the fixed team value 99 and leaves HeroItemID at the schema
            // default.
            m_Data.TeamID = 99;
            m_Data.EquipmentGUID = EquipmentGUID;
        }

        public RequestUnequipment(int TeamId, UInt64 EquipmentGUID, int HeroID)
        {
            // The three-argument form stores every value unchanged and does not check it against
            // the local team data.
            m_Data.TeamID = TeamId;
            m_Data.EquipmentGUID = EquipmentGUID;
            m_Data.HeroItemID = HeroID;
        }
        
        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestUnequipSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0502;
        }
    }
}
