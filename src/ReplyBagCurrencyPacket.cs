/*
 * Wallet reply, packet ID 0x10000404, deserialized into ReplyBagCurrencySchema by the
 * PacketDeserializer base.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// 지갑
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyBagCurrencyPacket : PacketDeserializer<ReplyBagCurrencySchema>
    {
        public override uint PacketID()
        {
            return 0x10000404;
        }
    }
}
