using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One skill (type 22): the basic skills it runs with their overrides, how it is cast and
    /// triggered, its prefabs, and its timing pattern.
    /// </summary>
    [ProtoContract(Name = "CustomSkillContent")]
    public class CustomSkillContent
    {
        [ProtoMember(1, IsRequired = true, Name = "baseContent")] public BaseContent baseContent { get; set; }
        [ProtoMember(2, Name = "description")] public string description { get; set; } = string.Empty;
        [ProtoMember(3, Name = "imageID")] public int imageID { get; set; }
        [ProtoMember(4, Name = "atb")] public float atb { get; set; }
        [ProtoMember(5, Name = "castTime")] public float castTime { get; set; }
        [ProtoMember(6, Name = "attackTime")] public float attackTime { get; set; }
        [ProtoMember(7, Name = "isBuff")] public bool isBuff { get; set; }
        [ProtoMember(8, Name = "castToBuff")] public bool castToBuff { get; set; }
        [ProtoMember(9, Name = "castType")] public int castType { get; set; }
        [ProtoMember(10, Name = "castParameters")] public List<string> castParameters { get; } = new List<string>();
        [ProtoMember(11, Name = "targetType")] public int targetType { get; set; }
        [ProtoMember(12, Name = "basicSkillList")] public List<BasicSkill> basicSkillList { get; } = new List<BasicSkill>();
        [ProtoMember(13, Name = "buffEffect")] public BuffEffect buffEffect { get; set; }
        [ProtoMember(14, Name = "activeTrigger")] public SkillTrigger activeTrigger { get; set; }
        [ProtoMember(15, Name = "activeTriggerFailSkill")] public int activeTriggerFailSkill { get; set; }
        [ProtoMember(16, Name = "buffActiveTrigger")] public SkillTrigger buffActiveTrigger { get; set; }
        [ProtoMember(17, Name = "buffSubActiveTrigger")] public SkillTrigger buffSubActiveTrigger { get; set; }
        [ProtoMember(18, Name = "buffFinishTrigger")] public SkillTrigger buffFinishTrigger { get; set; }
        [ProtoMember(19, Name = "interruptWhenCasterDied")] public bool interruptWhenCasterDied { get; set; }
        [ProtoMember(20, Name = "interruptWhenPhaseChanged")] public bool interruptWhenPhaseChanged { get; set; }
        [ProtoMember(21, Name = "pattern")] public Pattern pattern { get; set; }
        [ProtoMember(22, Name = "objectPrefab")] public string objectPrefab { get; set; } = string.Empty;
        [ProtoMember(23, Name = "indicatorPrefab")] public string indicatorPrefab { get; set; } = string.Empty;
        [ProtoMember(24, Name = "basicSkillPrefab")] public string basicSkillPrefab { get; set; } = string.Empty;
        [ProtoMember(25, Name = "skillPrefab")] public string skillPrefab { get; set; } = string.Empty;
        [ProtoMember(26, Name = "skillPrefabList")] public List<SkillPrefab> skillPrefabList { get; } = new List<SkillPrefab>();

        /// <summary>
        /// A basic skill of the base table (by id), with the parameters this skill overrides by
        /// position: an entry counts only when isOverride is set.
        /// </summary>
        [ProtoContract(Name = "BasicSkill")]
        public class BasicSkill
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "buffEffect")] public BuffEffect buffEffect { get; set; }
            [ProtoMember(3, Name = "commandParameters")] public List<CommandOverride> commandParameters { get; } = new List<CommandOverride>();
            [ProtoMember(4, Name = "formulaParameters")] public List<FormulaOverride> formulaParameters { get; } = new List<FormulaOverride>();

            [ProtoContract(Name = "CommandOverride")]
            public class CommandOverride
            {
                [ProtoMember(1, Name = "isOverride")] public bool isOverride { get; set; }
                [ProtoMember(2, Name = "value")] public string value { get; set; } = string.Empty;
            }

            [ProtoContract(Name = "FormulaOverride")]
            public class FormulaOverride
            {
                [ProtoMember(1, Name = "isOverride")] public bool isOverride { get; set; }
                [ProtoMember(2, Name = "value")] public float value { get; set; }
            }
        }

        /// <summary>A buff effect id that replaces the base table's when isOverride is set.</summary>
        [ProtoContract(Name = "BuffEffect")]
        public class BuffEffect
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "isOverride")] public bool isOverride { get; set; }
        }

        /// <summary>A trigger kind (an id of the base table's trigger lists) and its parameter texts.</summary>
        [ProtoContract(Name = "SkillTrigger")]
        public class SkillTrigger
        {
            [ProtoMember(1, Name = "type")] public int type { get; set; }
            [ProtoMember(2, Name = "parameters")] public List<string> parameters { get; } = new List<string>();
        }

        /// <summary>A behaviour prefab and the script id (SkillBehaviorID) that runs it.</summary>
        [ProtoContract(Name = "SkillPrefab")]
        public class SkillPrefab
        {
            [ProtoMember(1, Name = "prefab")] public string prefab { get; set; } = string.Empty;
            [ProtoMember(2, Name = "script")] public int script { get; set; }
            [ProtoMember(3, Name = "parameters")] public List<string> parameters { get; } = new List<string>();
        }

        /// <summary>Timed notes over total seconds, each at a caster slot.</summary>
        [ProtoContract(Name = "Pattern")]
        public class Pattern
        {
            [ProtoMember(1, Name = "total")] public float total { get; set; }
            [ProtoMember(2, Name = "randomRotate")] public bool randomRotate { get; set; }
            [ProtoMember(3, Name = "data")] public List<Note> data { get; } = new List<Note>();

            [ProtoContract(Name = "Note")]
            public class Note
            {
                [ProtoMember(1, Name = "time")] public float time { get; set; }
                [ProtoMember(2, Name = "slot")] public int slot { get; set; }
                [ProtoMember(3, Name = "countDown")] public float countDown { get; set; }
            }
        }
    }
}
