/*
 * Carries one string under tag 1 as a protobuf-net message.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestChangeNameSchema")]
    public class RequestChangeNameSchema : global::ProtoBuf.IExtensible
    {
        public RequestChangeNameSchema() {}

        private string _NewName = "";
        /// <summary>
        /// Written as length-prefixed UTF-8. The empty default is skipped, so an empty name looks
        /// the same as no name, and no length or character check happens here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"NewName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string NewName
        {
            get { return _NewName; }
            set { _NewName = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
