/*
 * Reply for packet 0x10000302, deserialized into ReplyLevelProgressUpdateSchema by the
 * PacketDeserializer base.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyLevelProgressUpdateSchemaPacket : PacketDeserializer<ReplyLevelProgressUpdateSchema>
    {
        public override uint PacketID()
        {
            return 0x10000302;
        }
    }
}
