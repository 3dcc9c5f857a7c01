/*
 * A protobuf-net message that pairs an integer ID with an integer Qty as wire fields 1 and 2. Each
 * has a default of 0, so protobuf-net skips writing either one while it is 0.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ConsumptiveItemSchema")]
    [global::System.Serializable]
    public partial class ConsumptiveItemSchema : global::ProtoBuf.IExtensible
    {
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private int _Qty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Qty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Qty
        {
            get { return _Qty; }
            set { _Qty = value; }
        }

        /// <summary>
        /// Fields read under numbers this class doesn't declare are kept here, created on demand
        /// through GetExtensionObject, so protobuf-net can write them back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
