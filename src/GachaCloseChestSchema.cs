/*
 * Protobuf-net message of four varint fields: ItemID and ItemContentType as signed ints under tags
 * 1 and 2, and ChestIdx and ItemCount as unsigned ints under tags 3 and 4. Each is written only
 * when it differs from 0, so a field missing from a read message leaves its property at 0, the
 * same as an explicit 0.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GachaCloseChestSchema")]
    public class GachaCloseChestSchema : global::ProtoBuf.IExtensible
    {
        public GachaCloseChestSchema() {}

        private int _ItemID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }
        private int _ItemContentType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ItemContentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemContentType
        {
            get { return _ItemContentType; }
            set { _ItemContentType = value; }
        }
        /// <summary>
        /// ChestIdx and ItemCount are uint, so neither can hold a negative value, and the varint
        /// grows to five bytes only for values of 2^28 and above.
        /// </summary>
        private uint _ChestIdx;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ChestIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ChestIdx
        {
            get { return _ChestIdx; }
            set { _ChestIdx = value; }
        }
        private uint _ItemCount;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ItemCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ItemCount
        {
            get { return _ItemCount; }
            set { _ItemCount = value; }
        }
        /// <summary>
        /// Kept for fields this class does not declare, so that they survive a rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
