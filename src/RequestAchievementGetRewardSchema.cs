namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestAchievementGetRewardSchema")]
    public class RequestAchievementGetRewardSchema
    {
        [ProtoMember(1, Name = @"IDList")]
        public List<int> IDList { get; } = new List<int>();
    }
}
