namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestItemLockSchema")]
    public class RequestItemLockSchema
    {
        [ProtoMember(1, Name = @"StatusList")]
        public List<ItemLockStatus> StatusList { get; } = new List<ItemLockStatus>();
    }
}
