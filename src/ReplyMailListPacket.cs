/*
 * Declares a PacketDeserializer of ReplyMailSchema bound to REPLY_GET_MAIL_LIST.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyMailListPacket : PacketDeserializer<ReplyMailSchema>
	{
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_GET_MAIL_LIST;
        }
    }
}
