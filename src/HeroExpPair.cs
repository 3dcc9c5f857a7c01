/*
 * Pairs a 64-bit unsigned ID with a 32-bit unsigned Experience as protobuf fields 1 and 2. It is
 * the element type of ReplyLevelRewardSchema.ExtraHeroExpReward.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"HeroExpPair")]
    [global::System.Serializable]
    public partial class HeroExpPair : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Written as an unsigned varint, so IDs near the top of the ulong range take up to ten
        /// bytes. 0 is the default and is omitted.
        /// </summary>
        private ulong _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private uint _Experience;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Experience
        {
            get { return _Experience; }
            set { _Experience = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }    
}
