/*
 * Protobuf contract holding a repeated list of unsigned 64-bit values as field 1. The getter-only
 * list is filled in place on read. Each value goes out under its own tag as a varint, and an empty
 * list leaves the message with no field 1 at all.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestSellItemSchema")]
    public class RequestSellItemSchema : global::ProtoBuf.IExtensible
    {
        public RequestSellItemSchema() {}

        private readonly List<ulong> _ItemList = new List<ulong>();
        [global::ProtoBuf.ProtoMember(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> ItemList
        {
            get { return _ItemList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
