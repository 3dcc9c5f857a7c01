/*
 * Reads the battle team list notification into Data; Deserialize returns false when the serializer
 * yields null. Collect adds this instance to the group, where a second packet of this type is
 * ignored.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class TeamInfoPacket : IPacketReadable
    {
        /// <summary>
        /// 回應封包內容
        /// </summary>
        public ReplyTeamSchema Data { get; private set; }

        public uint PacketID()
        {
            return (uint)PacketID_Enum.NOTIFY_BATTLE_TEAM_LIST;
        }

        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyTeamSchema>(data);

            return null != Data;
        }

        public void Collect(ServerRepliedPacketGroup group)
        {
            if(group != null)
            {
                group.Add(this);
            }
        }
    }
}
