/*
 * A login reply carrying an int SessionID, a nested PlayerInfoSchema and redirect details: a
 * string RedirectIP and two uint ports. Defaults are 0, empty string or null, and a member equal
 * to its default is left out when written. A reply with the redirect members left at their
 * defaults therefore carries only fields 1 and 2.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ReplyLoginSchema")]
    [global::System.Serializable]
    public partial class ReplyLoginSchema : global::ProtoBuf.IExtensible
    {
        private int _SessionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"SessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int SessionID
        {
            get { return _SessionID; }
            set { _SessionID = value; }
        }
  
        /// <summary>
        /// A nested message with a null default. When absent from the input it stays null, so
        /// readers must check it before reading player data. When set, it is written as a
        /// length-prefixed embedded PlayerInfoSchema.
        /// </summary>
        private GalriVo.Inverse.PlayerInfoSchema _PlayerInfo;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"PlayerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(GalriVo.Inverse.PlayerInfoSchema))]
        public GalriVo.Inverse.PlayerInfoSchema PlayerInfo
        {
            get { return _PlayerInfo; }
            set { _PlayerInfo = value; }
        }

        private string _RedirectIP = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"RedirectIP", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string RedirectIP
        {
            get { return _RedirectIP; }
            set { _RedirectIP = value; }
        }

        /// <summary>
        /// Ports are uint with no range check, so values above 65535 are accepted here and left to
        /// whatever uses them.
        /// </summary>
        private uint _RedirectPort;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"RedirectPort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RedirectPort
        {
            get { return _RedirectPort; }
            set { _RedirectPort = value; }
        }

        private uint _RedirectReservePort;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"RedirectReservePort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint RedirectReservePort
        {
            get { return _RedirectReservePort; }
            set { _RedirectReservePort = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
