/*
 * State condition that holds when the target carries any buff, has an immunity component attached,
 * or has a shield with a positive remaining amount. The checks run in that order and stop at the
 * first match. A null target gives false.
 */
using UnityEngine;


namespace GalriVo.Inverse
{
    public class SBDHasBuffCondition : StartBuffDebuffStateCondition
    {
        public SBDHasBuffCondition()
        {
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            if (null != target)
            {
                if (0 < target.BuffCount)
                {
                    return true;
                }


                ImmunePropertyComponent immune = target.GetComponent<ImmunePropertyComponent>();
                if (null != immune)
                {
                    return true;
                }

                ShieldPropertyComponent shield = target.GetComponent<ShieldPropertyComponent>();
                // A shield component whose amount is zero does not count.
                if ((null != shield) && (0 < shield.CurrentAmount))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
