namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyStoreBuyItemSchema")]
    public class ReplyStoreBuyItemSchema
    {
    }
}
