/*
 * Protobuf reply that holds a single unsigned ExpandCount in tag 1, written as a varint.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagExpandSchema")]
    public class ReplyBagExpandSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagExpandSchema() {}

        /// <summary>
        /// uint keeps the count non-negative; 0 is the default, so it is omitted when writing and
        /// read back when the field is absent.
        /// </summary>
        private uint _ExpandCount;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ExpandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ExpandCount
        {
            get { return _ExpandCount; }
            set { _ExpandCount = value; }
        }
        /// <summary>
        /// Keeps unrecognised fields so that serializing again keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
