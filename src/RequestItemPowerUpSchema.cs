namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestItemPowerUpSchema")]
    public class RequestItemPowerUpSchema
    {
        [ProtoMember(1, Name = @"TargetItem")]
        public ulong TargetItem { get; set; }

        [ProtoMember(2, Name = @"UseItemList")]
        public List<ulong> UseItemList { get; } = new List<ulong>();
    }
}
