namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestInheritAccountSchema")]
    public class RequestInheritAccountSchema
    {
        [ProtoMember(1, Name = @"PlayerID"), DefaultValue("")]
        public string PlayerID { get; set; } = "";

        [ProtoMember(2, Name = @"InheritCode"), DefaultValue("")]
        public string InheritCode { get; set; } = "";

        [ProtoMember(3, Name = @"Platform")]
        public int Platform { get; set; }

        [ProtoMember(4, Name = @"RequestCode")]
        public int RequestCode { get; set; }
    }
}
