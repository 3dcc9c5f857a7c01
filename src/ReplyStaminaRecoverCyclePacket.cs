/*
 * Declares a PacketDeserializer of ReplyStaminaRecoverCycle bound to
 * REPLY_PLAYER_STAMINA_RECOVERY.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyStaminaRecoverCyclePacket : PacketDeserializer<ReplyStaminaRecoverCycle>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.REPLY_PLAYER_STAMINA_RECOVERY;
        }
    }
}
