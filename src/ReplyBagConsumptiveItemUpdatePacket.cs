namespace GalriVo.Inverse
{
    /// <summary>
    /// 동기화(소비템)
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyBagConsumptiveItemUpdatePacket : IPacketReadable
    {
        /// <summary>
        /// Holds the consumable item update after deserialization.
        /// </summary>
        public ReplyBagConsumptiveItemUpdateSchema Data;

        public uint PacketID()
        {
            return 0x10001000;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyBagConsumptiveItemUpdateSchema>(data);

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
