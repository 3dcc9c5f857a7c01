namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"EquipmentDataSchema")]
    public class EquipmentDataSchema
    {
        [ProtoMember(1, Name = @"IsMax")]
        public bool IsMax { get; set; }

        [ProtoMember(2, Name = @"MainAttribute")]
        public EquipmentAttributeSchema MainAttribute { get; set; }

        [ProtoMember(3, Name = @"SubAttributeList")]
        public List<EquipmentAttributeSchema> SubAttributeList { get; } = new List<EquipmentAttributeSchema>();

        [ProtoMember(4, Name = @"UpgradeFields")]
        public List<EquipmentDataSchema.UpgradeFieldSchema> UpgradeFields { get; } = new List<EquipmentDataSchema.UpgradeFieldSchema>();

        [ProtoContract(Name = @"UpgradeFieldSchema")]
        public class UpgradeFieldSchema
        {
            [ProtoMember(1, Name = @"Value")]
            public float Value { get; set; }

            [ProtoMember(2, Name = @"Level")]
            public uint Level { get; set; }
        }
    }
}
