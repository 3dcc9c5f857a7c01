/*
 * Wraps a list of MailContentSchema as a protobuf-net message, with one embedded message per entry
 * under tag 1.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyMailSchema")]
    public class ReplyMailSchema : global::ProtoBuf.IExtensible
    {
        public ReplyMailSchema() {}

        private readonly List<MailContentSchema> _Content = new List<MailContentSchema>();
        /// <summary>
        /// Readonly and get-only, so callers fill it with Add and the deserializer appends to it.
        /// An empty list is sent as nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"Content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MailContentSchema> Content
        {
            get { return _Content; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
