namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyGachaOpenSchema")]
    public class ReplyGachaOpenSchema
    {
        [ProtoMember(1, Name = @"Item")]
        public BagItemSchema Item { get; set; }
    }
}
