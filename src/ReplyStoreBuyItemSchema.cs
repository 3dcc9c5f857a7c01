/*
 * Declares a protobuf-net message with no fields. An instance with no extension data serializes to
 * an empty payload, and any received tags go to the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyStoreBuyItemSchema")]
    public class ReplyStoreBuyItemSchema : global::ProtoBuf.IExtensible
    {
        public ReplyStoreBuyItemSchema() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
