/*
 * A reply message holding a string ID, base and extra player experience, extra gold, and four
 * repeated fields: hero experience pairs, reward item identifiers and two RewardSchema lists. The
 * scalar fields default to 0 or empty and are skipped when equal to those defaults. The lists have
 * getters only, and protobuf-net fills them in place on read. No total is computed here, so a
 * caller that adds PlayerExperience and ExtraPlayerExperience works with two uint values that can
 * wrap past uint.MaxValue in unchecked code.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ReplyLevelRewardSchema")]
    [global::System.Serializable]
    public partial class ReplyLevelRewardSchema : global::ProtoBuf.IExtensible
    {
        private string _ID = string.Empty;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Both experience fields are uint with a default of 0, so a reward of 0 adds no bytes to
        /// the message.
        /// </summary>
        private uint _PlayerExperience;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"PlayerExperience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint PlayerExperience
        {
            get { return _PlayerExperience; }
            set { _PlayerExperience = value; }
        }

        private uint _ExtraPlayerExperience;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ExtraPlayerExperience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ExtraPlayerExperience
        {
            get { return _ExtraPlayerExperience; }
            set { _ExtraPlayerExperience = value; }
        }

        private uint _ExtraGoldReward;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ExtraGoldReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ExtraGoldReward
        {
            get { return _ExtraGoldReward; }
            set { _ExtraGoldReward = value; }
        }

        /// <summary>
        /// Each HeroExpPair is written as a separate length-prefixed field 5 entry. The same ID may
        /// appear more than once, since nothing here merges entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.HeroExpPair> _ExtraHeroExpReward = new global::System.Collections.Generic.List<GalriVo.Inverse.HeroExpPair>();
        [global::ProtoBuf.ProtoMember(5, Name = @"ExtraHeroExpReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.HeroExpPair> ExtraHeroExpReward
        {
            get { return _ExtraHeroExpReward; }
        }
    
        /// <summary>
        /// These are repeated ulong values without IsPacked, so each identifier is written with its
        /// own field 6 tag. For example, three identifiers become three tag-plus-varint pairs.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ulong> _RewardItemUUIDList = new global::System.Collections.Generic.List<ulong>();
        [global::ProtoBuf.ProtoMember(6, Name = @"RewardItemUUIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<ulong> RewardItemUUIDList
        {
            get { return _RewardItemUUIDList; }
        }

        /// <summary>
        /// OneTimeDropRewardList and RegularRewardList share the RewardSchema element type. Only
        /// their field numbers, 7 versus 8, keep them apart on the wire.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema> _OneTimeDropRewardList = new global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema>();
        [global::ProtoBuf.ProtoMember(7, Name = @"OneTimeDropRewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema> OneTimeDropRewardList
        {
            get { return _OneTimeDropRewardList; }
        }
    
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema> _RegularRewardList = new global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema>();
        [global::ProtoBuf.ProtoMember(8, Name = @"RegularRewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.RewardSchema> RegularRewardList
        {
            get { return _RegularRewardList; }
        }
  
        /// <summary>
        /// Holds undeclared fields so they round-trip through this object.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
