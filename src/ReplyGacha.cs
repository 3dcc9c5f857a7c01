namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyGacha : IPacketReadable
    {
        /// <summary>
        /// Uses the same schema as the chest reply under a different packet number.
        /// </summary>
        public GachaSchema Data;

        public uint PacketID()
        {
            return 0x10000E03;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<GachaSchema>(data);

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
