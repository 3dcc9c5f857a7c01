namespace GalriVo.Inverse
{
    /// <summary>
    /// Behaviour script ids of a skill's prefab list; 0 means no behaviour.
    /// </summary>
    public enum SkillBehaviorID
    {
        PeriodTriggerBehavior = 1,
        TriggerOnceBehavior = 2,
        KilledTriggerBehavior = 3,
        FiniteTriggerBehavior = 4,
        TwoPeriodTriggerBehavior = 5,
    }
}
