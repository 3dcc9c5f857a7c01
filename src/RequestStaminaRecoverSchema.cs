/*
 * A request with one int Qty in field 1 whose default is 1, not 0.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestStaminaRecoverSchema")]
    [global::System.Serializable]
    public partial class RequestStaminaRecoverSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue(1) must match. Qty 1 is skipped on write and comes back
        /// as 1 from the initializer, while Qty 0 is written explicitly.
        /// </summary>
        private int _Qty = 1;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Qty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int Qty
        {
            get { return _Qty; }
            set { _Qty = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
