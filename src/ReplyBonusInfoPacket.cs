/*
 * Accumulated bonus information, packet ID 0x10000600, deserialized into ReplyBonusInfoDataSchema
 * by the PacketDeserializer base.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// 보너스 누적 정보
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyBonusInfoPacket : PacketDeserializer<ReplyBonusInfoDataSchema>
    {
        public override uint PacketID()
        {
            return 0x10000600;
        }
    }
}
