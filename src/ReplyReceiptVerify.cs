/*
 * Declares a PacketDeserializer of ReplyReceiptVerifySchema bound to REPLY_RECEIPT_VERIFY.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyReceiptVerify : PacketDeserializer<ReplyReceiptVerifySchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_RECEIPT_VERIFY;
        }
    }
}
