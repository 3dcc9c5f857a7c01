namespace GalriVo.Inverse
{
    /// <summary>
    /// 레벨 결과 용병 정보
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyResultHeroesUpdatePacket : PacketDeserializer<ReplyBagHeroesUpdateSchema>
    {
        /// <summary>
        /// Same schema as the general hero update, but a separate packet number.
        /// </summary>
        public override uint PacketID()
        {
            return 0x1000040E;
        }
    }
}
