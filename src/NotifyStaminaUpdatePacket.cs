/*
 * Server-pushed stamina update, packet ID 0x10000200, filled into a ReplyUpdateStaminaSchema by
 * the PacketDeserializer base.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// 동기화(스태미나)
    /// </summary>
    [ServerReplyAttribute]
    public class NotifyStaminaUpdatePacket : PacketDeserializer<ReplyUpdateStaminaSchema>
    {
        public override uint PacketID()
        {
            return 0x10000200;
        }
    }
}
