namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestExitLevelSchema")]
    public class RequestExitLevelSchema
    {
        [ProtoMember(1, Name = @"ID"), DefaultValue("")]
        public string ID { get; set; } = "";

        [ProtoMember(2, Name = @"Status")]
        public bool Status { get; set; }

        [ProtoMember(3, Name = @"Heroes")]
        public List<ulong> Heroes { get; } = new List<ulong>();

        [ProtoMember(4, Name = @"UnlockIDList")]
        public List<int> UnlockIDList { get; } = new List<int>();
    }
}
