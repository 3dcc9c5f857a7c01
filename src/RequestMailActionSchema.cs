namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestMailActionSchema")]
    public class RequestMailActionSchema
    {
        [ProtoMember(1, Name = @"MailIDList")]
        public List<int> MailIDList { get; } = new List<int>();

        [ProtoMember(2, Name = @"Action")]
        public uint Action { get; set; }
    }
}
