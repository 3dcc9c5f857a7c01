/*
 * State condition that mirrors the current hero team's full-HP flag, and is false when no team
 * exists. The target is ignored.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class SBDHeroTeamHPFullCondition : StartBuffDebuffStateCondition
    {
        public SBDHeroTeamHPFullCondition()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            return (null != HeroTeamComponent.Current) ? HeroTeamComponent.Current.IsTeamHPFull : false;
        }
    }
}
