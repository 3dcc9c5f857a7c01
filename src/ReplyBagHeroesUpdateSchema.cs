namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyBagHeroesUpdateSchema")]
    public class ReplyBagHeroesUpdateSchema
    {
        [ProtoMember(1, Name = @"HeroList")]
        public List<BagItemSchema> HeroList { get; } = new List<BagItemSchema>();
    }
}
