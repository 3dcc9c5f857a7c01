/*
 * Protobuf reply listing bag items under repeated tag 1; protobuf-net appends each BagItemSchema
 * entry to HeroList as it reads.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagHeroesUpdateSchema")]
    public class ReplyBagHeroesUpdateSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagHeroesUpdateSchema() {}

        /// <summary>
        /// Never null: the list is created here and only filled, so a reply with no heroes gives an
        /// empty list.
        /// </summary>
        private readonly List<BagItemSchema> _HeroList = new List<BagItemSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"HeroList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BagItemSchema> HeroList
        {
            get { return _HeroList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
