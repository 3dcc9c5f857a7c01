namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestRetryLevelSchema")]
    public class RequestRetryLevelSchema
    {
        [ProtoMember(1, Name = @"ID"), DefaultValue("")]
        public string ID { get; set; } = "";
    }
}
