/*
 * Protobuf contract carrying one unsigned 64-bit GUID as field 1, written as a varint. Fields the
 * class has no member for are kept in the extension object, so they pass through a read and a
 * later write.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemSkillUnlockSchema")]
    public class RequestItemSkillUnlockSchema : global::ProtoBuf.IExtensible
    {
        public RequestItemSkillUnlockSchema() {}

        private ulong _GUID;
        /// <summary>
        /// A GUID of 0 equals the declared DefaultValue, so it is left out of the encoded message
        /// and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
