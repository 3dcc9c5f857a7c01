/*
 * Reply for packet 0x10000306, deserialized into ModifyEventLevelStatusSchema by the base class.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class ModifyEventLevelStatus : PacketDeserializer<ModifyEventLevelStatusSchema>
    {
        public override uint PacketID()
        {
            return 0x10000306;
        }
    }
}
