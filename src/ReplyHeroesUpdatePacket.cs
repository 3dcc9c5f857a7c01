/*
 * Hero update reply, packet 0x1000040C; it uses the same ReplyBagHeroesUpdateSchema as the
 * level-result hero packet 0x1000040E.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// 생성된 용병 정보
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyHeroesUpdatePacket : PacketDeserializer<ReplyBagHeroesUpdateSchema>
    {
        public override uint PacketID()
        {
            return 0x1000040C;
        }
    }
}
