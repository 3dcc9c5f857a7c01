/*
 * Deserializes packet ID 0x600 into a ReplyBagAddItemsSchema through the shared PacketDeserializer
 * base.
 */
namespace GalriVo.Inverse
{
    public class FriendSearchReply : PacketDeserializer<ReplyBagAddItemsSchema>
    {
        public override uint PacketID()
        {
            return 0x600;
        }
    }
}
