namespace GalriVo.GameDesign.Skill
{
    /// <summary>
    /// Finish condition types of a buff/debuff.
    /// </summary>
    public enum SkillBuffDebuffConditionType
    {
        End_Time = 1,
        End_Count = 2,
    }
}
