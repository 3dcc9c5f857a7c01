/*
 * Protobuf contract with a single signed int HeroItemID as field 1, written as a varint. A value
 * of 0 equals the default and is omitted, and a negative value takes ten bytes because it is
 * sign-extended. Unknown fields are kept in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestTeamHeroUpgradeSchema")]
    public class RequestTeamHeroUpgradeSchema : global::ProtoBuf.IExtensible
    {
        public RequestTeamHeroUpgradeSchema() {}

        private int _HeroItemID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"HeroItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
