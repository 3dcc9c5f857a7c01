/*
 * Declares a PacketDeserializer of ReplyStoreUpdateItemSchema bound to REPLY_STORE_UPDATE_ITEM.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyStoreUpdateItem : PacketDeserializer<ReplyStoreUpdateItemSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_STORE_UPDATE_ITEM;
        }
    }
}
