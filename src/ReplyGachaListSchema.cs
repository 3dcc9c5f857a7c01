namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyGachaListSchema")]
    public class ReplyGachaListSchema
    {
        [ProtoMember(1, Name = @"ActiveID")]
        public int ActiveID { get; set; }

        [ProtoMember(2, Name = @"GachaList")]
        public List<GachaSchema> GachaList { get; } = new List<GachaSchema>();
    }
}
