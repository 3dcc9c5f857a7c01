namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyGachaOpenAllSchema")]
    public class ReplyGachaOpenAllSchema
    {
        [ProtoMember(1, Name = @"ItemList")]
        public List<BagItemSchema> ItemList { get; } = new List<BagItemSchema>();
    }
}
