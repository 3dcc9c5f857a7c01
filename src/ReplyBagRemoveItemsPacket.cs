namespace GalriVo.Inverse
{
    /// <summary>
    /// 서버에서 보낸 인벤토리 아이템 정보
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyBagRemoveItemsPacket : PacketDeserializer<ReplyBagRemoveItemsSchema>
    {
        /// <summary>
        /// Items removed from the bag.
        /// </summary>
        public override uint PacketID()
        {
            return 0x10000403;
        }
    }
}
