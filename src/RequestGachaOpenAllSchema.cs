/*
 * Carries an int id, a list of uint indexes and a second int id as a protobuf-net message under
 * tags 1 to 3. The tag numbers, not the property order, fix the wire layout.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestGachaOpenAllSchema")]
    public class RequestGachaOpenAllSchema : global::ProtoBuf.IExtensible
    {
        public RequestGachaOpenAllSchema() {}

        private int _GachaID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GachaID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaID
        {
            get { return _GachaID; }
            set { _GachaID = value; }
        }
        private readonly List<uint> _ChestIdxList = new List<uint>();
        /// <summary>
        /// Each index becomes its own tag-2 varint because IsPacked is not set, so indexes 0 and 2
        /// give 10 00 10 02. An empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"ChestIdxList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<uint> ChestIdxList
        {
            get { return _ChestIdxList; }
        }
        private int _GachaTicketID;
        /// <summary>
        /// 0 is the default and is omitted, so an unset ticket id and an explicit 0 look the same
        /// to the receiver.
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
