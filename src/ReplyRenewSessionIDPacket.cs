/*
 * Declares a PacketDeserializer of ReplySessionIDSchema bound to REPLY_PLAYER_SESSION_ID.
 */
namespace GalriVo.Inverse
{
    public class ReplyRenewSessionIDPacket : PacketDeserializer<ReplySessionIDSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_PLAYER_SESSION_ID;
        }
    }
}
