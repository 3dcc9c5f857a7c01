/*
 * Request packet with ID 3588 whose body is a serialized RequestGachaChest holding the single
 * gacha ID given to the constructor; nothing else is sent.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;

    public class RequestGachaChestInfo : RequestPacket {
        // Fields
        private RequestGachaChest m_Data;

        // Methods
        public RequestGachaChestInfo(int gachaID)
   : base() {
            this.m_Data = new RequestGachaChest();
            this.m_Data.GachaID = gachaID;
            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestGachaChest>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 3588;
        }
    }
}
