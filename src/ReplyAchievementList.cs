namespace GalriVo.Inverse
{
    /// <summary>
    /// Achievement list reply.
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyAchievementList : IPacketReadable
    {
        public ReplyAchievementListSchema Data;

        public uint PacketID()
        {
            return 0x10000F00;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyAchievementListSchema>(data);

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
