namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestGachaChest")]
    public class RequestGachaChest
    {
        [ProtoMember(1, Name = @"GachaID")]
        public int GachaID { get; set; }
    }
}
