/*
 * Protobuf message that pairs an item's GUID with its lock flag. protobuf-net builds it through
 * the parameterless constructor and the property setters, writing field 1 as a varint and field 2
 * as a bool.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemLockStatus")]
    public class ItemLockStatus : global::ProtoBuf.IExtensible
    {
        public ItemLockStatus() {}

        private ulong _GUID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private bool _Lock;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Lock", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Lock
        {
            get { return _Lock; }
            set { _Lock = value; }
        }
        /// <summary>
        /// Holds fields whose tags this contract lacks, so they survive a read and a later write;
        /// it is created only when asked for with createIfMissing.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
