namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyMailSchema")]
    public class ReplyMailSchema
    {
        [ProtoMember(1, Name = @"Content")]
        public List<MailContentSchema> Content { get; } = new List<MailContentSchema>();
    }
}
