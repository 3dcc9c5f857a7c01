/*
 * Reply for packet 0x10000307, deserialized into ReplyEventLevelStatusSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyEventLevelStatus : PacketDeserializer<ReplyEventLevelStatusSchema>
    {
        public override uint PacketID()
        {
            return 0x10000307;
        }
    }
}
