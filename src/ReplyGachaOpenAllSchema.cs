/*
 * Wraps a list of BagItemSchema as a protobuf-net message, with each entry written under tag 1 as
 * its own embedded message; an empty list writes no bytes.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGachaOpenAllSchema")]
    public class ReplyGachaOpenAllSchema : global::ProtoBuf.IExtensible
    {
        public ReplyGachaOpenAllSchema() {}

        private readonly List<BagItemSchema> _ItemList = new List<BagItemSchema>();
        /// <summary>
        /// There is no setter, so deserializing adds into this same list, and merging into a used
        /// instance appends rather than replaces.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BagItemSchema> ItemList
        {
            get { return _ItemList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
