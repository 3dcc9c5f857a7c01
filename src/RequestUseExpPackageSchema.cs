/*
 * A request pairing an int HeroItemID with a list of ConsumptiveItemSchema entries, each an ID and
 * Qty, in fields 1 and 2.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestUseExpPackageSchema")]
    [global::System.Serializable]
    public partial class RequestUseExpPackageSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Zero is the default, so HeroItemID 0 is omitted and reads back as 0.
        /// </summary>
        private int _HeroItemID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"HeroItemID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int HeroItemID
        {
            get { return _HeroItemID; }
            set { _HeroItemID = value; }
        }

        /// <summary>
        /// Items are embedded messages appended in order, and entries with the same ID are not
        /// merged here. For example, two entries of ID 5 with Qty 2 and 3 stay as two entries
        /// rather than one of Qty 5.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema> _ItemList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema>();
        [global::ProtoBuf.ProtoMember(2, Name = @"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema> ItemList
        {
            get { return _ItemList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
