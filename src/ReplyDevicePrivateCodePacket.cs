/*
 * Reply for packet 0x10000105, deserialized into ReplyPrivateCodeSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyDevicePrivateCodePacket : PacketDeserializer<ReplyPrivateCodeSchema>
    {
        public override uint PacketID()
        {
            return 0x10000105;
        }
    }
}
