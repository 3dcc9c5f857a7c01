/*
 * Builds request 0x0103 with a single quantity value. This class passes the value through without
 * any range check.
 */
namespace GalriVo.Inverse
{
    public class RequestStaminaRecover : RequestPacket
    {
        RequestStaminaRecoverSchema m_Data = new RequestStaminaRecoverSchema();

        public RequestStaminaRecover(int quantity)
        {
            // Zero or negative values are stored unchanged, and the server decides what they mean.
            m_Data.Qty = quantity;
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestStaminaRecoverSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0103;
        }
    }
}
