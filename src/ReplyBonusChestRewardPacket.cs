/*
 * Reply for packet 0x10000601, deserialized into ReplyBonusChestRewardSchema by the
 * PacketDeserializer base.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ReplyBonusChestRewardPacket : PacketDeserializer<ReplyBonusChestRewardSchema>
    {
        public override uint PacketID()
        {
            return 0x10000601;
        }
    }
}
