namespace GalriVo.Inverse
{
    /// <summary>
    /// Reply after entering a level.
    /// </summary>
    [ServerReplyAttribute]
    public class LevelInfoPacket : IPacketReadable
    {
        public ReplyEnterLevelSchema Data;

        public uint PacketID()
        {
            return 0x10000300;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyEnterLevelSchema>(data);
            // A null result marks the packet as unreadable.
            if (null == Data)
                return false;
        
            return true;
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
