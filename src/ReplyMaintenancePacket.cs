/*
 * Declares a PacketDeserializer of ReplyMaintenanceSchema bound to NOTIFY_GAME_MAINTENANCE.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyMaintenancePacket : PacketDeserializer<ReplyMaintenanceSchema>
	{
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.NOTIFY_GAME_MAINTENANCE;
        }
    }
}
