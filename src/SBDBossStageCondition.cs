/*
 * State condition that holds only while a current level exists and reports a boss wave. The target
 * is ignored.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class SBDBossStageCondition : StartBuffDebuffStateCondition
    {
        public SBDBossStageCondition()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            return ((null != LevelComponent.Current) && LevelComponent.Current.IsBossWave);
        }
    }
}
