namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"TeamListSchema")]
    public class TeamListSchema
    {
        [ProtoMember(1, Name = @"MemberList")]
        public List<int> MemberList { get; } = new List<int>();
    }
}
