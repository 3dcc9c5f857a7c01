/*
 * A protobuf-net message of two ints, id as field 1 and type as field 2. ContentManager creates
 * these in AddLoadContent, skipping a pair already queued, and LoadGo looks each pair up in the
 * manifest, dropping pairs the manifest does not list.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// Names one content pack by id and type: a patch content's links, a load request.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ContentDef")]
    public class ContentDef : global::ProtoBuf.IExtensible
    {
        public ContentDef() {}

        private int _id;
        /// <summary>
        /// Zero, the DefaultValue, is omitted when writing and read back when absent; type behaves
        /// alike.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
