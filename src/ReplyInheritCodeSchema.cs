namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyInheritCodeSchema")]
    public class ReplyInheritCodeSchema
    {
        [ProtoMember(1, Name = @"InheritCode"), DefaultValue("")]
        public string InheritCode { get; set; } = "";

        [ProtoMember(2, Name = @"RemainTime")]
        public uint RemainTime { get; set; }
    }
}
