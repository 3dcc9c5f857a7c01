namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyMailActionSchema")]
    public class ReplyMailActionSchema
    {
        [ProtoMember(1, Name = @"Action")]
        public uint Action { get; set; }

        [ProtoMember(2, Name = @"MailIDList")]
        public List<int> MailIDList { get; } = new List<int>();
    }
}
