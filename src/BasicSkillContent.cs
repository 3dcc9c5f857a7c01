/*
 * Holds the skill base tables as a protobuf-net message: one BaseContent head and seven repeated
 * lists of nested records, each nested type a message of its own. Reading fills the getter-only
 * lists in place, so every list exists from construction and is empty when the stream has none.
 * Each type keeps an extension object, so fields it does not declare survive a read and a later
 * write. Field numbers, not property names, tie data to members, so renumbering or reusing a
 * number changes what existing data loads into.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The base skill tables (id 1, type 2): basic skills, buff effects, cast types and the trigger
    /// kinds, each with the default parameters a custom skill may override.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicSkillContent")]
    public class BasicSkillContent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net creates the object through this parameterless constructor and then sets
        /// members from the stream, so the field initialisers (empty strings, new lists) apply
        /// before any data is read.
        /// </summary>
        public BasicSkillContent() {}

        /// <summary>
        /// How a parameter's text is read: a formula is evaluated, anything else is used as it is.
        /// </summary>
        public enum ParameterType
        {
            /// <summary>
            /// The only named value; 0, the default of every enum, has no name here.
            /// </summary>
            Fomular = 1,
        }

        /// <summary>
        /// Starts null and nothing in this class creates it, so code that builds a record by hand
        /// must set it; IsRequired makes protobuf-net write this member without the usual
        /// default-value skipping.
        /// </summary>
        private BaseContent _baseContent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }
        /// <summary>
        /// No setter: deserialising adds items to this list, so merging a stream into an object
        /// that already holds data appends rather than replaces.
        /// </summary>
        private readonly List<BasicSkill> _basicSkillList = new List<BasicSkill>();
        [global::ProtoBuf.ProtoMember(2, Name=@"basicSkillList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BasicSkill> basicSkillList
        {
            get { return _basicSkillList; }
        }
        private readonly List<BuffEffect> _buffEffectList = new List<BuffEffect>();
        [global::ProtoBuf.ProtoMember(3, Name=@"buffEffectList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BuffEffect> buffEffectList
        {
            get { return _buffEffectList; }
        }
        /// <summary>
        /// Filled the same way as the other lists; the order of cast types is the order they appear
        /// in the stream.
        /// </summary>
        private readonly List<CastType> _castTypeList = new List<CastType>();
        [global::ProtoBuf.ProtoMember(4, Name=@"castTypeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CastType> castTypeList
        {
            get { return _castTypeList; }
        }
        /// <summary>
        /// The four trigger lists share one element type; only their field numbers, 5 to 8, tell
        /// them apart, so swapping two numbers swaps the lists' contents on read.
        /// </summary>
        private readonly List<SkillTriggerInfo> _skillActiveTriggerList = new List<SkillTriggerInfo>();
        [global::ProtoBuf.ProtoMember(5, Name=@"skillActiveTriggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillTriggerInfo> skillActiveTriggerList
        {
            get { return _skillActiveTriggerList; }
        }
        private readonly List<SkillTriggerInfo> _buffActiveTriggerList = new List<SkillTriggerInfo>();
        [global::ProtoBuf.ProtoMember(6, Name=@"buffActiveTriggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillTriggerInfo> buffActiveTriggerList
        {
            get { return _buffActiveTriggerList; }
        }
        private readonly List<SkillTriggerInfo> _buffSubActiveTriggerList = new List<SkillTriggerInfo>();
        [global::ProtoBuf.ProtoMember(7, Name=@"buffSubActiveTriggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillTriggerInfo> buffSubActiveTriggerList
        {
            get { return _buffSubActiveTriggerList; }
        }
        private readonly List<SkillTriggerInfo> _buffFinishTriggerList = new List<SkillTriggerInfo>();
        [global::ProtoBuf.ProtoMember(8, Name=@"buffFinishTriggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SkillTriggerInfo> buffFinishTriggerList
        {
            get { return _buffFinishTriggerList; }
        }

        /// <summary>
        /// A basic skill: a command with its parameters, and named values its formulas may use.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BasicSkill")]
        public class BasicSkill : global::ProtoBuf.IExtensible
        {
            public BasicSkill() {}

            /// <summary>
            /// Written as a two's complement varint, so a negative id costs ten bytes. With
            /// DefaultValue 0, an id of 0 is not written and reads back as 0, which makes 0
            /// indistinguishable from an absent id.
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
            /// Starts empty rather than null, so a record whose stream has no name still has a
            /// usable string.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// Encoded like id; a value of 0 is left out of the stream.
            /// </summary>
            private int _owner;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"owner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int owner
            {
                get { return _owner; }
                set { _owner = value; }
            }
            /// <summary>
            /// Plain text; an absent command reads back as empty, and nothing in this class
            /// resolves it to anything.
            /// </summary>
            private string _command = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"command", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string command
            {
                get { return _command; }
                set { _command = value; }
            }
            /// <summary>
            /// Kept in stream order; entries are not deduplicated or checked against ParameterType.
            /// </summary>
            private readonly List<CommandParameter> _commandParameters = new List<CommandParameter>();
            [global::ProtoBuf.ProtoMember(5, Name=@"commandParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<CommandParameter> commandParameters
            {
                get { return _commandParameters; }
            }
            /// <summary>
            /// Names are not checked for uniqueness, so duplicate names stay in the list in stream
            /// order.
            /// </summary>
            private readonly List<FormulaValue> _formulaParameters = new List<FormulaValue>();
            [global::ProtoBuf.ProtoMember(6, Name=@"formulaParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<FormulaValue> formulaParameters
            {
                get { return _formulaParameters; }
            }
            /// <summary>
            /// A plain number; nothing in this file checks that it matches an id in buffEffectList.
            /// </summary>
            private int _buffEffect;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"buffEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buffEffect
            {
                get { return _buffEffect; }
                set { _buffEffect = value; }
            }
            /// <summary>
            /// Zero, the default, is left out of the stream and reads back as zero.
            /// </summary>
            private int _stackCount;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stackCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int stackCount
            {
                get { return _stackCount; }
                set { _stackCount = value; }
            }

            /// <summary>
            /// One parameter of a basic skill's command: a numeric kind and the text it applies to.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CommandParameter")]
            public class CommandParameter : global::ProtoBuf.IExtensible
            {
                public CommandParameter() {}

                /// <summary>
                /// A raw int rather than ParameterType, so numbers the enum does not name are kept
                /// as they are.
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
                /// Stored exactly as received; no conversion or evaluation happens in this class.
                /// </summary>
                private string _value = "";
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                /// <summary>
                /// Holds fields of the stream that this contract does not declare, so they are
                /// written back out when the object is serialised again; protobuf-net creates it
                /// only when asked with createIfMissing.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// A named number a formula may refer to; the value is a single-precision float, so it
            /// carries about seven significant digits.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormulaValue")]
            public class FormulaValue : global::ProtoBuf.IExtensible
            {
                public FormulaValue() {}

                private string _name = "";
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }
                private float _value;
                /// <summary>
                /// FixedSize stores the float in four bytes whatever its value; a value equal to 0f
                /// is left out under DefaultValue and reads back as 0f.
                /// </summary>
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
            /// Each nested type keeps its own store, so unknown fields are kept per record rather
            /// than on the outer message.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// A buff effect row with only an id and a name; both follow the same default-skipping
        /// rules as the other records.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BuffEffect")]
        public class BuffEffect : global::ProtoBuf.IExtensible
        {
            public BuffEffect() {}

            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>How a skill picks its targets: a command and the kinds of its parameters.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CastType")]
        public class CastType : global::ProtoBuf.IExtensible
        {
            public CastType() {}

            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Plain text like BasicSkill.command; nothing here maps it to a type.
            /// </summary>
            private string _command = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"command", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string command
            {
                get { return _command; }
                set { _command = value; }
            }
            /// <summary>
            /// Kinds of parameters only, with no values; an empty list reads back as empty, never
            /// null.
            /// </summary>
            private readonly List<SkillTriggerParameterInfo> _fparameters = new List<SkillTriggerParameterInfo>();
            [global::ProtoBuf.ProtoMember(3, Name=@"fparameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<SkillTriggerParameterInfo> fparameters
            {
                get { return _fparameters; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// A trigger kind: an id plus the kinds of parameters it takes.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillTriggerInfo")]
        public class SkillTriggerInfo : global::ProtoBuf.IExtensible
        {
            public SkillTriggerInfo() {}

            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Same shape as CastType.fparameters; which of the four trigger lists a
            /// SkillTriggerInfo came from is not recorded in the object itself.
            /// </summary>
            private readonly List<SkillTriggerParameterInfo> _fparameters = new List<SkillTriggerParameterInfo>();
            [global::ProtoBuf.ProtoMember(2, Name=@"fparameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<SkillTriggerParameterInfo> fparameters
            {
                get { return _fparameters; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// One parameter slot of a trigger or cast type, described by its kind alone.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SkillTriggerParameterInfo")]
        public class SkillTriggerParameterInfo : global::ProtoBuf.IExtensible
        {
            public SkillTriggerParameterInfo() {}

            /// <summary>
            /// A raw int; an absent type reads back as 0.
            /// </summary>
            private int _type;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// The outer message's own store of undeclared fields, separate from those of the nested
        /// records.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
