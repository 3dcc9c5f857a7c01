/*
 * Defines a protobuf-net data contract for a game configuration payload: a root ConfigContent
 * message whose numbered members hold scalar settings, an optional BaseContent and AdsSetting, and
 * lists of nested record types for classes, weapons, formulas, item types, attributes,
 * achievements, ranks, daily bonuses, item upgrades and collections. None of the types holds
 * logic; protobuf-net reads and writes them, matching each field by the tag number in its
 * ProtoMember attribute, never by property name or declaration order. On write, a scalar equal to
 * its DefaultValue is skipped. On read, an absent scalar keeps its field initializer, while
 * get-only lists are filled in place. Each type implements IExtensible, so fields carrying tags it
 * does not declare are kept.
 */
namespace GalriVo.Inverse {
    using global::ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Root message. Its own members are declared after the nested record types, and their tags run
    /// 1 to 25 and then 31 to 33. A new member needs a tag no other ProtoMember in this class uses.
    /// An existing member must keep both its tag and its DataFormat, or payloads written before the
    /// change would decode into the wrong member or fail to decode.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = "ConfigContent")]
    public class ConfigContent : IExtensible {
        /// <summary>
        /// Each list field is created when the object is built and exposed only through a get-only
        /// property. protobuf-net therefore adds decoded elements into these same instances instead
        /// of assigning new ones. As a result the lists are never null after construction, and
        /// merging a payload into an existing ConfigContent appends to the lists rather than
        /// replacing them.
        /// </summary>
        private List<BasicClass> _basicClassList = new List<BasicClass>();
        private List<BasicWeapon> _basicWeaponList = new List<BasicWeapon>();
        private List<Formula> _formulaList = new List<Formula>();
        private List<ItemType> _itemTypeList = new List<ItemType>();
        private List<PrimaryAttribute> _primaryAttributeList = new List<PrimaryAttribute>();
        private List<ClassLocation> _classLocationList = new List<ClassLocation>();
        private List<SubAttributeGroup> _subAttributeGroupList = new List<SubAttributeGroup>();
        private List<SubAttribute> _subAttributeList = new List<SubAttribute>();
        private List<DieEffect> _dieEffectList = new List<DieEffect>();
        private List<AchievementItem> _achievementList = new List<AchievementItem>();
        private List<RankData> _rankList = new List<RankData>();
        /// <summary>
        /// Groups of weighted rewards, each a DailyBonusGiveGroup with an id and its own item list.
        /// It sits beside the plain int list below but is a separate member on the wire, under tag
        /// 17 rather than 18.
        /// </summary>
        private List<DailyBonusGiveGroup> _dailyBonusGiveGroupTable = new List<DailyBonusGiveGroup>();
        /// <summary>
        /// Plain integers with no record wrapper. The member is not marked packed, so each element
        /// is written as its own tag-18 varint. For example, three values produce three separate
        /// tag-18 entries, and list order survives the round trip.
        /// </summary>
        private List<int> _dailyBonusGiveData = new List<int>();
        private List<DailyBonusArea> _dailyBonusAreaList = new List<DailyBonusArea>();
        private List<ItemRankData> _itemRankList = new List<ItemRankData>();
        private List<ItemUpgradeChanceData> _itemUpgradeChanceList = new List<ItemUpgradeChanceData>();

        /// <summary>
        /// Both collection lists use the same CollectionGroup type and differ only by their tags,
        /// 31 and 32. A group read from one list can therefore also be placed in the other, and
        /// nothing here ties an entry to the hero or the equipment list.
        /// </summary>
        private List<CollectionGroup> _heroCollectionList = new List<CollectionGroup>();
        private List<CollectionGroup> _equipmentCollectionList = new List<CollectionGroup>();

        /// <summary>
        /// Has no initializer, so it stays null until it is assigned or read from a payload;
        /// callers must check for null before using it.
        /// </summary>
        private BaseContent _baseContent;
        /// <summary>
        /// Starts at 0, which matches DefaultValue(0f) on its property, so a zero value is never
        /// written and a missing field reads back as 0.
        /// </summary>
        private float _activeSkillCD;
        /// <summary>
        /// Holds fields whose tags this contract does not declare, so a payload carrying extra
        /// fields can be read and written again without losing them. It stays null until
        /// GetExtensionObject is called with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// An id and name pair. BasicWeapon and PrimaryAttribute share the same two-field layout,
        /// but they are distinct types, so their lists cannot mix entries.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "BasicClass")]
        public class BasicClass : IExtensible {
            private string _name = string.Empty;
            private int _id;
            private IExtension extensionObject;

            /// <summary>
            /// Written as a varint under tag 1, and omitted when it is 0. A negative id costs ten
            /// bytes in this format; for example, -1 takes ten bytes while 5 takes one.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            /// <summary>
            /// The empty-string initializer matches DefaultValue(""), so an empty name is not
            /// written and a missing one reads back as "" rather than null. A null assigned through
            /// the setter is also not written, so it too reads back as "".
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            /// <summary>
            /// An explicit interface implementation, so it is reachable only through an IExtensible
            /// reference. protobuf-net calls it to store and replay unknown fields, and it creates
            /// the backing extension object on first use only when createIfMissing is true.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Same layout and the same tag numbers as BasicClass. Because the wire format carries only
        /// tags and values, a BasicClass payload also decodes as a BasicWeapon.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "BasicWeapon")]
        public class BasicWeapon : IExtensible {
            private string _name = string.Empty;
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Stores a named formula as raw text. Nothing here parses or checks the text, and entries
        /// are identified by name, since the type has no numeric id.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "Formula")]
        public class Formula : IExtensible {
            private string _name = string.Empty;
            private string _formula = string.Empty;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "formula", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formula {
                get {
                    return _formula;
                }

                set {
                    _formula = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// An item type with its own list of subtypes under tag 3. Each subtype is a separate
        /// nested message with its own id and name, so subtype ids are not tied to the parent id by
        /// anything in this type.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "ItemType")]
        public class ItemType : IExtensible {
            /// <summary>
            /// Nested inside ItemType but laid out like BasicClass, with id at tag 1 and name at
            /// tag 2. It has its own extension slot for unknown fields.
            /// </summary>
            [Serializable]
            [ProtoContract(Name = "ItemSubType")]
            public class ItemSubType : IExtensible {
                private string _name = string.Empty;
                private int _id;
                private IExtension extensionObject;

                [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
                [System.ComponentModel.DefaultValue(0)]
                public int id {
                    get {
                        return _id;
                    }

                    set {
                        _id = value;
                    }
                }

                [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
                [System.ComponentModel.DefaultValue("")]
                public string name {
                    get {
                        return _name;
                    }

                    set {
                        _name = value;
                    }
                }

                IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }
            }
            /// <summary>
            /// Created when the object is built and never reassigned, so subTypeList is never null;
            /// decoded subtypes are appended to it.
            /// </summary>
            private List<ItemSubType> _subTypeList = new List<ItemSubType>();
            private string _name = string.Empty;
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            /// <summary>
            /// Get-only: callers change the subtypes by editing this list in place. An empty list
            /// writes nothing, and it reads back empty.
            /// </summary>
            [ProtoMember(3, Name = "subTypeList", DataFormat = DataFormat.Default)]
            public List<ItemSubType> subTypeList {
                get {
                    return _subTypeList;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Another id and name record, laid out like BasicClass. Its entries are stored in
        /// primaryAttributeList under root tag 6.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "PrimaryAttribute")]
        public class PrimaryAttribute : IExtensible {
            private string _name = string.Empty;
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Holds an id, a name and a list of per-attribute float pairs. Nothing in this type links
        /// the list positions to PrimaryAttribute ids; any such link comes from the order of the
        /// list.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "ClassLocation")]
        public class ClassLocation : IExtensible {
            [Serializable]
            [ProtoContract(Name = "ClassLocationPrimaryAttribute")]
            public class ClassLocationPrimaryAttribute : IExtensible {
                /// <summary>
                /// Both floats start at 1f, matching their DefaultValue(1f). A value of 1 is
                /// therefore skipped on write and restored from the initializer on read. If an
                /// initializer ever differed from its DefaultValue, a stored 1 would come back as
                /// that other number.
                /// </summary>
                private float _init = 1f;
                private float _x = 1f;
                private IExtension extensionObject;

                /// <summary>
                /// Written in FixedSize format, so each float always takes four bytes under its tag
                /// instead of a varint. A value of exactly 1 is not written at all.
                /// </summary>
                [ProtoMember(1, IsRequired = false, Name = "init", DataFormat = DataFormat.FixedSize)]
                [System.ComponentModel.DefaultValue(1f)]
                public float init {
                    get {
                        return _init;
                    }

                    set {
                        _init = value;
                    }
                }

                [ProtoMember(2, IsRequired = false, Name = "x", DataFormat = DataFormat.FixedSize)]
                [System.ComponentModel.DefaultValue(1f)]
                public float x {
                    get {
                        return _x;
                    }

                    set {
                        _x = value;
                    }
                }

                IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }
            }
            /// <summary>
            /// Created at construction and exposed without a setter, so decoded
            /// ClassLocationPrimaryAttribute entries are appended here in payload order.
            /// </summary>
            private List<ClassLocationPrimaryAttribute> _primaryAttributes = new List<ClassLocationPrimaryAttribute>();
            private string _name = string.Empty;
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            /// <summary>
            /// Tag 3 is a repeated message field, and each entry is written as its own
            /// length-prefixed block. An empty list leaves no trace in the payload.
            /// </summary>
            [ProtoMember(3, Name = "primaryAttributes", DataFormat = DataFormat.Default)]
            public List<ClassLocationPrimaryAttribute> primaryAttributes {
                get {
                    return _primaryAttributes;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// A group id paired with a list of id and chance entries under tag 2. This type neither
        /// checks the chances nor requires them to sum to any total.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "SubAttributeGroup")]
        public class SubAttributeGroup : IExtensible {
            [Serializable]
            [ProtoContract(Name = "SubAttributeGroupDetail")]
            public class SubAttributeGroupDetail : IExtensible {
                private int _id;
                /// <summary>
                /// No initializer, so it starts at 0, which matches DefaultValue(0f); a zero chance
                /// is neither written nor distinguishable from a missing one.
                /// </summary>
                private float _chance;
                private IExtension extensionObject;

                [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
                [System.ComponentModel.DefaultValue(0)]
                public int id {
                    get {
                        return _id;
                    }

                    set {
                        _id = value;
                    }
                }

                [ProtoMember(2, IsRequired = false, Name = "chance", DataFormat = DataFormat.FixedSize)]
                [System.ComponentModel.DefaultValue(0f)]
                public float chance {
                    get {
                        return _chance;
                    }

                    set {
                        _chance = value;
                    }
                }

                IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }
            }
            /// <summary>
            /// Holds the group's SubAttributeGroupDetail entries under the name skillList. Entries
            /// keep payload order, and duplicate ids are kept as separate entries.
            /// </summary>
            private List<SubAttributeGroupDetail> _skillList = new List<SubAttributeGroupDetail>();
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, Name = "skillList", DataFormat = DataFormat.Default)]
            public List<SubAttributeGroupDetail> skillList {
                get {
                    return _skillList;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Keyed by id and carrying two floats, omax and lv25, each four bytes on the wire. Both
        /// default to 0, so a zero value is omitted and reads back as 0.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "SubAttribute")]
        public class SubAttribute : IExtensible {
            private int _id;
            private float _omax;
            private float _lv25;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "omax", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float omax {
                get {
                    return _omax;
                }

                set {
                    _omax = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "lv25", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float lv25 {
                get {
                    return _lv25;
                }

                set {
                    _lv25 = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Root-level settings declared between nested types. Their position in the class has no
        /// effect on serialization, which goes by the tags 11 and 12 on their properties.
        /// </summary>
        private int _playerLvMax = 100;
        private int _heroLvMax = 50;

        /// <summary>
        /// Maps an id to a prefab string. The string is stored as given, and an empty prefab is
        /// omitted on write.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "DieEffect")]
        public class DieEffect : IExtensible {
            private int _id;
            private string _prefab = string.Empty;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "prefab", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string prefab {
                get {
                    return _prefab;
                }

                set {
                    _prefab = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// An achievement record: id, type, name, string parameters, rewards, description and an
        /// enabled flag under tags 1 to 7. The parameters are kept as strings, and nothing here
        /// converts them.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "AchievementItem")]
        public class AchievementItem : IExtensible {
            /// <summary>
            /// Starts at 1 to match DefaultValue(1) on type. A type of 1 is not written, and a
            /// missing type reads back as 1, not 0.
            /// </summary>
            private int _type = 1;
            private string _name = string.Empty;
            /// <summary>
            /// Parameters are plain strings in payload order; duplicates and empty strings are kept
            /// as they are.
            /// </summary>
            private List<string> _parameters = new List<string>();
            private List<RewardItem> _RewardItems = new List<RewardItem>(); // 成就獎勵

            private string _description = string.Empty;
            /// <summary>
            /// Defaults to false, matching DefaultValue(false); a disabled achievement writes no
            /// tag 7 at all.
            /// </summary>
            private bool _enabled;
            private int _id;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "type", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(1)]
            public int type {
                get {
                    return _type;
                }

                set {
                    _type = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            /// <summary>
            /// Get-only repeated string field: each string is written as its own tag-4 entry.
            /// Readers add to the existing list rather than replacing it.
            /// </summary>
            [ProtoMember(4, Name = "parameters", DataFormat = DataFormat.Default)]
            public List<string> parameters {
                get {
                    return _parameters;
                }
            }

            /// <summary>
            /// The property name is capitalised, unlike its neighbours. Only tag 5 identifies it on
            /// the wire, so renaming it does not change the payload.
            /// </summary>
            [ProtoMember(5, Name = "RewardItems", DataFormat = DataFormat.Default)]
            public List<RewardItem> RewardItems {
                get {
                    return _RewardItems;
                }
            }

            [ProtoMember(6, IsRequired = false, Name = "description", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string description {
                get {
                    return _description;
                }

                set {
                    _description = value;
                }
            }

            /// <summary>
            /// A bool in Default format is written as a one-byte varint under tag 7, and only when
            /// it is true.
            /// </summary>
            [ProtoMember(7, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(false)]
            public bool enabled {
                get {
                    return _enabled;
                }

                set {
                    _enabled = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Holds three int limits under tags 1 to 3 and six formula strings under tags 4 to 9. The
        /// strings are kept as text and never evaluated here; an empty formula is omitted on write.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "RankData")]
        public class RankData : IExtensible {
            private string _formulaExpToLv = string.Empty;
            private string _formulaLvToExp = string.Empty;
            private string _formulaHeroHP = string.Empty;
            private string _formulaHeroATK = string.Empty;
            private string _formulaHeroDEF = string.Empty;
            private string _formulaHeroAP = string.Empty;
            private int _maxLv;
            private int _costGold;
            private int _costHero;
            private IExtension extensionObject;

            /// <summary>
            /// A varint under tag 1 that is omitted when 0. The type does not check it against
            /// playerLvMax or heroLvMax.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = "maxLv", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int maxLv {
                get {
                    return _maxLv;
                }

                set {
                    _maxLv = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "costGold", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int costGold {
                get {
                    return _costGold;
                }

                set {
                    _costGold = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "costHero", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int costHero {
                get {
                    return _costHero;
                }

                set {
                    _costHero = value;
                }
            }

            /// <summary>
            /// Tags 4 to 9 are all strings with an empty default. A missing formula reads back as
            /// "", so callers cannot tell an unset formula from an empty one.
            /// </summary>
            [ProtoMember(4, IsRequired = false, Name = "formulaExpToLv", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaExpToLv {
                get {
                    return _formulaExpToLv;
                }

                set {
                    _formulaExpToLv = value;
                }
            }

            [ProtoMember(5, IsRequired = false, Name = "formulaLvToExp", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaLvToExp {
                get {
                    return _formulaLvToExp;
                }

                set {
                    _formulaLvToExp = value;
                }
            }

            [ProtoMember(6, IsRequired = false, Name = "formulaHeroHP", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaHeroHP {
                get {
                    return _formulaHeroHP;
                }

                set {
                    _formulaHeroHP = value;
                }
            }

            [ProtoMember(7, IsRequired = false, Name = "formulaHeroATK", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaHeroATK {
                get {
                    return _formulaHeroATK;
                }

                set {
                    _formulaHeroATK = value;
                }
            }

            [ProtoMember(8, IsRequired = false, Name = "formulaHeroDEF", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaHeroDEF {
                get {
                    return _formulaHeroDEF;
                }

                set {
                    _formulaHeroDEF = value;
                }
            }

            [ProtoMember(9, IsRequired = false, Name = "formulaHeroAP", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string formulaHeroAP {
                get {
                    return _formulaHeroAP;
                }

                set {
                    _formulaHeroAP = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// Starts at 1 to match DefaultValue(1) on sellHeroValue. This way an unset value and a
        /// stored 1 both read back as 1.
        /// </summary>
        private int _sellHeroValue = 1;
        /// <summary>
        /// One weighted reward: a float chance and a RewardItem. The reward defaults to null, so an
        /// entry can decode with a chance but no reward.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "DailyBonusGiveItem")]
        public class DailyBonusGiveItem : IExtensible {
            private float _chance;
            private RewardItem _reward;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "chance", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float chance {
                get {
                    return _chance;
                }

                set {
                    _chance = value;
                }
            }

            /// <summary>
            /// A nested message under tag 2. When null it is not written, and a missing reward
            /// reads back as null.
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name = "reward", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public RewardItem reward {
                get {
                    return _reward;
                }

                set {
                    _reward = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// A group id with its list of DailyBonusGiveItem entries. The items are appended in
        /// payload order, and nothing here normalises their chances.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "DailyBonusGiveGroup")]
        public class DailyBonusGiveGroup : IExtensible {
            private int _id;
            private List<DailyBonusGiveItem> _items = new List<DailyBonusGiveItem>();
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, Name = "items", DataFormat = DataFormat.Default)]
            public List<DailyBonusGiveItem> items {
                get {
                    return _items;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// A record with an id, two int counts named clamQty and cdQty, and a reward list. All
        /// three ints default to 0 and are omitted on write when 0.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "DailyBonusItem")]
        public class DailyBonusItem : IExtensible {
            private int _id;
            private int _clamQty;
            private int _cdQty;
            private List<RewardItem> _rewards = new List<RewardItem>();
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "clamQty", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int clamQty {
                get {
                    return _clamQty;
                }

                set {
                    _clamQty = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "cdQty", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int cdQty {
                get {
                    return _cdQty;
                }

                set {
                    _cdQty = value;
                }
            }

            [ProtoMember(4, Name = "rewards", DataFormat = DataFormat.Default)]
            public List<RewardItem> rewards {
                get {
                    return _rewards;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// A daily-bonus area with an id, its DailyBonusItem list, an optional TimeSchedule, a
        /// name, a description and an imageID. Only the schedule can be null after reading; the
        /// strings default to "".
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "DailyBonusArea")]
        public class DailyBonusArea : IExtensible {
            private int _id;
            private List<DailyBonusItem> _items = new List<DailyBonusItem>();
            private TimeSchedule _schedule;
            private string _name = string.Empty;
            private string _description = string.Empty;
            private int _imageID;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, Name = "items", DataFormat = DataFormat.Default)]
            public List<DailyBonusItem> items {
                get {
                    return _items;
                }
            }

            /// <summary>
            /// Defaults to null. Tag 3 is written only when a schedule is set, and a payload
            /// without it leaves schedule null, so readers must check it.
            /// </summary>
            [ProtoMember(3, IsRequired = false, Name = "schedule", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public TimeSchedule schedule {
                get {
                    return _schedule;
                }

                set {
                    _schedule = value;
                }
            }

            [ProtoMember(4, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name {
                get {
                    return _name;
                }

                set {
                    _name = value;
                }
            }

            [ProtoMember(5, IsRequired = false, Name = "description", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string description {
                get {
                    return _description;
                }

                set {
                    _description = value;
                }
            }

            /// <summary>
            /// An int under tag 6 that defaults to 0. Zero is not written, so an area with imageID
            /// 0 has no tag 6 in its payload.
            /// </summary>
            [ProtoMember(6, IsRequired = false, Name = "imageID", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int imageID {
                get {
                    return _imageID;
                }

                set {
                    _imageID = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// The defaults 36000, 2, 60 and 60 each match the DefaultValue on their property. Setting
        /// a value equal to its default makes it vanish from the payload, and a reader still gets
        /// the same number back.
        /// </summary>
        private int _dailyBonusGiveInterval = 36000;
        private int _dailyBonusGiveLimit = 2;
        private int _staminaRecoverTime = 60;
        private int _dailyBonusGiveFullAlertTime = 60;
        /// <summary>
        /// Item rank settings under tags 2 to 6; tag 1 is not used in this type. maxItemLv and the
        /// three upgrade values start at 1, 2 and 3, matching their DefaultValue attributes.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "ItemRankData")]
        public class ItemRankData : IExtensible {
            private int _maxItemLv = 1;
            private int _itemLv1UpgradeValue = 1;
            private int _itemLv2UpgradeValue = 2;
            private int _itemLv3UpgradeValue = 3;
            private int _costGold;
            private IExtension extensionObject;

            /// <summary>
            /// The first declared tag here is 2. A new field added to this type must not reuse any
            /// of tags 2 to 6.
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name = "costGold", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int costGold {
                get {
                    return _costGold;
                }

                set {
                    _costGold = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "maxItemLv", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(1)]
            public int maxItemLv {
                get {
                    return _maxItemLv;
                }

                set {
                    _maxItemLv = value;
                }
            }

            /// <summary>
            /// The three upgrade values default to 1, 2 and 3 in both the initializer and
            /// DefaultValue. For example, itemLv2UpgradeValue set to 2 writes no tag 5 and reads
            /// back as 2, while 4 is written as a one-byte varint.
            /// </summary>
            [ProtoMember(4, IsRequired = false, Name = "itemLv1UpgradeValue", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(1)]
            public int itemLv1UpgradeValue {
                get {
                    return _itemLv1UpgradeValue;
                }

                set {
                    _itemLv1UpgradeValue = value;
                }
            }

            [ProtoMember(5, IsRequired = false, Name = "itemLv2UpgradeValue", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(2)]
            public int itemLv2UpgradeValue {
                get {
                    return _itemLv2UpgradeValue;
                }

                set {
                    _itemLv2UpgradeValue = value;
                }
            }

            [ProtoMember(6, IsRequired = false, Name = "itemLv3UpgradeValue", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(3)]
            public int itemLv3UpgradeValue {
                get {
                    return _itemLv3UpgradeValue;
                }

                set {
                    _itemLv3UpgradeValue = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// One row per diffRank, holding three per-level upgrade chances and a fail chance. This
        /// type neither checks that the four floats lie in any range nor that they add up to any
        /// total.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "ItemUpgradeChanceData")]
        public class ItemUpgradeChanceData : IExtensible {
            private int _diffRank;
            private float _lv1UpgradeChance;
            private float _lv2UpgradeChance;
            private float _lv3UpgradeChance;
            private float _failUpgradeChance;
            private IExtension extensionObject;

            /// <summary>
            /// An int varint under tag 1 that defaults to 0 and is omitted when 0. A negative
            /// diffRank is stored but costs ten bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = false, Name = "diffRank", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int diffRank {
                get {
                    return _diffRank;
                }

                set {
                    _diffRank = value;
                }
            }

            /// <summary>
            /// Each chance is a four-byte float. A zero chance is not written, so a row with every
            /// chance at 0 carries only its diffRank.
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name = "lv1UpgradeChance", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float lv1UpgradeChance {
                get {
                    return _lv1UpgradeChance;
                }

                set {
                    _lv1UpgradeChance = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "lv2UpgradeChance", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float lv2UpgradeChance {
                get {
                    return _lv2UpgradeChance;
                }

                set {
                    _lv2UpgradeChance = value;
                }
            }

            [ProtoMember(4, IsRequired = false, Name = "lv3UpgradeChance", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float lv3UpgradeChance {
                get {
                    return _lv3UpgradeChance;
                }

                set {
                    _lv3UpgradeChance = value;
                }
            }

            [ProtoMember(5, IsRequired = false, Name = "failUpgradeChance", DataFormat = DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(0f)]
            public float failUpgradeChance {
                get {
                    return _failUpgradeChance;
                }

                set {
                    _failUpgradeChance = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// An id, an int type and a source string. The type starts at 1, like AchievementItem.type,
        /// and a missing type reads back as 1.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "CollectionItem")]
        public class CollectionItem : IExtensible {
            /// <summary>
            /// Matches DefaultValue(1); changing either the initializer or the attribute alone
            /// would make an unwritten type read back as a different number.
            /// </summary>
            private int _type = 1;
            private int _id;
            private string _source = string.Empty;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "type", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(1)]
            public int type {
                get {
                    return _type;
                }

                set {
                    _type = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "source", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string source {
                get {
                    return _source;
                }

                set {
                    _source = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// A group id, its CollectionItem list under tag 2 and an int crystal count under tag 3. It
        /// is the element type of both collection lists on the root.
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "CollectionGroup")]
        public class CollectionGroup : IExtensible {
            private int _id;
            private List<CollectionItem> _items = new List<CollectionItem>();
            private int _crystal;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "id", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int id {
                get {
                    return _id;
                }

                set {
                    _id = value;
                }
            }

            [ProtoMember(2, Name = "items", DataFormat = DataFormat.Default)]
            public List<CollectionItem> items {
                get {
                    return _items;
                }
            }

            /// <summary>
            /// Omitted when 0, so a group with no crystal value and one with 0 look the same after
            /// reading.
            /// </summary>
            [ProtoMember(3, IsRequired = false, Name = "crystal", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(0)]
            public int crystal {
                get {
                    return _crystal;
                }

                set {
                    _crystal = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        /// <summary>
        /// 廣告設定
        /// </summary>
        [Serializable]
        [ProtoContract(Name = "AdsSetting")]
        public class AdsSetting : IExtensible {
            /// <summary>
            /// 廣告
            /// </summary>
            [Serializable]
            [ProtoContract(Name = "AdsItem")]
            public class AdsItem : IExtensible {
                /// <summary>
                /// Starts at true to match DefaultValue(true). Only a disabled item writes tag 1,
                /// and an item whose payload has no tag 1 reads as enabled.
                /// </summary>
                private bool _enabled = true;
                private string _id = string.Empty;
                private int _cd;
                private int _limit;
                private IExtension extensionObject;

                [ProtoMember(1, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default)]
                [System.ComponentModel.DefaultValue(true)]
                public bool enabled {
                    get {
                        return _enabled;
                    }

                    set {
                        _enabled = value;
                    }
                }

                /// <summary>
                /// Unlike the other ids in this contract, this id is a string under tag 2, written
                /// as length-prefixed text and omitted when empty.
                /// </summary>
                [ProtoMember(2, IsRequired = false, Name = "id", DataFormat = DataFormat.Default)]
                [System.ComponentModel.DefaultValue("")]
                public string id {
                    get {
                        return _id;
                    }

                    set {
                        _id = value;
                    }
                }

                [ProtoMember(3, IsRequired = false, Name = "cd", DataFormat = DataFormat.TwosComplement)]
                [System.ComponentModel.DefaultValue(0)]
                public int cd {
                    get {
                        return _cd;
                    }

                    set {
                        _cd = value;
                    }
                }

                [ProtoMember(4, IsRequired = false, Name = "limit", DataFormat = DataFormat.TwosComplement)]
                [System.ComponentModel.DefaultValue(0)]
                public int limit {
                    get {
                        return _limit;
                    }

                    set {
                        _limit = value;
                    }
                }

                IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }
            }
            /// <summary>
            /// Three optional AdsItem slots under tags 1 to 3. Each stays null unless its tag is
            /// present, so an AdsSetting can decode with any of them missing.
            /// </summary>
            private AdsItem _map;
            private AdsItem _stamina;
            private AdsItem _bag;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired = false, Name = "map", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public AdsItem map {
                get {
                    return _map;
                }

                set {
                    _map = value;
                }
            }

            [ProtoMember(2, IsRequired = false, Name = "stamina", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public AdsItem stamina {
                get {
                    return _stamina;
                }

                set {
                    _stamina = value;
                }
            }

            [ProtoMember(3, IsRequired = false, Name = "bag", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public AdsItem bag {
                get {
                    return _bag;
                }

                set {
                    _bag = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// The only member marked IsRequired = true, so it is not subject to the default-value
        /// skipping the scalar members use. The backing field still starts as null.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "baseContent", DataFormat = DataFormat.Default)]
        public BaseContent baseContent {
            get {
                return _baseContent;
            }

            set {
                _baseContent = value;
            }
        }

        /// <summary>
        /// Each list property has only a getter; callers add, remove or clear entries on the
        /// returned list instead of assigning a new one.
        /// </summary>
        [ProtoMember(2, Name = "basicClassList", DataFormat = DataFormat.Default)]
        public List<BasicClass> basicClassList {
            get {
                return _basicClassList;
            }
        }

        [ProtoMember(3, Name = "basicWeaponList", DataFormat = DataFormat.Default)]
        public List<BasicWeapon> basicWeaponList {
            get {
                return _basicWeaponList;
            }
        }

        [ProtoMember(4, Name = "formulaList", DataFormat = DataFormat.Default)]
        public List<Formula> formulaList {
            get {
                return _formulaList;
            }
        }

        [ProtoMember(5, Name = "itemTypeList", DataFormat = DataFormat.Default)]
        public List<ItemType> itemTypeList {
            get {
                return _itemTypeList;
            }
        }

        [ProtoMember(6, Name = "primaryAttributeList", DataFormat = DataFormat.Default)]
        public List<PrimaryAttribute> primaryAttributeList {
            get {
                return _primaryAttributeList;
            }
        }

        [ProtoMember(7, Name = "classLocationList", DataFormat = DataFormat.Default)]
        public List<ClassLocation> classLocationList {
            get {
                return _classLocationList;
            }
        }

        /// <summary>
        /// Tag 8 sits among the list members but is a single four-byte float. It is omitted when 0
        /// and reads back as 0 when absent.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = "activeSkillCD", DataFormat = DataFormat.FixedSize)]
        [System.ComponentModel.DefaultValue(0f)]
        public float activeSkillCD {
            get {
                return _activeSkillCD;
            }

            set {
                _activeSkillCD = value;
            }
        }

        [ProtoMember(9, Name = "subAttributeGroupList", DataFormat = DataFormat.Default)]
        public List<SubAttributeGroup> subAttributeGroupList {
            get {
                return _subAttributeGroupList;
            }
        }

        [ProtoMember(10, Name = "subAttributeList", DataFormat = DataFormat.Default)]
        public List<SubAttribute> subAttributeList {
            get {
                return _subAttributeList;
            }
        }

        /// <summary>
        /// Tag 11 varint with a default of 100. A value of 100 is not written, while 120, for
        /// example, is written as a one-byte varint.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name = "playerLvMax", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(100)]
        public int playerLvMax {
            get {
                return _playerLvMax;
            }

            set {
                _playerLvMax = value;
            }
        }

        [ProtoMember(12, IsRequired = false, Name = "heroLvMax", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(50)]
        public int heroLvMax {
            get {
                return _heroLvMax;
            }

            set {
                _heroLvMax = value;
            }
        }

        [ProtoMember(13, Name = "dieEffectList", DataFormat = DataFormat.Default)]
        public List<DieEffect> dieEffectList {
            get {
                return _dieEffectList;
            }
        }

        [ProtoMember(14, Name = "achievementList", DataFormat = DataFormat.Default)]
        public List<AchievementItem> achievementList {
            get {
                return _achievementList;
            }
        }

        [ProtoMember(15, Name = "rankList", DataFormat = DataFormat.Default)]
        public List<RankData> rankList {
            get {
                return _rankList;
            }
        }

        [ProtoMember(16, IsRequired = false, Name = "sellHeroValue", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(1)]
        public int sellHeroValue {
            get {
                return _sellHeroValue;
            }

            set {
                _sellHeroValue = value;
            }
        }

        [ProtoMember(17, Name = "dailyBonusGiveGroupTable", DataFormat = DataFormat.Default)]
        public List<DailyBonusGiveGroup> dailyBonusGiveGroupTable {
            get {
                return _dailyBonusGiveGroupTable;
            }
        }

        /// <summary>
        /// TwosComplement is given on a repeated int. Without IsPacked, each element is written as
        /// a separate varint, so a negative element costs ten bytes plus its tag.
        /// </summary>
        [ProtoMember(18, Name = "dailyBonusGiveData", DataFormat = DataFormat.TwosComplement)]
        public List<int> dailyBonusGiveData {
            get {
                return _dailyBonusGiveData;
            }
        }

        /// <summary>
        /// Omitted when it equals 36000. Setting it to 72000, for example, writes tag 19 followed
        /// by a three-byte varint.
        /// </summary>
        [ProtoMember(19, IsRequired = false, Name = "dailyBonusGiveInterval", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(36000)]
        public int dailyBonusGiveInterval {
            get {
                return _dailyBonusGiveInterval;
            }

            set {
                _dailyBonusGiveInterval = value;
            }
        }

        [ProtoMember(20, IsRequired = false, Name = "dailyBonusGiveLimit", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(2)]
        public int dailyBonusGiveLimit {
            get {
                return _dailyBonusGiveLimit;
            }

            set {
                _dailyBonusGiveLimit = value;
            }
        }

        [ProtoMember(21, Name = "dailyBonusAreaList", DataFormat = DataFormat.Default)]
        public List<DailyBonusArea> dailyBonusAreaList {
            get {
                return _dailyBonusAreaList;
            }
        }

        [ProtoMember(22, IsRequired = false, Name = "staminaRecoverTime", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(60)]
        public int staminaRecoverTime {
            get {
                return _staminaRecoverTime;
            }

            set {
                _staminaRecoverTime = value;
            }
        }

        [ProtoMember(23, IsRequired = false, Name = "dailyBonusGiveFullAlertTime", DataFormat = DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(60)]
        public int dailyBonusGiveFullAlertTime {
            get {
                return _dailyBonusGiveFullAlertTime;
            }

            set {
                _dailyBonusGiveFullAlertTime = value;
            }
        }

        [ProtoMember(24, Name = "itemRankList", DataFormat = DataFormat.Default)]
        public List<ItemRankData> itemRankList {
            get {
                return _itemRankList;
            }
        }

        [ProtoMember(25, Name = "itemUpgradeChanceList", DataFormat = DataFormat.Default)]
        public List<ItemUpgradeChanceData> itemUpgradeChanceList {
            get {
                return _itemUpgradeChanceList;
            }
        }

        /// <summary>
        /// Tags jump from 25 to 31 here. Readers match by number only, so these values must not be
        /// changed without also changing every payload that uses them.
        /// </summary>
        [ProtoMember(31, Name = "heroCollectionList", DataFormat = DataFormat.Default)]
        public List<CollectionGroup> heroCollectionList {
            get {
                return _heroCollectionList;
            }
        }

        [ProtoMember(32, Name = "equipmentCollectionList", DataFormat = DataFormat.Default)]
        public List<CollectionGroup> equipmentCollectionList {
            get {
                return _equipmentCollectionList;
            }
        }
        /// <summary>
        /// Declared next to its property rather than with the other fields. It stays null until set
        /// or read, because it has no initializer.
        /// </summary>
        private AdsSetting _adsSetting;

        /// <summary>
        /// Optional nested message under tag 33. It is null when absent from the payload and is not
        /// written while null.
        /// </summary>
        [ProtoMember(33, IsRequired = false, Name = "adsSetting", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public AdsSetting adsSetting {
            get {
                return _adsSetting;
            }

            set {
                _adsSetting = value;
            }
        }

        /// <summary>
        /// Root-level counterpart of the nested GetExtensionObject methods. It keeps fields with
        /// unknown tags from a ConfigContent payload in extensionObject so that writing the object
        /// back out emits them again.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    
}
