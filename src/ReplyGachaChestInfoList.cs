namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyGachaChestInfoList : IPacketReadable
    {
        /// <summary>
        /// Holds the gacha chest info list after deserialization.
        /// </summary>
        public ReplyRequestGachaListSchema Data;

        public uint PacketID()
        {
            return 0x10000E05;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyRequestGachaListSchema>(data);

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
