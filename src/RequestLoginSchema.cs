/*
 * Protobuf contract of a login request with seven string fields, numbered 1 to 7, each starting as
 * "" rather than null. Callers set the properties, and protobuf-net reads and writes them by field
 * number, not by their C# names.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestLoginSchema")]
    public class RequestLoginSchema : global::ProtoBuf.IExtensible
    {
        public RequestLoginSchema() {}

        /// <summary>
        /// Starting at "" matches the DefaultValue below, so an unset field is not written to the
        /// output and reads back as "" instead of null.
        /// </summary>
        private string _PlayerID = "";
        /// <summary>
        /// The numbers 1 through 7 are the wire identity of these values; renumbering or reusing
        /// one breaks messages exchanged with the other side, even if the property names stay the
        /// same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private string _PrivateID = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateID
        {
            get { return _PrivateID; }
            set { _PrivateID = value; }
        }
        private string _PrivateCode = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"PrivateCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateCode
        {
            get { return _PrivateCode; }
            set { _PrivateCode = value; }
        }
        private string _AppVersion = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"AppVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppVersion
        {
            get { return _AppVersion; }
            set { _AppVersion = value; }
        }
        private string _ContentVersion = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ContentVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ContentVersion
        {
            get { return _ContentVersion; }
            set { _ContentVersion = value; }
        }
        private string _AccountID = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"AccountID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AccountID
        {
            get { return _AccountID; }
            set { _AccountID = value; }
        }
        private string _AccPrivateID = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"AccPrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AccPrivateID
        {
            get { return _AccPrivateID; }
            set { _AccPrivateID = value; }
        }
        /// <summary>
        /// This store is created lazily, only when protobuf-net asks with createIfMissing set. It
        /// holds fields this class has no member for and writes them back out on serialization, so
        /// unknown fields are carried along rather than dropped.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
