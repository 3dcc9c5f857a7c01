namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestTeamSellExtraHeroSchema")]
    public class RequestTeamSellExtraHeroSchema
    {
        [ProtoMember(1, Name = @"HeroItemID")]
        public int HeroItemID { get; set; }
    }
}
