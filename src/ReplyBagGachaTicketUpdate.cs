namespace GalriVo.Inverse
{
    /// <summary>
    /// 동기화(가챠티켓 갯수)
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyBagGachaTicketUpdate : IPacketReadable
    {
        /// <summary>
        /// Holds the gacha ticket count after deserialization.
        /// </summary>
        public ReplyBagGachaTicketUpdateSchema Data;

        public uint PacketID()
        {
            return 0x1000040D;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyBagGachaTicketUpdateSchema>(data);

            // Returns false when deserialization yields null.
            return !(null == Data);
        }

        /// <summary>
        /// Packet collect method to delivery general ServerRepliedPacketGroup
        /// </summary>
        /// <param name="group">Packet queue of this frame</param>
        public void Collect(ServerRepliedPacketGroup group)
        {
            // A null group drops the packet without error.
            if (null != group)
                group.Add(this);
        }
    }
}
