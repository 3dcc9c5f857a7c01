/*
 * Turns a raw damage amount into HP loss on a character and reports it. Apply first adds to the
 * combo when a hero's skill lands during the hero phase, then refuses to hurt non-hero receivers
 * during a setup wave, and finally hands off to Calculate. Calculate reduces the amount by defense
 * and damage-down ratio, zeroes it for immunity or a shield that covers it, calls OnHurt and
 * raises ApplyDamageHandler. ForceApply runs the same combo and setup-wave steps but skips the
 * reduction and the shield check.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ApplyDamage
    {

        /// <summary>
        /// Static event raised after each hit that reaches a receiver, with the receiver, the
        /// computed damage and the actual CurrentHP change (after minus before); being static,
        /// handlers stay attached until removed.
        /// </summary>
        public static event System.Action<CharacterComponent, int, int> ApplyDamageHandler;

        public static float SkillDamageAmount;

        public static int Apply(CustomSkillComponent customSkillComponent, CharacterComponent receiver, bool isCritical, float amount)
        {
            if (customSkillComponent != null)
            {
                if (customSkillComponent.Caster != null)
                {
                    // The combo is counted before the setup-wave check, so a hero hit still adds
                    // to the combo even when the call returns 0.
                    if (PhaseManager.Instance.IsHeroPhaseState && customSkillComponent.Caster.IsHero)
                    {
                        ComboManager.Instance.AddComboCount(1);
                        ComboManager.Instance.ShowComboUI();
                    }
                }
            }
            // Only non-hero receivers are spared during a setup wave; heroes still take damage.
            if (receiver != null && receiver.IsHero == false && GamePlaySettings.Instance.IsSetupWave) return 0;

            return Calculate(customSkillComponent, receiver, isCritical, amount);
        }

        public static int ForceApply(CustomSkillComponent customSkillComponent, CharacterComponent receiver, float amount)
        {
            // Rounded up with a floor of 1, so 0.2 becomes 1 and 3.1 becomes 4; defense,
            // damage-down ratio and shields never change this value.
            int damage = Mathf.CeilToInt(Mathf.Max(1, amount));

            if (customSkillComponent != null)
            {
                if (customSkillComponent.Caster != null)
                {
                    if (PhaseManager.Instance.IsHeroPhaseState && customSkillComponent.Caster.IsHero)
                    {
                        ComboManager.Instance.AddComboCount(1);
                        ComboManager.Instance.ShowComboUI();
                    }
                }
            }
            if (receiver != null && receiver.IsHero == false && GamePlaySettings.Instance.IsSetupWave) return 0;

            // Unlike Calculate, an immune receiver still takes the full damage here; immunity only
            // triggers the hero's conditional attack.
            ImmunePropertyComponent immune = receiver.GetComponent<ImmunePropertyComponent>();
            if (immune != null)
            {
                HeroComponent hero = receiver as HeroComponent;
                if (hero != null) hero.TriggerConditionalAttack(immune.OtherCount, false, 0);
            }

            int oldHp = receiver.CurrentHP;
            // The critical flag is always false on this path.
            if (damage > 0)
                receiver.OnHurt(damage, false, customSkillComponent);

            if (ApplyDamageHandler != null) ApplyDamageHandler(receiver, damage, receiver.CurrentHP - oldHp);

            MonsterComponent monster = receiver as MonsterComponent;
            if (monster != null) monster.TriggerHurt();

            return damage;
        }

        private static int Calculate(CustomSkillComponent customSkillComponent, CharacterComponent receiver, bool isCritical, float amount)
        {
            int damage = 0;
            if (null != receiver)
            {
                float defenseRatio = 0;
                if (receiver.CurrentDefense > 0)
                {
                    // Square root of defense over defense plus half max HP: defense 100 and MaxHP
                    // 200 give sqrt(100 / 200), about 0.707.
                    defenseRatio = Mathf.Pow(receiver.CurrentDefense / (receiver.CurrentDefense + receiver.MaxHP * 0.5f), 0.5f);
                }

				// The amount is rounded up before scaling and the result is clamped to at least 1:
				// with the 0.707 ratio, no damage-down and amount 50, 50 × 0.293 is about 14.6,
				// which gives 15. A ratio sum of 1 or more still yields 1.
				damage = Mathf.CeilToInt(Mathf.Max(1, Mathf.Ceil(amount) * (1 - defenseRatio - receiver.GetDamageDownRatio())));

                ImmunePropertyComponent immune = receiver.GetComponent<ImmunePropertyComponent>();
                if (immune != null)
                {
                    HeroComponent hero = receiver as HeroComponent;
                    if (hero != null) hero.TriggerConditionalAttack(immune.OtherCount, false, 0);
                    // Immunity zeroes damage after the minimum-1 clamp, so an immune receiver
                    // takes nothing.
                    damage = 0;
                }

                ShieldPropertyComponent shield = receiver.GetComponent<ShieldPropertyComponent>();
                if (shield != null)
                {
                    // When the shield reports that it covers the damage, the hit goes to
                    // OnShieldUpdated instead of OnHurt and the damage reported below becomes 0.
                    if (shield.CheckShield(damage))
                    {
                        receiver.OnShieldUpdated(damage, isCritical, customSkillComponent);
                        damage = 0;
                    }
                }

                int oldHp = receiver.CurrentHP;
                if (damage > 0)
                    receiver.OnHurt(damage, isCritical, customSkillComponent);

                // Raised even when damage ended at 0, so listeners also see immune and shielded
                // hits.
                if (ApplyDamageHandler != null) ApplyDamageHandler(receiver, damage, receiver.CurrentHP - oldHp);

                MonsterComponent monster = receiver as MonsterComponent;
                if (monster != null) monster.TriggerHurt();
            }
            // Returns 0 for a null receiver.
            return damage;
        }
    }
}
