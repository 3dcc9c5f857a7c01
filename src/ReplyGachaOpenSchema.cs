/*
 * Carries at most one BagItemSchema as a protobuf-net message under tag 1, and keeps unrecognized
 * tags in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGachaOpenSchema")]
    public class ReplyGachaOpenSchema : global::ProtoBuf.IExtensible
    {
        public ReplyGachaOpenSchema() {}

        private BagItemSchema _Item = null;
        /// <summary>
        /// Null is the declared default and is not written, so a reply without tag 1 leaves Item
        /// null and readers must check it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BagItemSchema Item
        {
            get { return _Item; }
            set { _Item = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
