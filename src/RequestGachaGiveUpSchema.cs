/*
 * Sends a single int under tag 1 as a protobuf-net message.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestGachaGiveUpSchema")]
    public class RequestGachaGiveUpSchema : global::ProtoBuf.IExtensible
    {
        public RequestGachaGiveUpSchema() {}

        private int _GachaID;
        /// <summary>
        /// 0 is not written, which gives an empty payload. 5 becomes the two bytes 08 05: the key
        /// for tag 1 as a varint, then the value 5.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GachaID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaID
        {
            get { return _GachaID; }
            set { _GachaID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
