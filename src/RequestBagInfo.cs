/*
 * Request packet with ID 1024; its body comes from RequestPacket's default GetPacketData.
 */
namespace GalriVo.Inverse {
    public class RequestBagInfo : RequestPacket {
        public RequestBagInfo() {
        }

        protected override byte[] GetPacketData() {
            return base.GetPacketData();
        }

        protected override uint GetPacketID() {
            return 1024;
        }
    }
}
