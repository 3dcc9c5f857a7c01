/*
 * Reply for packet 0x10000408, deserialized into ReplyBagExpandSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyBagExpand : PacketDeserializer<ReplyBagExpandSchema>
    {
        public override uint PacketID()
        {
            return 0x10000408;
        }
    }
}
