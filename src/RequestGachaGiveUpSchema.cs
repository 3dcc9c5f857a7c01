namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestGachaGiveUpSchema")]
    public class RequestGachaGiveUpSchema
    {
        [ProtoMember(1, Name = @"GachaID")]
        public int GachaID { get; set; }
    }
}
