/*
 * Request packet with ID 3586 whose body is a serialized RequestGachaGiveUpSchema holding only the
 * gacha ID passed to the constructor.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;

    public class RequestGachaGiveUp : RequestPacket {
        // Fields
        private RequestGachaGiveUpSchema m_Data;

        // Methods
        public RequestGachaGiveUp(int gachaID)
   : base() {
            this.m_Data = new RequestGachaGiveUpSchema();
            this.m_Data.GachaID = gachaID;
            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestGachaGiveUpSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 3586;
        }
    }
}
