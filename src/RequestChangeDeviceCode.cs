/*
 * Request packet with ID 260 and no body of its own; GetPacketData defers to RequestPacket's
 * default.
 */
namespace GalriVo.Inverse
{
    public class RequestChangeDeviceCode : RequestPacket
    {
        public RequestChangeDeviceCode()
        {
        }

        protected override byte[] GetPacketData()
        {
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 260;
        }
    }
}
