/*
 * State condition that holds when the target hero sits directly beside the caster hero on the
 * wheel. Both the caster and the target must be heroes. The wheel's adjacency query is asked for
 * the neighbours at offsets +1 and -1, and each is compared with the target by reference.
 */
using UnityEngine;
using GalriVo.GameDesign.Skill;


namespace GalriVo.Inverse
{
    public class SBDNextToCasterCondition : StartBuffDebuffStateCondition
    {
        public SBDNextToCasterCondition()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            if (null != this.m_Owner)
            {
                HeroComponent casterHero = this.m_Owner.Caster as HeroComponent;
                HeroComponent targetHero = target as HeroComponent;
                if((null != casterHero) && (null != targetHero))
                {
                    // WheelComponent.Current is dereferenced without a check, so this path
                    // requires a current wheel.
                    HeroComponent hero = WheelComponent.Current.GetAdjacencyHero(casterHero, 1);
                    if(hero == targetHero)
                    {
                        return true;
                    }

                    hero = WheelComponent.Current.GetAdjacencyHero(casterHero, -1);
                    if (hero == targetHero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
