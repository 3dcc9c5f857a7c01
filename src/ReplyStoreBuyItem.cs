/*
 * Declares a PacketDeserializer of ReplyStoreBuyItemSchema bound to RESULT_BUY_ITEM.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyStoreBuyItem : PacketDeserializer<ReplyStoreBuyItemSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.RESULT_BUY_ITEM;
        }
    }
}
