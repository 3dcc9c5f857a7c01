/*
 * Reply for packet 0x10000401, deserialized into ReplyBagSellResultSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyBagSellResultPacket : PacketDeserializer<ReplyBagSellResultSchema>
    {
        public override uint PacketID()
        {
            return 0x10000401;
        }
    }
}
