/*
 * Protobuf contract carrying a single string ID as field 1. An empty ID equals the declared
 * default, so it is not written, and it decodes back to "" rather than null. Unknown incoming
 * fields are kept in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestRetryLevelSchema")]
    public class RequestRetryLevelSchema : global::ProtoBuf.IExtensible
    {
        public RequestRetryLevelSchema() {}

        private string _ID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
