/*
 * Protobuf-net message with the code as a varint under tag 1 and the text under tag 2; fields the
 * class does not declare are kept in its extension object.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// The server's reply to a request it refuses: an error code and its message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ErrorReturn")]
    public class ErrorReturn : global::ProtoBuf.IExtensible
    {
        public ErrorReturn() {}

        /// <summary>
        /// A plain int rather than the ErrorID enum, so any code received is kept as it came.
        /// </summary>
        private int _ErrorID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ErrorID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ErrorID
        {
            get { return _ErrorID; }
            set { _ErrorID = value; }
        }
        /// <summary>
        /// Starts as "" rather than null; with the matching default, an empty message is not
        /// written and a reply without tag 2 reads back as "".
        /// </summary>
        private string _ErrorMsg = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ErrorMsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ErrorMsg
        {
            get { return _ErrorMsg; }
            set { _ErrorMsg = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
