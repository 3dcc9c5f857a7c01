/*
 * Request packet with ID 3585 whose body is a serialized RequestGachaOpenSchema holding the gacha
 * ID, one chest index and the ticket ID, all fixed at construction.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;
    
    public class RequestGachaOpen : RequestPacket {
        private RequestGachaOpenSchema m_Data;

        public RequestGachaOpen(int gachaID, uint chestIndex, int gachaTicketID) {
            this.m_Data = new RequestGachaOpenSchema();
            this.m_Data.GachaID = gachaID;
            this.m_Data.ChestIdx = chestIndex;
            this.m_Data.GachaTicketID = gachaTicketID;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestGachaOpenSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 3585;
        }
    }
}
