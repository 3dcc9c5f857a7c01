namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestUnequipSchema")]
    public class RequestUnequipSchema
    {
        [ProtoMember(1, Name = @"TeamID")]
        public int TeamID { get; set; }

        [ProtoMember(2, Name = @"EquipmentGUID")]
        public ulong EquipmentGUID { get; set; }

        [ProtoMember(3, Name = @"HeroItemID")]
        public int HeroItemID { get; set; }
    }
}
