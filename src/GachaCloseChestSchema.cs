namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"GachaCloseChestSchema")]
    public class GachaCloseChestSchema
    {
        [ProtoMember(1, Name = @"ItemID")]
        public int ItemID { get; set; }

        [ProtoMember(2, Name = @"ItemContentType")]
        public int ItemContentType { get; set; }

        [ProtoMember(3, Name = @"ChestIdx")]
        public uint ChestIdx { get; set; }

        [ProtoMember(4, Name = @"ItemCount")]
        public uint ItemCount { get; set; }
    }
}
