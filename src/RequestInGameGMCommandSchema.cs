/*
 * Carries an int command number and a string argument as a protobuf-net message under tags 1 and
 * 2.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestInGameGMCommandSchema")]
    public class RequestInGameGMCommandSchema : global::ProtoBuf.IExtensible
    {
        public RequestInGameGMCommandSchema() {}

        private int _CommandID;
        /// <summary>
        /// Numbers are not tied to any enum here. 0 is the default and is not sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CommandID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int CommandID
        {
            get { return _CommandID; }
            set { _CommandID = value; }
        }
        private string _Parameter = "";
        /// <summary>
        /// One free-form string. Any structure inside it, such as several values, must be packed
        /// and parsed by the two ends, and an empty string is dropped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Parameter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Parameter
        {
            get { return _Parameter; }
            set { _Parameter = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
