/*
 * Carries six account-creation values as a protobuf-net message: five strings under tags 1, 3, 4,
 * 5 and 6, and one int under tag 2. Each value equal to its default is left off the wire, and tags
 * this contract doesn't declare are kept in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestCreateNewAccountSchema")]
    public class RequestCreateNewAccountSchema : global::ProtoBuf.IExtensible
    {
        public RequestCreateNewAccountSchema() {}

        private string _Name = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _Platform;
        /// <summary>
        /// A raw int with no enum in this type, so the meaning of each value is settled between
        /// sender and receiver. 0 is the default and is not written, and a negative value takes ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Platform
        {
            get { return _Platform; }
            set { _Platform = value; }
        }
        private string _AppVersion = "";
        /// <summary>
        /// Versions travel as free-form strings. Nothing here parses or compares them, so any
        /// format the two ends agree on passes through.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"AppVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AppVersion
        {
            get { return _AppVersion; }
            set { _AppVersion = value; }
        }
        private string _ContentVersion = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ContentVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ContentVersion
        {
            get { return _ContentVersion; }
            set { _ContentVersion = value; }
        }
        private string _DeviceGeneration = "";
        /// <summary>
        /// Each of these device strings is independent and defaults to empty. An empty one is
        /// dropped on write, so readers get "" whether it was empty or absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DeviceGeneration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DeviceGeneration
        {
            get { return _DeviceGeneration; }
            set { _DeviceGeneration = value; }
        }
        private string _InternetType = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"InternetType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InternetType
        {
            get { return _InternetType; }
            set { _InternetType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
