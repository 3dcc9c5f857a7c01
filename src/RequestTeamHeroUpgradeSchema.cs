namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestTeamHeroUpgradeSchema")]
    public class RequestTeamHeroUpgradeSchema
    {
        [ProtoMember(1, Name = @"HeroItemID")]
        public int HeroItemID { get; set; }
    }
}
