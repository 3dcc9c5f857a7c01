/*
 * Protobuf-net message classes for one skill record, which
 * ContentManager.GetCustomSkillContent(id) returns from its store under that id and the
 * CustomSkill content type, or null when no record of this class is filed there. The outer class
 * holds scalar settings, repeated lists and optional sub-messages; nested classes model the basic
 * skills with positional overrides, a buff-effect replacement, triggers, behaviour prefabs and a
 * timed pattern of notes. Properties only read and write backing fields, with no checks, so values
 * arrive exactly as decoded. Each class keeps an extension store for fields it does not declare.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One skill (type 22): the basic skills it runs with their overrides, how it is cast and
    /// triggered, its prefabs, and its timing pattern.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CustomSkillContent")]
    public class CustomSkillContent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net creates instances through this public parameterless constructor before
        /// applying decoded fields, so the initialisers below (empty strings, empty lists, null
        /// messages) are what any field left out of the data reads as.
        /// </summary>
        public CustomSkillContent() {}

        /// <summary>
        /// Required field 1 with no initialiser: a new instance, or data that lacks field 1, leaves
        /// it null, and nothing in this class fills it in.
        /// </summary>
        private BaseContent _baseContent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }
        /// <summary>
        /// Starts as the empty string, so a record without field 2 reads back as empty text rather
        /// than null; objectPrefab, indicatorPrefab, basicSkillPrefab, skillPrefab and
        /// SkillPrefab.prefab start the same way.
        /// </summary>
        private string _description = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// TwosComplement writes the int as a plain varint; with DefaultValue 0, protobuf-net
        /// leaves it out when it is zero and a missing field reads as zero, so an imageID of 0 and
        /// no imageID look the same. The other int fields here behave alike.
        /// </summary>
        private int _imageID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"imageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int imageID
        {
            get { return _imageID; }
            set { _imageID = value; }
        }
        /// <summary>
        /// FixedSize stores a float in four bytes whatever its value; like the ints, atb, castTime
        /// and attackTime are left out at 0 and read back as 0 when absent.
        /// </summary>
        private float _atb;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"atb", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float atb
        {
            get { return _atb; }
            set { _atb = value; }
        }
        private float _castTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"castTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float castTime
        {
            get { return _castTime; }
            set { _castTime = value; }
        }
        private float _attackTime;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"attackTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float attackTime
        {
            get { return _attackTime; }
            set { _attackTime = value; }
        }
        /// <summary>
        /// Bools default to false and are written only when true, so an encoded record carries just
        /// the flags that are set.
        /// </summary>
        private bool _isBuff;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isBuff
        {
            get { return _isBuff; }
            set { _isBuff = value; }
        }
        private bool _castToBuff;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"castToBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool castToBuff
        {
            get { return _castToBuff; }
            set { _castToBuff = value; }
        }
        /// <summary>
        /// A raw int with no range check here. ContentManager.GetCastType searches the basic
        /// skills' castTypeList for an id and returns null both for an id with no entry and while
        /// the basic skills are not loaded.
        /// </summary>
        private int _castType;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"castType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int castType
        {
            get { return _castType; }
            set { _castType = value; }
        }
        /// <summary>
        /// Getter only: protobuf-net adds decoded entries to the list created here, in the order
        /// they appear in the data, so it is empty rather than null when the data has none; check
        /// Count before reading by index. The other lists in these classes work the same way.
        /// </summary>
        private readonly List<string> _castParameters = new List<string>();
        [global::ProtoBuf.ProtoMember(10, Name=@"castParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> castParameters
        {
            get { return _castParameters; }
        }
        /// <summary>
        /// Like castType, an int taken as decoded; this class attaches no meaning to any value.
        /// </summary>
        private int _targetType;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"targetType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int targetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }
        /// <summary>
        /// Entries keep the data's order, and nothing here stops two entries from sharing one id.
        /// </summary>
        private readonly List<BasicSkill> _basicSkillList = new List<BasicSkill>();
        [global::ProtoBuf.ProtoMember(12, Name=@"basicSkillList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BasicSkill> basicSkillList
        {
            get { return _basicSkillList; }
        }
        /// <summary>
        /// Message fields such as this one have no initialiser and DefaultValue null, so they are
        /// null whenever the data omits them; test for null before reading id or isOverride.
        /// </summary>
        private BuffEffect _buffEffect = null;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"buffEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BuffEffect buffEffect
        {
            get { return _buffEffect; }
            set { _buffEffect = value; }
        }
        /// <summary>
        /// Each of the four triggers is a separate optional message, so any of them can be null
        /// while the others are set.
        /// </summary>
        private SkillTrigger _activeTrigger = null;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"activeTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillTrigger activeTrigger
        {
            get { return _activeTrigger; }
            set { _activeTrigger = value; }
        }
        /// <summary>
        /// Zero is the default and what a record without field 15 reads as; nothing in this class
        /// treats it as a special value.
        /// </summary>
        private int _activeTriggerFailSkill;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"activeTriggerFailSkill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int activeTriggerFailSkill
        {
            get { return _activeTriggerFailSkill; }
            set { _activeTriggerFailSkill = value; }
        }
        private SkillTrigger _buffActiveTrigger = null;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"buffActiveTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillTrigger buffActiveTrigger
        {
            get { return _buffActiveTrigger; }
            set { _buffActiveTrigger = value; }
        }
        private SkillTrigger _buffSubActiveTrigger = null;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"buffSubActiveTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillTrigger buffSubActiveTrigger
        {
            get { return _buffSubActiveTrigger; }
            set { _buffSubActiveTrigger = value; }
        }
        private SkillTrigger _buffFinishTrigger = null;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"buffFinishTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillTrigger buffFinishTrigger
        {
            get { return _buffFinishTrigger; }
            set { _buffFinishTrigger = value; }
        }
        /// <summary>
        /// The two interrupt flags are independent; a record that sets neither reads both as false.
        /// </summary>
        private bool _interruptWhenCasterDied;
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"interruptWhenCasterDied", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool interruptWhenCasterDied
        {
            get { return _interruptWhenCasterDied; }
            set { _interruptWhenCasterDied = value; }
        }
        private bool _interruptWhenPhaseChanged;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"interruptWhenPhaseChanged", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool interruptWhenPhaseChanged
        {
            get { return _interruptWhenPhaseChanged; }
            set { _interruptWhenPhaseChanged = value; }
        }
        /// <summary>
        /// Null when the data has no pattern; a Pattern that is present may still hold no notes.
        /// </summary>
        private Pattern _pattern = null;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"pattern", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Pattern pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }
        private string _objectPrefab = "";
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"objectPrefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string objectPrefab
        {
            get { return _objectPrefab; }
            set { _objectPrefab = value; }
        }
        private string _indicatorPrefab = "";
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"indicatorPrefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string indicatorPrefab
        {
            get { return _indicatorPrefab; }
            set { _indicatorPrefab = value; }
        }
        private string _basicSkillPrefab = "";
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"basicSkillPrefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string basicSkillPrefab
        {
            get { return _basicSkillPrefab; }
            set { _basicSkillPrefab = value; }
        }
        private string _skillPrefab = "";
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"skillPrefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string skillPrefab
        {
            get { return _skillPrefab; }
            set { _skillPrefab = value; }
        }
        /// <summary>
        /// The list and the single skillPrefab string above are separate fields, each kept as
        /// decoded; this class does not merge or compare them.
        /// </summary>
        private readonly List<SkillPrefab> _skillPrefabList = new List<SkillPrefab>();
        [global::ProtoBuf.ProtoMember(26, Name=@"skillPrefabList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillPrefab> skillPrefabList
        {
            get { return _skillPrefabList; }
        }

        /// <summary>
        /// A basic skill of the base table (by id), with the parameters this skill overrides by
        /// position: an entry counts only when isOverride is set.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicSkill")]
        public class BasicSkill : global::ProtoBuf.IExtensible
        {
            public BasicSkill() {}

            /// <summary>
            /// Nothing here checks this id against the base table; a BasicSkill with an unknown id
            /// decodes without error.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// A present BuffEffect still counts only when its isOverride is set, so a null here
            /// and one with isOverride false leave the base table's buff effect in place.
            /// </summary>
            private BuffEffect _buffEffect = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buffEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public BuffEffect buffEffect
            {
                get { return _buffEffect; }
                set { _buffEffect = value; }
            }
            /// <summary>
            /// Overrides are matched by position, so a slot that should not override must still be
            /// present, with isOverride false, to keep the later entries at their indices; an empty
            /// list overrides nothing.
            /// </summary>
            private readonly List<CommandOverride> _commandParameters = new List<CommandOverride>();
            [global::ProtoBuf.ProtoMember(3, Name=@"commandParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<CommandOverride> commandParameters
            {
                get { return _commandParameters; }
            }
            /// <summary>
            /// Same positional rule as commandParameters, with float values in place of strings;
            /// the two lists are indexed separately and may differ in length.
            /// </summary>
            private readonly List<FormulaOverride> _formulaParameters = new List<FormulaOverride>();
            [global::ProtoBuf.ProtoMember(4, Name=@"formulaParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<FormulaOverride> formulaParameters
            {
                get { return _formulaParameters; }
            }

            /// <summary>
            /// One positional slot of commandParameters; value is text and starts empty.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CommandOverride")]
            public class CommandOverride : global::ProtoBuf.IExtensible
            {
                public CommandOverride() {}

                /// <summary>
                /// A slot with this flag false is ignored whatever value holds, and the flag itself
                /// is left out of the data when false.
                /// </summary>
                private bool _isOverride;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isOverride", DataFormat = global::ProtoBuf.DataFormat.Default)]
                [global::System.ComponentModel.DefaultValue(default(bool))]
                public bool isOverride
                {
                    get { return _isOverride; }
                    set { _isOverride = value; }
                }
                private string _value = "";
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                /// <summary>
                /// Holds any fields found in the data that this class does not declare, so they
                /// survive a decode and re-encode; protobuf-net asks for the store with
                /// createIfMissing, and it is made only then. Each class here keeps its own.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// One positional slot of formulaParameters, shaped like CommandOverride but carrying a
            /// float.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormulaOverride")]
            public class FormulaOverride : global::ProtoBuf.IExtensible
            {
                public FormulaOverride() {}

                private bool _isOverride;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isOverride", DataFormat = global::ProtoBuf.DataFormat.Default)]
                [global::System.ComponentModel.DefaultValue(default(bool))]
                public bool isOverride
                {
                    get { return _isOverride; }
                    set { _isOverride = value; }
                }
                /// <summary>
                /// Left out when 0: an override to 0 with isOverride set encodes the flag alone,
                /// and decoding gives back value 0 from the default, so the override still takes
                /// effect.
                /// </summary>
                private float _value;
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                [global::System.ComponentModel.DefaultValue(default(float))]
                public float value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// BasicSkill's own extension store, separate from those of its nested override
            /// classes.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>A buff effect id that replaces the base table's when isOverride is set.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BuffEffect")]
        public class BuffEffect : global::ProtoBuf.IExtensible
        {
            public BuffEffect() {}

            /// <summary>
            /// ContentManager.GetBuffEffect searches the basic skills' buffEffectList for an id and
            /// returns null when none matches or the basic skills are not loaded.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Written only when true; a decoded BuffEffect without this flag reads it as false.
            /// </summary>
            private bool _isOverride;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isOverride", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isOverride
            {
                get { return _isOverride; }
                set { _isOverride = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>A trigger kind (an id of the base table's trigger lists) and its parameter texts.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillTrigger")]
        public class SkillTrigger : global::ProtoBuf.IExtensible
        {
            public SkillTrigger() {}

            /// <summary>
            /// An int id with no range check; 0, the default, is also what a trigger without field
            /// 1 reads as.
            /// </summary>
            private int _type;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// Raw strings in data order; this class neither parses them nor checks their count
            /// against the trigger kind.
            /// </summary>
            private readonly List<string> _parameters = new List<string>();
            [global::ProtoBuf.ProtoMember(2, Name=@"parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<string> parameters
            {
                get { return _parameters; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>A behaviour prefab and the script id (SkillBehaviorID) that runs it.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillPrefab")]
        public class SkillPrefab : global::ProtoBuf.IExtensible
        {
            public SkillPrefab() {}

            private string _prefab = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string prefab
            {
                get { return _prefab; }
                set { _prefab = value; }
            }
            /// <summary>
            /// Taken as decoded and not checked against any script id list in this class; 0 is the
            /// default and reads back for a missing field.
            /// </summary>
            private int _script;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"script", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int script
            {
                get { return _script; }
                set { _script = value; }
            }
            /// <summary>
            /// Strings in data order, handed over unparsed; empty when the data has none.
            /// </summary>
            private readonly List<string> _parameters = new List<string>();
            [global::ProtoBuf.ProtoMember(3, Name=@"parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<string> parameters
            {
                get { return _parameters; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>Timed notes over total seconds, each at a caster slot.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Pattern")]
        public class Pattern : global::ProtoBuf.IExtensible
        {
            public Pattern() {}

            /// <summary>
            /// Nothing here checks total against the notes' times, so a note may fall after total
            /// or total may be 0.
            /// </summary>
            private float _total;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"total", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float total
            {
                get { return _total; }
                set { _total = value; }
            }
            /// <summary>
            /// A flag only; the rotation it selects is not applied in this class.
            /// </summary>
            private bool _randomRotate;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"randomRotate", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool randomRotate
            {
                get { return _randomRotate; }
                set { _randomRotate = value; }
            }
            /// <summary>
            /// Notes keep the data's order; nothing here sorts them by time, so code that needs
            /// time order must sort them or rely on the data being sorted.
            /// </summary>
            private readonly List<Note> _data = new List<Note>();
            [global::ProtoBuf.ProtoMember(3, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<Note> data
            {
                get { return _data; }
            }

            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Note")]
            public class Note : global::ProtoBuf.IExtensible
            {
                public Note() {}

                /// <summary>
                /// Stored in four fixed bytes; 0 is both a note at time 0 and a note whose time was
                /// left out of the data.
                /// </summary>
                private float _time;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                [global::System.ComponentModel.DefaultValue(default(float))]
                public float time
                {
                    get { return _time; }
                    set { _time = value; }
                }
                /// <summary>
                /// An int with no range check against the caster slots; negative values decode as
                /// given, each taking ten bytes on the wire.
                /// </summary>
                private int _slot;
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int slot
                {
                    get { return _slot; }
                    set { _slot = value; }
                }
                /// <summary>
                /// A float of its own, separate from time; it defaults to 0 and is not checked
                /// against time or total here.
                /// </summary>
                private float _countDown;
                [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"countDown", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                [global::System.ComponentModel.DefaultValue(default(float))]
                public float countDown
                {
                    get { return _countDown; }
                    set { _countDown = value; }
                }
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// Pattern's own extension store; Note keeps a separate one.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// The outer record's store for fields this class does not declare, reached only through
        /// the IExtensible interface since the method is implemented explicitly.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
