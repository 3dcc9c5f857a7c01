/*
 * Declares a protobuf-net message with no fields of its own; only tags kept in the lazily created
 * extension object are read or written.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyReceiptVerifySchema")]
    public class ReplyReceiptVerifySchema : global::ProtoBuf.IExtensible
    {
        public ReplyReceiptVerifySchema() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
