/*
 * Reply for packet 0x10000409, deserialized into ReplyBagCrystalSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyBagCrystal : PacketDeserializer<ReplyBagCrystalSchema>
    {
        public override uint PacketID()
        {
            return 0x10000409;
        }
    }
}
