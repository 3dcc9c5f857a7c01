namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"GachaSchema")]
    public class GachaSchema
    {
        [ProtoMember(1, Name = @"GachaID")]
        public int GachaID { get; set; }

        [ProtoMember(2, Name = @"Cost")]
        public int Cost { get; set; }

        [ProtoMember(3, Name = @"Renew")]
        public bool Renew { get; set; }

        [ProtoMember(4, Name = @"Protect")]
        public uint Protect { get; set; }

        [ProtoMember(5, Name = @"LinkAtlas")]
        public int LinkAtlas { get; set; }

        [ProtoMember(6, Name = @"ImageID")]
        public int ImageID { get; set; }

        [ProtoMember(7, Name = @"GachaChestList")]
        public List<GachaChestSchema> GachaChestList { get; } = new List<GachaChestSchema>();
    }
}
