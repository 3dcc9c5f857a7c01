/*
 * Holds five integer fields for one dropped entry, serialized by protobuf-net as wire fields 1 to
 * 5 in the order ItemID, ItemContentType, ID, Type, Qty. Every field is optional with a default of
 * 0, so a value of 0 is never written and an absent field reads back as 0.
 * ReplyEnterLevelSchema.DropList fills instances of this type when a reply is read.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"DropItem")]
    [global::System.Serializable]
    public partial class DropItem : global::ProtoBuf.IExtensible
    {
        private int _ItemID;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }

        private int _ItemContentType;

        /// <summary>
        /// TwosComplement writes a plain varint with no zigzag step. A negative value such as -1
        /// costs ten bytes on the wire, while 0 to 127 take one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ItemContentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ItemContentType
        {
            get { return _ItemContentType; }
            set { _ItemContentType = value; }
        }
    
        private int _ID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
    

        private int _Type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private int _Qty;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Qty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Qty
        {
            get { return _Qty; }
            set { _Qty = value; }
        }

        /// <summary>
        /// Fields read under numbers other than 1 to 5 are kept here and written back when the
        /// object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }    
}
