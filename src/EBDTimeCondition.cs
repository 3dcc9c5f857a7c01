/*
 * Ends a buff or debuff after a set lifetime. The lifetime is parsed from the first parameter,
 * Update adds the buff-debuff frame delta to an elapsed counter, and IsSelfFulfilled compares the
 * two.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


namespace GalriVo.Inverse
{
    public class EBDTimeCondition : EndBuffDebuffCondition
    {
        private float m_LifeTime;
        private float m_PassTime;

        public EBDTimeCondition()
        {
        }

        public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
        {
            bool ret = base.Initialize(info, owner);
            // Elapsed time restarts at zero on each initialization, after the base setup has run.
            this.m_PassTime = 0;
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
                Debug.LogError("EBDTimeCondition: Parameter Error!");
                return false;
            }

            // Parsed with the invariant culture, so "1.5" means one and a half whatever the device
            // locale. Thousands separators such as "1,200" are accepted.
            if (!float.TryParse(parameterList[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.m_LifeTime))
            {
                Debug.LogError("EBDTimeCondition: Parameter Error!");
                return false;
            }

            return true;
        }

        public override void Update()
        {
            base.Update();
            // Time only advances while Update is called, so the lifetime counts updated time, not
            // wall-clock time.
            this.m_PassTime += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
        }

        protected override bool IsSelfFulfilled(CharacterComponent target)
        {
            // The test is inclusive: with a lifetime of 5, the effect ends on the first check
            // where elapsed time is 5.0 or more.
            return (this.m_PassTime >= this.m_LifeTime);
        }
    }
}
