/*
 * Turns configured formula strings into hero, monster and level numbers. Each public Compute
 * method fetches formula text from ContentManager.Instance, either by key from the formula config
 * or from a rankList entry of the content config. It wraps that text in a new ContentFormulaParser
 * and asks for an integer result, passing a dictionary of dollar-prefixed variable names. No state
 * is kept between calls, and each call parses its formula again. The monster methods also split
 * one packed difficulty integer into an HP part and an attack part through the two DifficultyParam
 * helpers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
    public class Formula
    {
        // FormulaParameter
        public struct FormulaParameter
        {
            /// <summary>
            /// Caster values come in three groups: base, maximum and current. Each group covers HP,
            /// attack, ability point, defense and skill point, and the current group also has
            /// CasterCurrentCriticalDamageTimes.
            /// </summary>
            public float CasterBaseHP;
            public float CasterBaseAttack;
            public float CasterBaseAbilityPoint;
            public float CasterBaseDefense;
            public float CasterBaseSkillPoint;

            public float CasterMaxHP;
            public float CasterMaxAttack;
            public float CasterMaxAbilityPoint;
            public float CasterMaxDefense;
            public float CasterMaxSkillPoint;

            public float CasterCurrentHP;
            public float CasterCurrentAttack;
            public float CasterCurrentAbilityPoint;
            public float CasterCurrentDefense;
            public float CasterCurrentSkillPoint;
            public float CasterCurrentCriticalDamageTimes;

            /// <summary>
            /// Values read from the target side. Every field is a float, so counts such as
            /// TargetInIndicatorCount are stored as floats too.
            /// </summary>
            public float TargetMaxHP;
            public float TargetCurrentDefense;
            public float TargetHealingTimes;
            public float TargetInIndicatorCount;
            public float TargetInIndicatorTotalDuration;

            public float ComboTimes;
            public float EquipmentValue;
            public float TutorialFactor;
        }

        /// <summary>
        /// Looks up the formula stored under the key "expToLv" and evaluates it with the experience
        /// total bound to $exp.
        /// </summary>
        public static int ComputeHeroLevel(int exp)
        {
            return new ContentFormulaParser(ContentManager.Instance.GetConfigFormula("expToLv")).GetIntValue(new Dictionary<string, float>{
               { "$exp", (float)exp },
            });
        }

		/// <summary>
		/// Computes the hero HP using the formula configured for the rank.
		/// </summary>
		/// <returns>The hero HP.</returns>
		/// <param name="hp">Base hp.</param>
		/// <param name="level">Level.</param>
		/// <param name="rank">Rank.</param>
		public static int ComputeHeroHP(int hp, int level, int rank)
        {
			// rank is 1-based: rank 1 reads rankList[0], so rank 0, or a rank above the list
			// length, falls outside the list. The other hero stat methods use the same lookup,
			// each with its own formula field.
			string formulaHP = ContentManager.Instance.GetConfigContent().rankList[rank-1].formulaHeroHP;
            // The formula text must use $hp and $lv as its variable names. The attack, defense and
            // ability point formulas use $atk, $def and $ap in place of $hp.
            return new ContentFormulaParser(formulaHP).GetIntValue(new Dictionary<string, float>{
                { "$hp", (float)hp },
                { "$lv", (float)level }
            });
        }

		/// <summary>
		/// Computes the hero attack using the formula configured for the rank.
		/// </summary>
		/// <returns>The hero attack.</returns>
		/// <param name="attack">Attack.</param>
		/// <param name="level">Level.</param>
		/// <param name="rank">Rank.</param>
		public static int ComputeHeroAttack(int attack, int level, int rank)
        {
			string formulaAttack = ContentManager.Instance.GetConfigContent().rankList[rank-1].formulaHeroATK;
			return new ContentFormulaParser(formulaAttack).GetIntValue(new Dictionary<string, float>{
                { "$atk", (float)attack },
                { "$lv", (float)level }
            });
        }

		/// <summary>
		/// Computes the hero defense using the formula configured for the rank.
		/// </summary>
		/// <returns>The hero defense.</returns>
		/// <param name="defense">Defense.</param>
		/// <param name="level">Level.</param>
		/// <param name="rank">Rank.</param>
		public static int ComputeHeroDefense(int defense, int level, int rank)
        {
			string formulaDefense = ContentManager.Instance.GetConfigContent().rankList[rank-1].formulaHeroDEF;
			return new ContentFormulaParser(formulaDefense).GetIntValue(new Dictionary<string, float>{
                { "$def", (float)defense },
                { "$lv", (float)level }
            });
        }

		/// <summary>
		/// Computes the hero ability point using the formula configured for the rank.
		/// </summary>
		/// <returns>The hero ability point.</returns>
		/// <param name="abilityPoint">Ability point.</param>
		/// <param name="level">Level.</param>
		/// <param name="rank">Rank.</param>
		public static int ComputeHeroAbilityPoint(int abilityPoint, int level, int rank)
        {
			string formulaAP = ContentManager.Instance.GetConfigContent().rankList[rank-1].formulaHeroAP;
			return new ContentFormulaParser(formulaAP).GetIntValue(new Dictionary<string, float>{
                { "$ap", (float)abilityPoint },
                { "$lv", (float)level }
            });
        }

        /// <summary>
        /// Thousands and above of the packed difficulty value: 12345 * 0.001 = 12.345, floored to
        /// 12.
        /// </summary>
        public static float HPDifficultyParam(int difficultyParam)
        {
            return Mathf.Floor((float)difficultyParam * 0.001f);
        }
        /// <summary>
        /// Lowest three digits of the packed value: 12345 % 1000 = 345. The remainder keeps the
        /// sign of the input, so -12345 gives -345.
        /// </summary>
        public static float AttackDifficultyParam(int difficultyParam)
        {
            return difficultyParam % 1000f;
        }
        public static int ComputeMonsterHP(string prefix, int hp, int difficultyParam)
        {
            // A null or empty prefix selects the plain key "enemyHP". A prefix such as "ev" is
            // joined directly, with no separator, to give "evenemyHP".
            var formulaKeyHP = !string.IsNullOrEmpty(prefix)? prefix + "enemyHP" : "enemyHP";
            return new ContentFormulaParser(ContentManager.Instance.GetConfigFormula(formulaKeyHP)).GetIntValue(new Dictionary<string, float>{
                { "$diffHP", HPDifficultyParam(difficultyParam) },
                { "$hp", (float)hp }
            });
        }

        public static int ComputeMonsterAttack(string prefix, int attack, int difficultyParam)
        {
            var formulaKeyAttack = !string.IsNullOrEmpty(prefix)? prefix + "enemyATK" : "enemyATK";
            return new ContentFormulaParser(ContentManager.Instance.GetConfigFormula(formulaKeyAttack)).GetIntValue(new Dictionary<string, float>{
                { "$diffATK", AttackDifficultyParam(difficultyParam) },
                { "$atk", (float)attack }
            });
        }

        public static int ComputeMonsterSP(string prefix, int sp, int difficultyParam)
        {
            var formulaKeyHP = !string.IsNullOrEmpty(prefix)? prefix + "enemySP" : "enemySP";
            // The SP formula receives the HP part of the difficulty, under the name $diffHP, not
            // the attack part.
            return new ContentFormulaParser(ContentManager.Instance.GetConfigFormula(formulaKeyHP)).GetIntValue(new Dictionary<string, float>{
                { "$diffHP", HPDifficultyParam(difficultyParam) },
                { "$sp", (float)sp }
            });
        }

	}
}
