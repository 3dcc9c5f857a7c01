/*
 * A request holding only a list of ConsumptiveItemSchema entries in field 1. It uses the same item
 * shape as RequestUseExpPackageSchema but has no hero ID.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestUseStaminaPackageSchema")]
    [global::System.Serializable]
    public partial class RequestUseStaminaPackageSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A getter-only list filled in place on read. With no items, the whole message serializes
        /// to zero bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema> _ItemList = new global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema>();
        [global::ProtoBuf.ProtoMember(1, Name = @"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.ConsumptiveItemSchema> ItemList
        {
            get { return _ItemList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
