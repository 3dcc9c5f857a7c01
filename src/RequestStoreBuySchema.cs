/*
 * Protobuf contract carrying one signed int ItemID as field 1, encoded as a varint. An ItemID of 0
 * matches the default and is omitted, so on the wire 0 cannot be told apart from unset. Fields the
 * class does not model are kept in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestStoreBuySchema")]
    public class RequestStoreBuySchema : global::ProtoBuf.IExtensible
    {
        public RequestStoreBuySchema() {}

        private int _ItemID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
