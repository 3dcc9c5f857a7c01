/*
 * Protobuf-net message for one equipment's data: an IsMax flag, one main attribute, a repeated
 * list of sub-attributes and a repeated list of upgrade fields. Attributes are
 * EquipmentAttributeSchema messages embedded under tags 2 and 3, and each upgrade field is a
 * nested message of a float value and a level under tag 4.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipmentDataSchema")]
    public class EquipmentDataSchema : global::ProtoBuf.IExtensible
    {
        public EquipmentDataSchema() {}

        private bool _IsMax;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"IsMax", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsMax
        {
            get { return _IsMax; }
            set { _IsMax = value; }
        }
        /// <summary>
        /// Stays null until it is set or read, so a message without tag 2 leaves it null, and
        /// readers must check it before use.
        /// </summary>
        private EquipmentAttributeSchema _MainAttribute = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MainAttribute", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EquipmentAttributeSchema MainAttribute
        {
            get { return _MainAttribute; }
            set { _MainAttribute = value; }
        }
        /// <summary>
        /// Readonly and getter-only: reading fills this existing list, appending to whatever it
        /// already holds, and each element is written as its own tag-3 entry.
        /// </summary>
        private readonly List<EquipmentAttributeSchema> _SubAttributeList = new List<EquipmentAttributeSchema>();
        [global::ProtoBuf.ProtoMember(3, Name=@"SubAttributeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<EquipmentAttributeSchema> SubAttributeList
        {
            get { return _SubAttributeList; }
        }
        /// <summary>
        /// Same pattern as the sub-attribute list under tag 4; an empty list writes nothing at all.
        /// </summary>
        private readonly List<EquipmentDataSchema.UpgradeFieldSchema> _UpgradeFields = new List<EquipmentDataSchema.UpgradeFieldSchema>();
        [global::ProtoBuf.ProtoMember(4, Name=@"UpgradeFields", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<EquipmentDataSchema.UpgradeFieldSchema> UpgradeFields
        {
            get { return _UpgradeFields; }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpgradeFieldSchema")]
        public class UpgradeFieldSchema : global::ProtoBuf.IExtensible
        {
            public UpgradeFieldSchema() {}

            private float _Value;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float Value
            {
                get { return _Value; }
                set { _Value = value; }
            }
            /// <summary>
            /// Unsigned and written as a varint, so it can't go negative and 0, its default, is
            /// left out of the output.
            /// </summary>
            private uint _Level;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(uint))]
            public uint Level
            {
                get { return _Level; }
                set { _Level = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Keeps the outer message's unknown fields apart from those of each UpgradeFieldSchema,
        /// which has its own.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
