/*
 * Protobuf reply that holds one unsigned crystal count in tag 1, written as a varint.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagCrystalSchema")]
    public class ReplyBagCrystalSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagCrystalSchema() {}

        /// <summary>
        /// A count of 0 equals the default and is left out when writing; a reply with no field 1
        /// reads as 0.
        /// </summary>
        private uint _Crystal;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Crystal
        {
            get { return _Crystal; }
            set { _Crystal = value; }
        }
        /// <summary>
        /// Unknown fields are kept here so they are written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
