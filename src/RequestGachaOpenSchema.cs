/*
 * Carries an int id, one uint index and a second int id as a protobuf-net message under tags 1 to
 * 3, each dropped from the wire when it is 0.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestGachaOpenSchema")]
    public class RequestGachaOpenSchema : global::ProtoBuf.IExtensible
    {
        public RequestGachaOpenSchema() {}

        private int _GachaID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GachaID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaID
        {
            get { return _GachaID; }
            set { _GachaID = value; }
        }
        private uint _ChestIdx;
        /// <summary>
        /// Index 0 equals the default and is not written, so a receiver that reads no tag 2 gets 0
        /// and can't tell it from an explicit 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ChestIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ChestIdx
        {
            get { return _ChestIdx; }
            set { _ChestIdx = value; }
        }
        private int _GachaTicketID;
        /// <summary>
        /// A varint int: a negative id takes ten bytes, and 0 means the tag is absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"GachaTicketID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaTicketID
        {
            get { return _GachaTicketID; }
            set { _GachaTicketID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
