/*
 * Request packet with ID 3590 whose body is a serialized RequestGachaOpenAllSchema holding the
 * gacha ID, every chest index to open and the ticket ID.
 */
namespace GalriVo.Inverse {
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestGachaOpenAll : RequestPacket {
        // Fields
        private RequestGachaOpenAllSchema m_Data;

        // Methods
        public RequestGachaOpenAll(int gachaID, List<uint> chestIndexList, int gachaTicketID)
   : base() {
            this.m_Data = new RequestGachaOpenAllSchema();
            this.m_Data.GachaID = gachaID;

            // chestIndexList must not be null, since Count is read without a check; the indices
            // are copied in order, so later list changes are not sent.
            for (int i = 0; i < chestIndexList.Count; i++) {
                this.m_Data.ChestIdxList.Add(chestIndexList[i]);
            }

            this.m_Data.GachaTicketID = gachaTicketID;

            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestGachaOpenAllSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 3590;
        }
    }
}
