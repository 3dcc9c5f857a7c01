namespace GalriVo.Inverse
{
    /// <summary>
    /// Condition types shared by the skill tables: 0 is no condition, 1 takes effect on hit. The
    /// higher types are mapped to condition classes by the factories.
    /// </summary>
    public enum SkillConditionType
    {
        None = 0,
        已命中 = 1,
    }
}
