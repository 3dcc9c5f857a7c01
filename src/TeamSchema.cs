namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"TeamSchema")]
    public class TeamSchema
    {
        [ProtoMember(1, Name = @"HeroStateList")]
        public List<HeroStateSchema> HeroStateList { get; } = new List<HeroStateSchema>();

        [ProtoMember(2, Name = @"MemberList")]
        public List<ulong> MemberList { get; } = new List<ulong>();
    }
}
