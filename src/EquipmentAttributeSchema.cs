namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"EquipmentAttributeSchema")]
    public class EquipmentAttributeSchema
    {
        [ProtoMember(1, Name = @"CustomSkillID")]
        public int CustomSkillID { get; set; }

        [ProtoMember(2, Name = @"ParameterValue")]
        public float ParameterValue { get; set; }
    }
}
