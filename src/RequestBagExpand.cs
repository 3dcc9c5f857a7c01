/*
 * Request packet with ID 1029 and no body of its own; GetPacketData defers to RequestPacket's
 * default.
 */
namespace GalriVo.Inverse
{
    public class RequestBagExpand : RequestPacket
    {
        public RequestBagExpand()
        {
        }

        protected override byte[] GetPacketData()
        {
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 1029;
        }
    }
}
