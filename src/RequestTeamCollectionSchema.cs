namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestTeamCollectionSchema")]
    public class RequestTeamCollectionSchema
    {
        [ProtoMember(1, Name = @"ModifiedIndexList")]
        public List<int> ModifiedIndexList { get; } = new List<int>();

        [ProtoMember(2, Name = @"TeamList")]
        public List<TeamListSchema> TeamList { get; } = new List<TeamListSchema>();
    }
}
