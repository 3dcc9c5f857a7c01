/*
 * Protobuf contract with an int platform code as field 1 and the receipt text as field 2. Either
 * one is left out of the encoded message when it equals its default of 0 or "".
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestReceiptVerifySchema")]
    public class RequestReceiptVerifySchema : global::ProtoBuf.IExtensible
    {
        public RequestReceiptVerifySchema() {}

        /// <summary>
        /// Encoded as a two's-complement varint, so a small positive code takes one byte, while a
        /// negative one is sign-extended and takes ten.
        /// </summary>
        private int _Platform;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }
        /// <summary>
        /// An empty receipt is not written at all, so the receiver sees the same thing as when the
        /// field was never set.
        /// </summary>
        private string _ReceiptData = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ReceiptData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ReceiptData
        {
            get { return _ReceiptData; }
            set { _ReceiptData = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
