namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestChangeNameSchema")]
    public class RequestChangeNameSchema
    {
        [ProtoMember(1, Name = @"NewName"), DefaultValue("")]
        public string NewName { get; set; } = "";
    }
}
