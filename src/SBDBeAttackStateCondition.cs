/*
 * State condition that holds while a chosen character was damaged within a recent time window.
 * Initialize subscribes OnHeroBeAttacked to the global damage event, which stamps each damaged
 * character with an elapsed time of zero. Update ages every stamp each frame, and IsInCondition
 * compares the stamps with the duration for the relation chosen by a parameter. DeInit removes the
 * event subscription. Parameters 0 to 2 are read by the state base class, so this class reads from
 * index 3.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class SBDBeAttackStateCondition : StartBuffDebuffStateCondition
    {
        /// <summary>
        /// Relation selector parsed from parameter 3 and compared with RelationType values.
        /// </summary>
        private int m_TargetType;
        /// <summary>
        /// Window length parsed from parameter 4, in the same units as the skill delta time added
        /// in Update.
        /// </summary>
        private float m_Duration;
        private List<CharacterComponent> m_CharacterList;
        /// <summary>
        /// Maps each damaged character to the time since its last hit. An entry is added on the
        /// first hit and is never removed.
        /// </summary>
        private Dictionary<CharacterComponent, float> m_BeAttackedTimeMap;

        public SBDBeAttackStateCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            // The character list is captured once at initialization. Update ages every hit
            // character, including ones added to the team later.
            this.m_CharacterList = HeroTeamComponent.Current.GetAllCharacters();
            this.m_BeAttackedTimeMap = new Dictionary<CharacterComponent, float>();
            ApplyDamage.ApplyDamageHandler += this.OnHeroBeAttacked;
            return ret;
        }

        protected override bool ParseParameter()
        {
            if (!base.ParseParameter())
            {
                return false;
            }

            List<string> parameterList = m_SkillConditionInfo.Parameters;
            if (null == parameterList)
            {
                return false;
            }

            // Five entries are required because indices 0 to 2 belong to the base class's
            // interval, count and delay.
            if (parameterList.Count < 5)
            {
                Debug.LogError("SBDBeAttackStateCondition: Parameter Error!");
                return false;
            }

            if(!int.TryParse(parameterList[3], out this.m_TargetType))
            {
                Debug.LogError("SBDBeAttackStateCondition: Parameter Error!");
                return false;
            }

            if (!float.TryParse(parameterList[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_Duration))
            {
                Debug.LogError("SBDBeAttackStateCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void DeInit()
        {
            base.DeInit();
            ApplyDamage.ApplyDamageHandler -= this.OnHeroBeAttacked;
        }

        public override bool IsInCondition(CharacterComponent target)
        {
            if (null != this.m_BeAttackedTimeMap)
            {
                switch (this.m_TargetType)
                {
                    // Any: true if at least one recorded character was hit less than the duration
                    // ago.
                    case (int)RelationType.Any:
                        foreach (float elapseTime in this.m_BeAttackedTimeMap.Values)
                        {
                            if (elapseTime < this.m_Duration)
                            {
                                return true;
                            }
                        }
                        break;
                    case (int)RelationType.Self:
                        // Self: looks up the owning component's caster. A caster that was never
                        // hit has no entry, so the result is false.
                        return ((null != this.m_Owner) && this.m_BeAttackedTimeMap.ContainsKey(this.m_Owner.Caster) &&
                            (this.m_BeAttackedTimeMap[this.m_Owner.Caster] < this.m_Duration));
                    case (int)RelationType.Target:
                        // Target: uses the character passed in, which is the stored target when
                        // called from the base Update.
                        return ((null != target) && this.m_BeAttackedTimeMap.ContainsKey(target) && 
                            (this.m_BeAttackedTimeMap[target] < this.m_Duration));
                    default:
                        break;
                }
            }

            return false;
        }

        public override void Update()
        {
            base.Update();
            if(null == this.m_BeAttackedTimeMap || null == this.m_CharacterList)
            {
                return;
            }

            // The keys are copied to a list first so that entries can be rewritten while looping.
            List<CharacterComponent> heroList = new List<CharacterComponent>(this.m_BeAttackedTimeMap.Keys);
            for (int heroIndex = 0; heroIndex < heroList.Count; ++heroIndex)
            {
                CharacterComponent hero = heroList[heroIndex];
                if (this.m_BeAttackedTimeMap.ContainsKey(hero))
                {
                    float time = this.m_BeAttackedTimeMap[hero];
                    // Example: with a duration of 2 and a delta of 0.5, a character hit once stays
                    // in condition at 0, 0.5, 1.0 and 1.5. It drops out at 2.0 because the test is
                    // strictly less than.
                    this.m_BeAttackedTimeMap[hero] = time + GamePlaySettings.Instance.GetSkillDeltaTime();
                }
            }
        }

        public void OnHeroBeAttacked(CharacterComponent component, int expectedAmount, int actualAmount)
        {
            if (null == this.m_BeAttackedTimeMap)
            {
                return;
            }

            // Any damage event, whatever its amounts, restarts that character's window at zero, so
            // repeated hits keep it in condition.
            if (this.m_BeAttackedTimeMap.ContainsKey(component))
            {
                this.m_BeAttackedTimeMap[component] = 0;
            }
            else
            {
                this.m_BeAttackedTimeMap.Add(component, 0);
            }
        }
    }
}
