/*
 * Describes a hero as a protobuf-net message: a required baseContent, a leaderPassive ID, a list
 * of class IDs and a list of nested LevelLimit entries. Each LevelLimit holds level and skillPoint
 * integers, an isMax flag, integer unlock IDs and EGiveItem messages. The lists are readonly and
 * filled in place during load. Every optional scalar is left out on save when it equals its
 * default of 0 or false. The outer class and LevelLimit each keep unknown tags in their own
 * extension object.
 */
using UnityEngine;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.IO;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HeroContent")]
    public class HeroContent : global::ProtoBuf.IExtensible
    {

        public HeroContent()
        { }

        private BaseContent _baseContent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }
        /// <summary>
        /// Entries load in the order they were stored; the list does not sort them or merge entries
        /// that share a level.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LevelLimit> _levelLimitList = new global::System.Collections.Generic.List<LevelLimit>();
        [global::ProtoBuf.ProtoMember(2, Name = @"levelLimitList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LevelLimit> levelLimitList
        {
            get { return _levelLimitList; }
        }

        private int _leaderPassive = (int)0;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"leaderPassive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(0)]
        public int leaderPassive
        {
            get { return _leaderPassive; }
            set { _leaderPassive = value; }
        }
        /// <summary>
        /// IsPacked is not set, so each class ID is written as its own tagged varint.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _classList = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(4, Name = @"classList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> classList
        {
            get { return _classList; }
        }

        /// <summary>
        /// Nested message with its own tag numbering, used as the element type of levelLimitList.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LevelLimit")]
        public class LevelLimit : global::ProtoBuf.IExtensible
        {

            public LevelLimit()
            { }

            /// <summary>
            /// 0 matches default(int), so a level of 0 is never written and an absent level reads
            /// as 0.
            /// </summary>
            private int _level = (int)0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private int _skillPoint = (int)0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"skillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillPoint
            {
                get { return _skillPoint; }
                set { _skillPoint = value; }
            }
            private readonly global::System.Collections.Generic.List<int> _unlockList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name = @"unlockList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> unlockList
            {
                get { return _unlockList; }
            }

            /// <summary>
            /// Elements are nested EGiveItem messages, each written under tag 5 in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<EGiveItem> _itemList = new global::System.Collections.Generic.List<EGiveItem>();
            [global::ProtoBuf.ProtoMember(5, Name = @"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<EGiveItem> itemList
            {
                get { return _itemList; }
            }
            /// <summary>
            /// isMax uses tag 3 even though it is declared after tags 4 and 5. The serializer
            /// writes members in tag order, so moving this block does not change the wire format.
            /// </summary>
            private bool _isMax = (bool)false;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"isMax", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(false)]
            public bool isMax
            {
                get { return _isMax; }
                set { _isMax = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }


        /// <summary>
        /// The outer hero's unknown-field store, separate from the store in each LevelLimit.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
