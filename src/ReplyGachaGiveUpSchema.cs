/*
 * Protobuf reply that carries a repeated list of GachaCloseChestSchema messages in tag 1, which
 * protobuf-net appends to GachaCloseChestList in the order they arrive.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGachaGiveUpSchema")]
    public class ReplyGachaGiveUpSchema : global::ProtoBuf.IExtensible
    {
        public ReplyGachaGiveUpSchema() {}

        /// <summary>
        /// The list is created once and has no setter, so readers can iterate it directly; an empty
        /// reply yields an empty list, not null.
        /// </summary>
        private readonly List<GachaCloseChestSchema> _GachaCloseChestList = new List<GachaCloseChestSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"GachaCloseChestList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<GachaCloseChestSchema> GachaCloseChestList
        {
            get { return _GachaCloseChestList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
