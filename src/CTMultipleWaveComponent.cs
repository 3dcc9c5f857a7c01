/*
 * Starts a multi-wave effect on cast. OnParseParameterList reads the wave count, wave interval and
 * inherited delay from slots 0 to 2. OnCast spawns PrefabName, adds a CSMultipleWaveComponent
 * initialised with those values, and parents it under the caster's effect rotation transform.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CTMultipleWaveComponent : BaseCastTypeComponent
    {
        private int m_WaveCount;
        private float m_WaveInterval;

        public override void OnParseParameterList()
        {
            base.OnParseParameterList();

            if (m_OwnerCustomSkillComponent.CastTypeParameterList != null)
            {
                string[] ls = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
                m_WaveCount = ParameterParserComponent.GetInt(ls, 0);
                m_WaveInterval = ParameterParserComponent.GetFloat(ls, 1);
                m_DelayTime = ParameterParserComponent.GetFloat(ls, 2);
            }
        }

        protected override void OnCast()
        {
            base.OnCast();

            GameObject go = BattleEffectManager.Instance.SpawnManualRecycledEffect(PrefabName, Vector3.zero, true, null);
            if (go != null)
            {
                CSMultipleWaveComponent csWaveComponent = go.AddComponent<CSMultipleWaveComponent>();
                csWaveComponent.Init(m_OwnerCustomSkillComponent, m_WaveCount, m_WaveInterval);
                // Passing false keeps the object's local pose, so it sits relative to that
                // transform rather than at its spawn position.
                csWaveComponent.transform.SetParent(BattleEffectManager.GetEffectRotationTransform(m_OwnerCustomSkillComponent.Caster), false);
            }
        }
    }
}
