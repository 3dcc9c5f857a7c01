/*
 * Request packet with ID 1028 whose body is a serialized RequestItemSkillUnlockSchema holding only
 * the character GUID given at construction.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;

    public class RequestItemSkillUnlock : RequestPacket {
        // Fields
        private RequestItemSkillUnlockSchema m_Data = new RequestItemSkillUnlockSchema();

        // Methods
        public RequestItemSkillUnlock(ulong characterGUID)
   : base() {
            this.m_Data.GUID = characterGUID;
            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestItemSkillUnlockSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 1028;
        }
    }
}
