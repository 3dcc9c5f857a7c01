/*
 * Describes a player as twelve optional protobuf fields: string identifiers, name and country,
 * experience, level, stamina values and a stamina recover time. Strings start empty and carry
 * DefaultValue(""), so an empty string is not written and an absent string field reads back as
 * empty rather than null. Numeric fields behave the same way with 0. The object travels nested
 * inside ReplyLoginSchema.PlayerInfo, and the class does no validation, so nothing here ties
 * Stamina to MaxStamina or Level to LevelProgress.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"PlayerInfoSchema")]
    [global::System.Serializable]
    public partial class PlayerInfoSchema : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Initialized to string.Empty so a fresh or partly read object returns empty here instead
        /// of null. Assigning null through the setter is still possible and stores null.
        /// </summary>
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

        private string _Name = string.Empty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Unsigned, so experience can't be negative; it takes a varint of up to five bytes.
        /// </summary>
        private uint _Experience;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Experience
        {
            get { return _Experience; }
            set { _Experience = value; }
        }
  
        /// <summary>
        /// Level, MaxStamina, Stamina and LevelProgress are signed ints written as TwosComplement
        /// varints, so each would take ten bytes if negative.
        /// </summary>
        private int _Level;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
  
        private int _MaxStamina;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"MaxStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxStamina
        {
            get { return _MaxStamina; }
            set { _MaxStamina = value; }
        }
  
        /// <summary>
        /// Stamina and MaxStamina are independent fields. A message may carry Stamina above
        /// MaxStamina, and this class keeps it as given.
        /// </summary>
        private int _Stamina;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Stamina
        {
            get { return _Stamina; }
            set { _Stamina = value; }
        }

        /// <summary>
        /// Kept as text exactly as received; the class does not parse it, so its format is set by
        /// whatever produces the message.
        /// </summary>
        private string _StaminaRecoverTime = string.Empty;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"StaminaRecoverTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string StaminaRecoverTime
        {
            get { return _StaminaRecoverTime; }
            set { _StaminaRecoverTime = value; }
        }

        private int _LevelProgress;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"LevelProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int LevelProgress
        {
            get { return _LevelProgress; }
            set { _LevelProgress = value; }
        }

        /// <summary>
        /// AccountID and AccPrivateID are fields 10 and 11, separate from PlayerID and PrivateID in
        /// fields 1 and 2. Each is written only when non-empty.
        /// </summary>
        private string _AccountID = string.Empty;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"AccountID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AccountID
        {
            get { return _AccountID; }
            set { _AccountID = value; }
        }

        private string _AccPrivateID = string.Empty;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"AccPrivateID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AccPrivateID
        {
            get { return _AccPrivateID; }
            set { _AccPrivateID = value; }
        }

        private string _CountryName = string.Empty;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"CountryName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CountryName
        {
            get { return _CountryName; }
            set { _CountryName = value; }
        }

        /// <summary>
        /// Stores fields read under undeclared numbers, so extra player data in a message survives
        /// a read and rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
