/*
 * Turns configured lists of candidate points into one struck location per non-empty list and
 * spawns a location attack at each. OnSetupIndicator builds the PathList, spawns one indicator per
 * non-empty list and sizes m_Targets to that count. OnPrepareCast picks a random point from each
 * non-empty list into m_Targets. OnShowIndicator and OnUpdateIndicator place and animate the
 * indicator children by the same index, and OnCast spawns one CSDirectAttackLocationComponent per
 * chosen point. OnPrepareCast fails while m_Targets is still null, so OnSetupIndicator must first
 * find at least one non-empty list.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CTDirectAttackLocationComponent : BaseCastTypeComponent
    {
        private string m_HitEffectName;
        private PathList m_TargetList;
        private string m_TargetString;
        private string m_BuffEffectName;
        private string m_TrailEffectName;
        /// <summary>
        /// One chosen point per non-empty list, in list order. It stays null until OnSetupIndicator
        /// finds a non-empty list.
        /// </summary>
        private Vector3[] m_Targets;

        public CTDirectAttackLocationComponent() : base()
        {
            m_HitEffectName = string.Empty;
        }

        public override void OnParseParameterList()
        {
            base.OnParseParameterList();

            if (m_OwnerCustomSkillComponent.CastTypeParameterList != null)
            {
                string[] ls = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
                // Parameter slots are: 0 hit effect, 1 point-list string, 2 buff effect, 3 trail
                // effect, and 4 delay, which goes into the inherited m_DelayTime.
                m_HitEffectName = ParameterParserComponent.GetString(ls, 0);
                m_TargetString = ParameterParserComponent.GetString(ls, 1);
                m_BuffEffectName = ParameterParserComponent.GetString(ls, 2);
                m_TrailEffectName = ParameterParserComponent.GetString(ls, 3);
                m_DelayTime = ParameterParserComponent.GetFloat(ls, 4);
            }
        }

        protected override void OnCast()
        {
            base.OnCast();

            if (m_Targets != null)
            {
                for (int i = 0; i < m_Targets.Length; i++)
                {
                    // Each chosen point gets a new GameObject, kept under the caster when there is
                    // one. The added component receives the point and the three effect names.
                    var go = new GameObject("DirectAttackLocation");
                    if (Caster != null)
                    {
                        go.transform.SetParent(Caster.transform);
                    }
                    CSDirectAttackLocationComponent ddComponent = go.AddComponent<CSDirectAttackLocationComponent>();
                    ddComponent.Init(m_OwnerCustomSkillComponent, m_Targets[i], m_HitEffectName, m_BuffEffectName, m_TrailEffectName);
                }
            }
        }

        protected override void OnSetupIndicator()
        {
            if (!string.IsNullOrEmpty(m_TargetString))
            {
                GameObject parent = null;
                if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
                {
                    parent = m_OwnerCustomSkillComponent.Caster.gameObject;
                }
                m_TargetList = new PathList(m_TargetString, parent);
            }

            int targetCount = 0;
            if (!string.IsNullOrEmpty(IndicatorPrefabName) && m_IndicatorObject != null && m_TargetList != null && m_TargetList.Paths != null && m_TargetList.Paths.Count > 0)
            {
                // Indicator children are spawned in list order, one per non-empty list, so child i
                // later matches m_Targets[i].
                for (int i = 0; i < m_TargetList.Paths.Count; i++)
                {
                    if (m_TargetList.Paths[i].Count > 0)
                    {
                        BattleEffectManager.Instance.SpawnManualRecycledEffect(IndicatorPrefabName, Vector3.zero, true, m_IndicatorObject.transform);
                    }
                }
            }

            if (m_TargetList != null && m_TargetList.Paths != null && m_TargetList.Paths.Count > 0)
            {
                for (int i = 0; i < m_TargetList.Paths.Count; i++)
                {
                    if (m_TargetList.Paths[i].Count > 0)
                    {
                        targetCount++;
                    }
                }
            }

            // Example: lists holding 3, 0 and 2 points give targetCount 2. With no non-empty list,
            // m_Targets keeps its old value, which is null on the first setup.
            if (targetCount > 0)
            {
                m_Targets = new Vector3[targetCount];
            }
        }

        protected override bool OnPrepareCast()
        {
            if (!base.OnPrepareCast() || m_Targets == null)
                return false;

            if (m_OwnerCustomSkillComponent != null
                && m_OwnerCustomSkillComponent.CasterTypeObject == CustomSkillComponent.CasterType.Hero
                && !string.IsNullOrEmpty(m_TargetString))
            {
                // For a hero caster, the lists are rebuilt here from the caster's GameObject and
                // replace those built in OnSetupIndicator.
                m_TargetList = new PathList(m_TargetString, m_OwnerCustomSkillComponent.Caster.gameObject);
            }

            int index = 0;
            if (m_TargetList != null && m_TargetList.Paths != null)
            {
                for (int i = 0; i < m_TargetList.Paths.Count; i++)
                {
                    // The index < m_Targets.Length check keeps writes in bounds if the rebuilt
                    // lists have more non-empty entries than were counted at setup.
                    if (m_TargetList.Paths[i].Count > 0 && index < m_Targets.Length)
                    {
                        // Integer Random.Range excludes the upper bound. With lists of 3, 0 and 2
                        // points, m_Targets[0] comes from the first list and m_Targets[1] from the
                        // third.
                        int random = Random.Range(0, m_TargetList.Paths[i].Count);
                        m_Targets[index++] = m_TargetList.Paths[i][random];
                    }
                }
            }
            return true;
        }

        protected override void OnShowIndicator()
        {
            base.OnShowIndicator();

            if (m_Targets != null && m_IndicatorObject != null)
            {
                // The loop is bounded by both counts, so surplus targets or surplus children are
                // left untouched.
                for (int i = 0; i < m_Targets.Length && i < m_IndicatorObject.transform.childCount; i++)
                {
                    var go = m_IndicatorObject.transform.GetChild(i);
                    if (go != null)
                    {
                        go.position = m_Targets[i];
                    }
                }
            }
        }

        protected override void OnUpdateIndicator(float progress)
        {
            base.OnUpdateIndicator(progress);

            if (m_IndicatorObject != null && m_Targets != null)
            {
                for (int i = 0; i < m_Targets.Length && i < m_IndicatorObject.transform.childCount; i++)
                {
                    var go = m_IndicatorObject.transform.GetChild(i);
                    if (go != null)
                    {
                        Animator animator = go.GetComponent<Animator>();
                        if (animator != null)
                        {
                            // Sets layer 0 of each indicator's Animator to normalized time
                            // progress, so the animation follows progress rather than its own
                            // clock.
                            animator.Play(0, 0, progress);
                        }
                    }
                }
            }
        }
    }
}
