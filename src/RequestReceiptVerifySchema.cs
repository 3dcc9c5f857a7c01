namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestReceiptVerifySchema")]
    public class RequestReceiptVerifySchema
    {
        [ProtoMember(1, Name = @"Platform")]
        public int Platform { get; set; }

        [ProtoMember(2, Name = @"ReceiptData"), DefaultValue("")]
        public string ReceiptData { get; set; } = "";
    }
}
