/*
 * State condition that is always in condition, so firing depends only on the base class's delay,
 * interval and count.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class SBDOnceOnLoad : StartBuffDebuffStateCondition
    {
        public SBDOnceOnLoad()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            return true;
        }
    }
}
