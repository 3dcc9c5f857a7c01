/*
 * Carries two strings and two ints as a protobuf-net message under tags 1 to 4. Each value equal
 * to its default ("" or 0) is omitted, and tags not declared here are held by the extension
 * object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestInheritAccountSchema")]
    public class RequestInheritAccountSchema : global::ProtoBuf.IExtensible
    {
        public RequestInheritAccountSchema() {}

        private string _PlayerID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private string _InheritCode = "";
        /// <summary>
        /// Sent as a length-prefixed string with no format check here. An empty code is omitted, so
        /// the receiver sees it as missing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"InheritCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InheritCode
        {
            get { return _InheritCode; }
            set { _InheritCode = value; }
        }
        private int _Platform;
        /// <summary>
        /// A raw int with no enum in this type. 0 is not written, and a negative value takes ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }
        private int _RequestCode;
        /// <summary>
        /// Kept distinct from Platform at tag 3 even though both are ints; swapping their tag
        /// numbers would make each end read the other's value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"RequestCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RequestCode
        {
            get { return _RequestCode; }
            set { _RequestCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
