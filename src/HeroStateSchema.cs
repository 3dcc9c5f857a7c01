/*
 * Holds one hero's saved state for protobuf-net: the hero item ID, the class item ID and the GUIDs
 * of its equipment. The numbers 1 to 3 in the ProtoMember attributes identify these fields in the
 * stream, so changing one breaks reading data written before.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroStateSchema")]
    public class HeroStateSchema : global::ProtoBuf.IExtensible
    {
        public HeroStateSchema() {}

        private int _HeroItemID;
        /// <summary>
        /// TwosComplement writes the int as a plain varint; a value equal to the DefaultValue of 0
        /// may be left out of the stream.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"HeroItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int HeroItemID
        {
            get { return _HeroItemID; }
            set { _HeroItemID = value; }
        }
        private int _ClassItemID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ClassItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ClassItemID
        {
            get { return _ClassItemID; }
            set { _ClassItemID = value; }
        }
        /// <summary>
        /// The list has no setter, so reading data adds each GUID into this same list.
        /// </summary>
        private readonly List<ulong> _EquipmentGUIDList = new List<ulong>();
        [global::ProtoBuf.ProtoMember(3, Name=@"EquipmentGUIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> EquipmentGUIDList
        {
            get { return _EquipmentGUIDList; }
        }
        /// <summary>
        /// Keeps fields this class does not declare, so they survive a read and write; it is
        /// created only when createIfMissing asks for it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
