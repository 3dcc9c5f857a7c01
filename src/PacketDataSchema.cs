/*
 * Carries one numbered packet as an unsigned PacketID plus an opaque byte array, in fields 1 and
 * 2. ReplyPacketSchema holds a list of these in ServerPackets.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"PacketDataSchema")]
    [global::System.Serializable]
    public partial class PacketDataSchema : global::ProtoBuf.IExtensible
    {
        private uint _PacketID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"PacketID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PacketID
        {
            get { return _PacketID; }
            set { _PacketID = value; }
        }

        /// <summary>
        /// Written as a length-prefixed bytes field and not interpreted here. Its default is null,
        /// and reading a message without field 2 leaves it null.
        /// </summary>
        private byte[] _PacketData;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"PacketData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] PacketData
        {
            get { return _PacketData; }
            set { _PacketData = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
