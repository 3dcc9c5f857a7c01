/*
 * Wraps a list of ItemLockStatus under tag 1 as a protobuf-net message, with one embedded message
 * per entry.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemLockSchema")]
    public class RequestItemLockSchema : global::ProtoBuf.IExtensible
    {
        public RequestItemLockSchema() {}

        private readonly List<ItemLockStatus> _StatusList = new List<ItemLockStatus>();
        /// <summary>
        /// Get-only and readonly, and the deserializer appends in wire order. An empty list writes
        /// nothing, so a receiver can't tell it from a missing field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"StatusList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemLockStatus> StatusList
        {
            get { return _StatusList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
