namespace GalriVo.Inverse
{
    /// <summary>
    /// Gacha list reply.
    /// </summary>
    [ServerReplyAttribute]
    public class GachaInfoPacket : IPacketReadable
    {
        public ReplyGachaListSchema Data;

        public uint PacketID()
        {
            return 0x10000E00;
        }

        /// <summary>
        /// Data Deserializer
        /// </summary>
        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyGachaListSchema>(data);
            // A null result marks the packet as unreadable to the caller.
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
