/*
 * Reply for packet 0x10000305, deserialized into ReplyLevelStatusSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyLevelStatus : PacketDeserializer<ReplyLevelStatusSchema>
    {
        public override uint PacketID()
        {
            return 0x10000305;
        }
    }
}
