/*
 * A request carrying only a list of uint event level IDs as repeated field 1.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestEventLevelList")]
    [global::System.Serializable]
    public partial class RequestEventLevelList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Not packed, so each ID is written with its own tag. Duplicates are kept as given, and an
        /// empty list serializes to nothing, leaving a zero-byte message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _EventLevelIDList = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(1, Name = @"EventLevelIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> EventLevelIDList
        {
            get { return _EventLevelIDList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
