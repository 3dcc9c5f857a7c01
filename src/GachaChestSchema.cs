namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"GachaChestSchema")]
    public class GachaChestSchema
    {
        [ProtoMember(1, Name = @"Color")]
        public int Color { get; set; }

        [ProtoMember(2, Name = @"Open")]
        public bool Open { get; set; }

        [ProtoMember(3, Name = @"Item")]
        public BagItemSchema Item { get; set; }
    }
}
