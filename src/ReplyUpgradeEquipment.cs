/*
 * Declares a PacketDeserializer of ReplyUpgradeEquipmentSchema bound to NOTIFY_EQUIPMENT_UPGRADE.
 */
namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyUpgradeEquipment : PacketDeserializer<ReplyUpgradeEquipmentSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.NOTIFY_EQUIPMENT_UPGRADE;
        }
    }
}
