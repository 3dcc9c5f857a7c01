namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyReceiptVerifySchema")]
    public class ReplyReceiptVerifySchema
    {
    }
}
