namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyGachaGiveUpSchema")]
    public class ReplyGachaGiveUpSchema
    {
        [ProtoMember(1, Name = @"GachaCloseChestList")]
        public List<GachaCloseChestSchema> GachaCloseChestList { get; } = new List<GachaCloseChestSchema>();
    }
}
