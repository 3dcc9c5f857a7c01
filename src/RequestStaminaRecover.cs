namespace GalriVo.Inverse
{
    /// <summary>
    /// Recovers stamina by a quantity.
    /// </summary>
    public class RequestStaminaRecover : RequestPacket
    {
        RequestStaminaRecoverSchema m_Data = new RequestStaminaRecoverSchema();

        public RequestStaminaRecover(int quantity)
        {
            m_Data.Qty = quantity;
        }

        protected override byte[] GetPacketData()
        {
            // The stored quantity is not serialized here; the packet body comes from the base
            // class.
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 0x0103;
        }
    }
}
