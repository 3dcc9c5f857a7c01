/*
 * A reply message with a string ID, gold and hero experience rewards, a list of DropItem entries
 * and a regular reward count. Its field numbers are 1, 3, 4, 5 and 6. Number 2 is not declared, so
 * a field 2 on the wire goes into the extension object instead of a property.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"ReplyEnterLevelSchema")]
    [global::System.Serializable]
    public partial class ReplyEnterLevelSchema : global::ProtoBuf.IExtensible
    {
        private string _ID = string.Empty;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private uint _GoldReward;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GoldReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint GoldReward
        {
            get { return _GoldReward; }
            set { _GoldReward = value; }
        }
    
        private uint _HeroExpReward;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"HeroExpReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint HeroExpReward
        {
            get { return _HeroExpReward; }
            set { _HeroExpReward = value; }
        }
    
        /// <summary>
        /// Read-only and created once, so protobuf-net appends decoded DropItem entries to this
        /// existing list. Deserializing into an object that already holds items adds to them rather
        /// than replacing them. An empty list writes nothing, and each item is its own
        /// length-prefixed field 5 entry.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GalriVo.Inverse.DropItem> _DropList = new global::System.Collections.Generic.List<GalriVo.Inverse.DropItem>();
        [global::ProtoBuf.ProtoMember(5, Name = @"DropList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GalriVo.Inverse.DropItem> DropList
        {
            get { return _DropList; }
        }
  

        /// <summary>
        /// Not derived from DropList; it is sent as its own value and can differ from the list's
        /// count.
        /// </summary>
        private int _RegularRewardCount;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"RegularRewardCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RegularRewardCount
        {
            get { return _RegularRewardCount; }
            set { _RegularRewardCount = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
