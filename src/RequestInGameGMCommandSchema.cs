namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestInGameGMCommandSchema")]
    public class RequestInGameGMCommandSchema
    {
        [ProtoMember(1, Name = @"CommandID")]
        public int CommandID { get; set; }

        [ProtoMember(2, Name = @"Parameter"), DefaultValue("")]
        public string Parameter { get; set; } = "";
    }
}
