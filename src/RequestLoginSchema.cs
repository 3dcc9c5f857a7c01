namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestLoginSchema")]
    public class RequestLoginSchema
    {
        [ProtoMember(1, Name = @"PlayerID"), DefaultValue("")]
        public string PlayerID { get; set; } = "";

        [ProtoMember(2, Name = @"PrivateID"), DefaultValue("")]
        public string PrivateID { get; set; } = "";

        [ProtoMember(3, Name = @"PrivateCode"), DefaultValue("")]
        public string PrivateCode { get; set; } = "";

        [ProtoMember(4, Name = @"AppVersion"), DefaultValue("")]
        public string AppVersion { get; set; } = "";

        [ProtoMember(5, Name = @"ContentVersion"), DefaultValue("")]
        public string ContentVersion { get; set; } = "";

        [ProtoMember(6, Name = @"AccountID"), DefaultValue("")]
        public string AccountID { get; set; } = "";

        [ProtoMember(7, Name = @"AccPrivateID"), DefaultValue("")]
        public string AccPrivateID { get; set; } = "";
    }
}
