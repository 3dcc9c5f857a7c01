/*
 * Request packet with ID 1794 and no body of its own; GetPacketData defers to RequestPacket's
 * default.
 */
namespace GalriVo.Inverse
{
    public class RequestMailDeleteAllRead : RequestPacket
    {
        public RequestMailDeleteAllRead()
        {
        }

        protected override byte[] GetPacketData()
        {
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 1794;
        }
    }
}
