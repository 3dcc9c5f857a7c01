/*
 * Protobuf-net message for one chest: an int Color as a varint under tag 1, an Open flag under tag
 * 2 and a BagItemSchema embedded under tag 3. Values equal to their defaults (0, false, null) are
 * not written.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GachaChestSchema")]
    public class GachaChestSchema : global::ProtoBuf.IExtensible
    {
        public GachaChestSchema() {}

        private int _Color;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        private bool _Open;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Open", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Open
        {
            get { return _Open; }
            set { _Open = value; }
        }
        /// <summary>
        /// Null when the message has no tag 3, so readers must check it before use.
        /// </summary>
        private BagItemSchema _Item = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BagItemSchema Item
        {
            get { return _Item; }
            set { _Item = value; }
        }
        /// <summary>
        /// Unknown fields read with this chest are kept here and written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
