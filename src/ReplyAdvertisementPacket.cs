/*
 * Reply for packet 0x10005000, deserialized into ReplyAdvertisementSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyAdvertisementPacket : PacketDeserializer<ReplyAdvertisementSchema>
    {
        public override uint PacketID()
        {
            return 0x10005000;
        }
    }
}
