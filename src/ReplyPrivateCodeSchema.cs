namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyPrivateCodeSchema")]
    public class ReplyPrivateCodeSchema
    {
        [ProtoMember(1, Name = @"PrivateCode"), DefaultValue("")]
        public string PrivateCode { get; set; } = "";

        [ProtoMember(2, Name = @"PrivateID"), DefaultValue("")]
        public string PrivateID { get; set; } = "";

        [ProtoMember(3, Name = @"AccountID"), DefaultValue("")]
        public string AccountID { get; set; } = "";

        [ProtoMember(4, Name = @"AccPrivateID"), DefaultValue("")]
        public string AccPrivateID { get; set; } = "";
    }
}
