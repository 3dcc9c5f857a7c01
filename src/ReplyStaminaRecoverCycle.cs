/*
 * Carries one float as a protobuf-net message under tag 1, with unknown tags kept in the extension
 * object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyStaminaRecoverCycle")]
    public class ReplyStaminaRecoverCycle : global::ProtoBuf.IExtensible
    {
        public ReplyStaminaRecoverCycle() {}

        private float _StaminaRecoverCycle;
        /// <summary>
        /// FixedSize writes the float as four little-endian bytes, so 0.5f becomes 00 00 00 3F. 0
        /// is the default and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"StaminaRecoverCycle", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float StaminaRecoverCycle
        {
            get { return _StaminaRecoverCycle; }
            set { _StaminaRecoverCycle = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
