/*
 * Declares a PacketDeserializer of ReplyPlayerLevelUpSchema bound to the REPLY_PLAYER_LEVEL_UP ID.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyPlayerLevelUpSchemaPacket : PacketDeserializer<ReplyPlayerLevelUpSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_PLAYER_LEVEL_UP;
        }
    }
}
