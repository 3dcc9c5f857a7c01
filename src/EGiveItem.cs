using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// An item a hero's level-cap step gives. No script reads its fields.
    /// </summary>
    [ProtoContract(Name = "EGiveItem")]
    public class EGiveItem
    {
    }
}
