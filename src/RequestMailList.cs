/*
 * Request packet with ID 1793 and no body of its own; GetPacketData defers to RequestPacket's
 * default.
 */
namespace GalriVo.Inverse
{
    public class RequestMailList : RequestPacket
    {
        public RequestMailList()
        {
        }

        protected override byte[] GetPacketData()
        {
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 1793;
        }
    }
}
