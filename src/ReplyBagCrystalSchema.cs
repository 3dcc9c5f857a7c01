namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyBagCrystalSchema")]
    public class ReplyBagCrystalSchema
    {
        [ProtoMember(1, Name = @"Crystal")]
        public uint Crystal { get; set; }
    }
}
