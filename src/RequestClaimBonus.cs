/*
 * Request packet with ID 2560 and no body of its own; GetPacketData defers to RequestPacket's
 * default.
 */
namespace GalriVo.Inverse
{
    public class RequestClaimBonus : RequestPacket
    {
        public RequestClaimBonus()
        {
        }

        protected override byte[] GetPacketData()
        {
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 2560;
        }
    }
}
