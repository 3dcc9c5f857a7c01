/*
 * Protobuf-net message for one equipment attribute. It holds a skill ID written as a varint under
 * tag 1 and a float value written as a four-byte fixed field under tag 2; each is left out of the
 * output while it holds 0.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentAttributeSchema")]
    public class EquipmentAttributeSchema : global::ProtoBuf.IExtensible
    {
        public EquipmentAttributeSchema() {}

        private int _CustomSkillID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CustomSkillID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int CustomSkillID
        {
            get { return _CustomSkillID; }
            set { _CustomSkillID = value; }
        }
        private float _ParameterValue;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ParameterValue", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float ParameterValue
        {
            get { return _ParameterValue; }
            set { _ParameterValue = value; }
        }
        /// <summary>
        /// Holds fields of a read message that this class has no member for; the serializer creates
        /// it only when asked, and the fields are written back out again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
