namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestTeamHeroStateSchema")]
    public class RequestTeamHeroStateSchema
    {
        [ProtoMember(1, Name = @"TeamID")]
        public int TeamID { get; set; }

        [ProtoMember(2, Name = @"ClassItemID")]
        public int ClassItemID { get; set; }

        [ProtoMember(3, Name = @"HeroItemID")]
        public int HeroItemID { get; set; }

        [ProtoMember(4, Name = @"EquipmentGUIDList")]
        public List<ulong> EquipmentGUIDList { get; } = new List<ulong>();
    }
}
