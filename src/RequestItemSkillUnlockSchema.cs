namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestItemSkillUnlockSchema")]
    public class RequestItemSkillUnlockSchema
    {
        [ProtoMember(1, Name = @"GUID")]
        public ulong GUID { get; set; }
    }
}
