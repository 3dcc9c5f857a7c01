/*
 * A reply carrying a current Stamina value and a StaminaRecoverStartTime string as fields 1 and 2.
 * Each is omitted from the output when left at 0 or empty.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ReplyUpdateStaminaSchema")]
    [global::System.Serializable]
    public partial class ReplyUpdateStaminaSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Signed, so a negative stamina can be represented; it encodes as a ten-byte varint.
        /// </summary>
        private int _Stamina;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Stamina
        {
            get { return _Stamina; }
            set { _Stamina = value; }
        }

        /// <summary>
        /// The time is passed through as text; any parsing happens in code that reads this object.
        /// </summary>
        private string _StaminaRecoverStartTime = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"StaminaRecoverStartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string StaminaRecoverStartTime
        {
            get { return _StaminaRecoverStartTime; }
            set { _StaminaRecoverStartTime = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
