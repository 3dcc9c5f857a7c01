namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestStoreBuySchema")]
    public class RequestStoreBuySchema
    {
        [ProtoMember(1, Name = @"ItemID")]
        public int ItemID { get; set; }
    }
}
