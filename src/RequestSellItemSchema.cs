namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestSellItemSchema")]
    public class RequestSellItemSchema
    {
        [ProtoMember(1, Name = @"ItemList")]
        public List<ulong> ItemList { get; } = new List<ulong>();
    }
}
