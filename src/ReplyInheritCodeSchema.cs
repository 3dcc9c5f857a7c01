/*
 * Holds a string and a uint as a protobuf-net message under tags 1 and 2. Each value equal to its
 * declared default ("" or 0) is skipped on write, and the field initializer value remains on read.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyInheritCodeSchema")]
    public class ReplyInheritCodeSchema : global::ProtoBuf.IExtensible
    {
        public ReplyInheritCodeSchema() {}

        private string _InheritCode = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"InheritCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string InheritCode
        {
            get { return _InheritCode; }
            set { _InheritCode = value; }
        }
        private uint _RemainTime;
        /// <summary>
        /// Sent as a varint: 0 takes no bytes, 127 takes one and 128 takes two. The units of the
        /// value aren't fixed by this type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"RemainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RemainTime
        {
            get { return _RemainTime; }
            set { _RemainTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
