/*
 * Declares a protobuf-net message with no fields, so it serializes to zero bytes unless the
 * extension object holds tags read from a sender.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyMaintenanceSchema")]
    public class ReplyMaintenanceSchema : global::ProtoBuf.IExtensible
    {
        public ReplyMaintenanceSchema() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
