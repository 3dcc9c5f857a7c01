/*
 * Wraps a batch of PacketDataSchema entries together with the player's PrivateID and PlayerID
 * strings and a ServerTime string. ServerPackets keeps the order in which entries appear on the
 * wire, since protobuf-net appends each field 3 entry to the list as it reads it.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ReplyPacketSchema")]
    [global::System.Serializable]
    public partial class ReplyPacketSchema : global::ProtoBuf.IExtensible
    {
        private string _PrivateID = string.Empty;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"PrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateID
        {
            get { return _PrivateID; }
            set { _PrivateID = value; }
        }

        private string _PlayerID = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"PlayerID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }

        /// <summary>
        /// Getter only, so callers add packets through the returned list. An empty list produces no
        /// field 3 bytes and reads back as an empty list, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.PacketDataSchema> _ServerPackets = new global::System.Collections.Generic.List<GalriVo.Inverse.PacketDataSchema>();
        [global::ProtoBuf.ProtoMember(3, Name = @"ServerPackets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.PacketDataSchema> ServerPackets
        {
            get { return _ServerPackets; }
        }

        /// <summary>
        /// Sent as text and not parsed here; an empty value is omitted when writing.
        /// </summary>
        private string _ServerTime = string.Empty;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ServerTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ServerTime
        {
            get { return _ServerTime; }
            set { _ServerTime = value; }
        }

        /// <summary>
        /// Keeps undeclared fields so they can be written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
