/*
 * A request naming one base equipment by a ulong BaseEquipmentGUID in field 1 and listing ulong
 * material identifiers in repeated field 2.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestUpgradeEquipmentSchema")]
    [global::System.Serializable]
    public partial class RequestUpgradeEquipmentSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The default is 0, so a base value of 0 is not sent at all, and the reader cannot tell it
        /// from an absent field.
        /// </summary>
        private ulong _BaseEquipmentGUID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"BaseEquipmentGUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong BaseEquipmentGUID
        {
            get { return _BaseEquipmentGUID; }
            set { _BaseEquipmentGUID = value; }
        }

        /// <summary>
        /// Each identifier is written with its own field 2 tag, and order and duplicates are kept.
        /// Nothing here stops the base identifier from also appearing in this list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ulong> _UpgradeMaterialList = new global::System.Collections.Generic.List<ulong>();
        [global::ProtoBuf.ProtoMember(2, Name = @"UpgradeMaterialList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<ulong> UpgradeMaterialList
        {
            get { return _UpgradeMaterialList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
