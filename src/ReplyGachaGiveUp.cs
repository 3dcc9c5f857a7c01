namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyGachaGiveUp : IPacketReadable
    {
        /// <summary>
        /// Holds the give-up result after deserialization.
        /// </summary>
        public ReplyGachaGiveUpSchema Data;

        public uint PacketID()
        {
            return 0x10000E02;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyGachaGiveUpSchema>(data);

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
