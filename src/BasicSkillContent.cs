using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The base skill tables (id 1, type 2): basic skills, buff effects, cast types and the trigger
    /// kinds, each with the default parameters a custom skill may override.
    /// </summary>
    [ProtoContract(Name = "BasicSkillContent")]
    public class BasicSkillContent
    {
        /// <summary>
        /// How a parameter's text is read: a formula is evaluated, anything else is used as it is.
        /// </summary>
        public enum ParameterType
        {
            Fomular = 1,
        }

        [ProtoMember(1, IsRequired = true, Name = "baseContent")] public BaseContent baseContent { get; set; }
        [ProtoMember(2, Name = "basicSkillList")] public List<BasicSkill> basicSkillList { get; } = new List<BasicSkill>();
        [ProtoMember(3, Name = "buffEffectList")] public List<BuffEffect> buffEffectList { get; } = new List<BuffEffect>();
        [ProtoMember(4, Name = "castTypeList")] public List<CastType> castTypeList { get; } = new List<CastType>();
        [ProtoMember(5, Name = "skillActiveTriggerList")] public List<SkillTriggerInfo> skillActiveTriggerList { get; } = new List<SkillTriggerInfo>();
        [ProtoMember(6, Name = "buffActiveTriggerList")] public List<SkillTriggerInfo> buffActiveTriggerList { get; } = new List<SkillTriggerInfo>();
        [ProtoMember(7, Name = "buffSubActiveTriggerList")] public List<SkillTriggerInfo> buffSubActiveTriggerList { get; } = new List<SkillTriggerInfo>();
        [ProtoMember(8, Name = "buffFinishTriggerList")] public List<SkillTriggerInfo> buffFinishTriggerList { get; } = new List<SkillTriggerInfo>();

        /// <summary>
        /// A basic skill: a command with its parameters, and named values its formulas may use.
        /// </summary>
        [ProtoContract(Name = "BasicSkill")]
        public class BasicSkill
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
            [ProtoMember(3, Name = "owner")] public int owner { get; set; }
            [ProtoMember(4, Name = "command")] public string command { get; set; } = string.Empty;
            [ProtoMember(5, Name = "commandParameters")] public List<CommandParameter> commandParameters { get; } = new List<CommandParameter>();
            [ProtoMember(6, Name = "formulaParameters")] public List<FormulaValue> formulaParameters { get; } = new List<FormulaValue>();
            [ProtoMember(7, Name = "buffEffect")] public int buffEffect { get; set; }
            [ProtoMember(8, Name = "stackCount")] public int stackCount { get; set; }

            [ProtoContract(Name = "CommandParameter")]
            public class CommandParameter
            {
                [ProtoMember(1, Name = "type")] public int type { get; set; }
                [ProtoMember(2, Name = "value")] public string value { get; set; } = string.Empty;
            }

            [ProtoContract(Name = "FormulaValue")]
            public class FormulaValue
            {
                [ProtoMember(1, Name = "name")] public string name { get; set; } = string.Empty;
                [ProtoMember(2, Name = "value")] public float value { get; set; }
            }
        }

        [ProtoContract(Name = "BuffEffect")]
        public class BuffEffect
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
        }

        /// <summary>How a skill picks its targets: a command and the kinds of its parameters.</summary>
        [ProtoContract(Name = "CastType")]
        public class CastType
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "command")] public string command { get; set; } = string.Empty;
            [ProtoMember(3, Name = "fparameters")] public List<SkillTriggerParameterInfo> fparameters { get; } = new List<SkillTriggerParameterInfo>();
        }

        [ProtoContract(Name = "SkillTriggerInfo")]
        public class SkillTriggerInfo
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "fparameters")] public List<SkillTriggerParameterInfo> fparameters { get; } = new List<SkillTriggerParameterInfo>();
        }

        [ProtoContract(Name = "SkillTriggerParameterInfo")]
        public class SkillTriggerParameterInfo
        {
            [ProtoMember(1, Name = "type")] public int type { get; set; }
        }
    }
}
