/*
 * Heals a living character by the amount rounded up, so 4.2 becomes 5, and raises ApplyHealHandler
 * with that amount and the actual CurrentHP change; null or dead receivers are ignored and no
 * event is raised.
 */
using UnityEngine;
using Spine;

namespace GalriVo.Inverse
{
    public class ApplyHeal
    {
        public static event System.Action<CharacterComponent, int, int> ApplyHealHandler;

        public static void Apply(CustomSkillComponent customSkillComponent, CharacterComponent receiver, bool isCritical, float amount)
        {
            if (null != receiver && !receiver.IsDead)
            {
                int healAmount = Mathf.CeilToInt(amount);
                int oldHp = receiver.CurrentHP;
                receiver.OnHeal(healAmount, isCritical, customSkillComponent);

                if (ApplyHealHandler != null) ApplyHealHandler(receiver, healAmount, receiver.CurrentHP - oldHp);
            }
        }
    }
}
