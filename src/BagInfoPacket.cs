/*
 * Reply type registered for packet ID 0x10000400, deserialized into ReplyBagSchema.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class BagInfoPacket : PacketDeserializer<ReplyBagSchema>
    {
        public override uint PacketID()
        {
            return 0x10000400;
        }
    }
}
