namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestAchievementUnlockSchema")]
    public class RequestAchievementUnlockSchema
    {
        [ProtoMember(1, Name = @"IDList")]
        public List<int> IDList { get; } = new List<int>();
    }
}
