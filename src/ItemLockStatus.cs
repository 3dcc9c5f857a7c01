namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ItemLockStatus")]
    public class ItemLockStatus
    {
        [ProtoMember(1, Name = @"GUID")]
        public ulong GUID { get; set; }

        [ProtoMember(2, Name = @"Lock")]
        public bool Lock { get; set; }
    }
}
