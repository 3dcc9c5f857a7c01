/*
 * Holds one bag entry as a protobuf-net message: identity numbers, level, experience, count, a
 * lock flag, an optional nested EquipmentData message, a rank and a creation stamp. Each property
 * is bound to a fixed wire tag through ProtoMember. Its DefaultValue lets the serializer leave out
 * zero, false or null values, so an item with every field at its default serializes to no bytes at
 * all. The same type appears inside ReplyBagAddItemsSchema, ReplyBagSchema and RewardSchema, so
 * changing a tag here changes every message that carries items.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BagItemSchema")]
    public class BagItemSchema : global::ProtoBuf.IExtensible
    {
        public BagItemSchema() {}
        
        /// <summary>
        /// GUID is written at tag 1 as an unsigned varint, seven bits per byte, so a small value
        /// takes one byte and a value of 2^63 or more takes ten.
        /// </summary>
        private ulong _GUID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// ItemID, ItemType and Level are signed ints under TwosComplement. A small positive value
        /// takes one byte, but any negative value is sign-extended to 64 bits and costs ten bytes
        /// on the wire.
        /// </summary>
        private int _ItemID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }
        private int _ItemType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ItemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }
        private int _Level;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private uint _Experience;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Experience
        {
            get { return _Experience; }
            set { _Experience = value; }
        }
        /// <summary>
        /// Count is unsigned, so 0 is its default and is not written; a reader sees 0 whether the
        /// sender wrote nothing or wrote zero.
        /// </summary>
        private uint _Count;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private bool _Locked;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Locked", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Locked
        {
            get { return _Locked; }
            set { _Locked = value; }
        }
        /// <summary>
        /// Starts null and stays null unless a tag-9 sub-message is read, and a null value is
        /// skipped on write, so callers must test for null before using it. No property uses tag 8,
        /// so a tag-8 field that arrives is kept in the extension object instead of being bound
        /// here.
        /// </summary>
        private EquipmentDataSchema _EquipmentData = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EquipmentData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EquipmentDataSchema EquipmentData
        {
            get { return _EquipmentData; }
            set { _EquipmentData = value; }
        }
        private uint _Rank = default(uint);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        private ulong _CreatedTime;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"CreatedTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong CreatedTime
        {
            get { return _CreatedTime; }
            set { _CreatedTime = value; }
        }
        /// <summary>
        /// Store for fields with tags this contract does not bind; protobuf-net fills it while
        /// reading and writes its contents back out, so those fields survive a read-then-write
        /// round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member, reachable only through IExtensible; with createIfMissing
        /// false it returns the current store, which is null until an unbound field has been kept.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
