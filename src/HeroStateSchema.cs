namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"HeroStateSchema")]
    public class HeroStateSchema
    {
        [ProtoMember(1, Name = @"HeroItemID")]
        public int HeroItemID { get; set; }

        [ProtoMember(2, Name = @"ClassItemID")]
        public int ClassItemID { get; set; }

        [ProtoMember(3, Name = @"EquipmentGUIDList")]
        public List<ulong> EquipmentGUIDList { get; } = new List<ulong>();
    }
}
