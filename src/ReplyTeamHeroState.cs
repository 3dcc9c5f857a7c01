/*
 * Reads the team hero state notification. Deserialize fills Data and reports success only when the
 * serializer returns non-null. Collect adds this instance to the group under its type, where a
 * second packet of that type is ignored.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyTeamHeroState : IPacketReadable
    {
        public ReplyTeamHeroStateSchema Data;

        public uint PacketID()
        {
            return (uint)PacketID_Enum.NOTIFY_TEAM_HERO_STATE;
        }

        public bool Deserialize(byte[] data)
        {
            Data = GalriVo.Utility.Serializer.Deserialize<ReplyTeamHeroStateSchema>(data);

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
