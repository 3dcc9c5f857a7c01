/*
 * Protobuf contract naming a team, an equipment GUID and a hero id in fields 1 to 3. All three are
 * optional varints that are dropped when zero, so a request with only some values set still
 * encodes, and the missing ones decode as 0. Unknown fields pass through the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestUnequipSchema")]
    public class RequestUnequipSchema : global::ProtoBuf.IExtensible
    {
        public RequestUnequipSchema() {}

        private int _TeamID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TeamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TeamID
        {
            get { return _TeamID; }
            set { _TeamID = value; }
        }
        /// <summary>
        /// Unlike the two int fields, this one is an unsigned 64-bit value, so GUIDs beyond the int
        /// range travel intact. A value of 0 is treated as the default and is not written.
        /// </summary>
        private ulong _EquipmentGUID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"EquipmentGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong EquipmentGUID
        {
            get { return _EquipmentGUID; }
            set { _EquipmentGUID = value; }
        }
        private int _HeroItemID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"HeroItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int HeroItemID
        {
            get { return _HeroItemID; }
            set { _HeroItemID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
