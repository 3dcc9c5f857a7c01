/*
 * A request carrying a list of int gacha IDs as repeated, unpacked field 1.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestGachaList")]
    [global::System.Serializable]
    public partial class RequestGachaList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// These are signed ints under TwosComplement, so a negative ID takes ten bytes. The list
        /// is created once and only filled in place, so reading into a reused object appends.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _GachaIDList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(1, Name = @"GachaIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> GachaIDList
        {
            get { return _GachaIDList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
