/*
 * Event condition fulfilled when a matching character took damage during the current check window.
 * Initialize subscribes to the global damage event, and OnHeroBeAttacked collects each damaged
 * character once. IsSelfFulfilled matches that collection against the relation set by the first
 * parameter, and EndCheckCondition empties it for the next window. DeInit removes the
 * subscription.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class SBDCasterBeAttackedCondition : StartBuffDebuffCondition
    {
        private int m_TargetType;
        /// <summary>
        /// Distinct characters damaged since the last EndCheckCondition.
        /// </summary>
        private List<CharacterComponent> m_CharacterList;

        public SBDCasterBeAttackedCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            this.m_CharacterList = new List<CharacterComponent>();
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

            if (parameterList.Count < 1)
            {
                Debug.LogError("SBDCasterBeAttackedCondition: Parameter Error!");
                return false;
            }

            if(!int.TryParse(parameterList[0], out this.m_TargetType))
            {
                Debug.LogError("SBDCasterBeAttackedCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void DeInit()
        {
            base.DeInit();
            ApplyDamage.ApplyDamageHandler -= this.OnHeroBeAttacked;
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            // An empty window fails every relation, so Any is true only when something was hit.
            if (null == this.m_CharacterList || 0 == this.m_CharacterList.Count)
            {
                return false;
            }

            switch (this.m_TargetType)
            {
                case (int)RelationType.Any:
                    return true;
                case (int)RelationType.Self:
                    // Self checks whether the owning component's caster is among the characters
                    // hit.
                    return ((null != this.m_Owner) && this.m_CharacterList.Contains(this.m_Owner.Caster));
                case (int)RelationType.Target:
                    // Target checks the character passed in by the caller.
                    return ((null != target) && this.m_CharacterList.Contains(target));
                default:
                    break;
            }
                    

            return false;
        }

        public override void EndCheckCondition()
        {
            base.EndCheckCondition();
            if (null != this.m_CharacterList)
            {
                // Clearing here makes each hit count for one check window only.
                this.m_CharacterList.Clear();
            }
        }

        public void OnHeroBeAttacked(CharacterComponent component, int expectedAmount, int actualAmount)
        {
            if (null == this.m_CharacterList)
            {
                return;
            }

            // The Contains check keeps the list free of duplicates when a character is hit several
            // times in one window.
            if (!this.m_CharacterList.Contains(component))
            {
                this.m_CharacterList.Add(component);
            }
        }
    }
}
