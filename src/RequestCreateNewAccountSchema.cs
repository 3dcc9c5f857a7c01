namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestCreateNewAccountSchema")]
    public class RequestCreateNewAccountSchema
    {
        [ProtoMember(1, Name = @"Name"), DefaultValue("")]
        public string Name { get; set; } = "";

        [ProtoMember(2, Name = @"Platform")]
        public int Platform { get; set; }

        [ProtoMember(3, Name = @"AppVersion"), DefaultValue("")]
        public string AppVersion { get; set; } = "";

        [ProtoMember(4, Name = @"ContentVersion"), DefaultValue("")]
        public string ContentVersion { get; set; } = "";

        [ProtoMember(5, Name = @"DeviceGeneration"), DefaultValue("")]
        public string DeviceGeneration { get; set; } = "";

        [ProtoMember(6, Name = @"InternetType"), DefaultValue("")]
        public string InternetType { get; set; } = "";
    }
}
