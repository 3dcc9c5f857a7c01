namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyBagExpandSchema")]
    public class ReplyBagExpandSchema
    {
        [ProtoMember(1, Name = @"ExpandCount")]
        public uint ExpandCount { get; set; }
    }
}
