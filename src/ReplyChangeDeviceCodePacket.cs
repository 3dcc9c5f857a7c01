/*
 * Reply for packet 0x10000104, deserialized into ReplyInheritCodeSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyChangeDeviceCodePacket : PacketDeserializer<ReplyInheritCodeSchema>
    {
        public override uint PacketID()
        {
            return 0x10000104;
        }
    }
}
