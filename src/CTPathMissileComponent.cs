/*
 * Fires missiles along configured paths and, before the cast, shows each path as a chain of line
 * pieces. OnParseParameterList reads the path string, speed, missile count, interval, delay and a
 * rotation flag. ParsePath turns the string into m_PathList at indicator setup, and again in
 * OnPrepareCast for hero casters. OnSetupIndicator spawns one piece per segment, OnShowIndicator
 * stretches each piece between its two points, and OnUpdateIndicator scrubs their animators.
 * OnCast runs one GenerateProjectile coroutine per path, each spawning m_Count missiles of the
 * first skill behavior, spaced by the interval.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class CTPathMissileComponent : BaseCastTypeComponent
    {
        private PathList m_PathList;
        private float m_Speed;
        private int m_Count;
        private float m_Inteval;
        private string m_PathString;
        private bool m_IsPreservingRotation;

        /// <summary>
        /// m_PrecastLines[i] holds the pieces of path i, where piece j spans points j and j+1.
        /// m_AnimatorList is a flat list of every piece's Animator, used for progress updates.
        /// </summary>
        private List<RectTransform>[] m_PrecastLines;
        private List<Animator> m_AnimatorList;

        public CTPathMissileComponent() : base()
        {
        }

        public override void OnParseParameterList()
        {
            base.OnParseParameterList();

            if (m_OwnerCustomSkillComponent.CastTypeParameterList != null)
            {
                string[] ls = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
                m_PathString = ParameterParserComponent.GetString(ls, 0);
                m_Speed = ParameterParserComponent.GetFloat(ls, 1);
                m_Count = ParameterParserComponent.GetInt(ls, 2);
                m_Inteval = ParameterParserComponent.GetFloat(ls, 3);
                m_DelayTime = ParameterParserComponent.GetFloat(ls, 4);
                m_IsPreservingRotation = ParameterParserComponent.GetBool(ls, 5);

                // A count of zero or less becomes 1, so each path fires at least one missile.
                if (m_Count <= 0)
                {
                    m_Count = 1;
                }
            }
        }

        /// <summary>
        /// Returning false tells the base class not to bind the indicator to the caster. The pieces
        /// are positioned in world space in OnShowIndicator.
        /// </summary>
        protected override bool IsIndicatorBindToCaster()
        {
            return false;
        }

        protected override void OnSetupIndicator()
        {
            ParsePath();

            // Create indicator.
            if (!string.IsNullOrEmpty(IndicatorPrefabName) && m_PathList != null && m_PathList.Paths != null
                && m_PathList.Paths.Count > 0 && m_IndicatorObject != null)
            {
                m_PrecastLines = new List<RectTransform>[m_PathList.Paths.Count];
                m_AnimatorList = new List<Animator>(8);

                for (int i = 0; i < m_PathList.Paths.Count; i++)
                {
                    if (m_PathList.Paths[i] != null)
                    {
                        m_PrecastLines[i] = new List<RectTransform>();
                        // A path of n points gets n - 1 pieces, so a one-point path gets an empty
                        // list.
                        for (int j = 0; j < m_PathList.Paths[i].Count - 1; j++)
                        {
                            GameObject linePrefab = BattleEffectManager.Instance.SpawnManualRecycledEffect(IndicatorPrefabName, Vector3.zero, true, m_IndicatorObject.transform);
                            if (linePrefab != null)
                            {
                                Animator lanAnim = linePrefab.GetComponent<Animator>();
                                if (lanAnim != null)
                                {
                                    m_AnimatorList.Add(lanAnim);
                                }
                                m_PrecastLines[i].Add(linePrefab.GetComponent<RectTransform>());
                            }
                        }
                    }
                }
            }
        }

        private void ParsePath()
        {
            // With an empty path string m_PathList keeps its previous value, so an earlier parse
            // stays in use.
            if (!string.IsNullOrEmpty(m_PathString))
            {
                GameObject parent = null;
                if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
                {
                    parent = m_OwnerCustomSkillComponent.Caster.gameObject;
                }
                m_PathList = new PathList(m_PathString, parent);
            }
        }

        protected override bool OnPrepareCast()
        {
            if (!base.OnPrepareCast())
                return false;

            // Hero's castertype is setuped in PrepareCast.
            if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.CasterTypeObject == CustomSkillComponent.CasterType.Hero)
            {
                ParsePath();
            }

            // The cast is refused when there is no path at all.
            if (m_PathList == null || m_PathList.Paths == null || m_PathList.Paths.Count == 0)
                return false;

            return true;
        }

        protected override void OnShowIndicator()
        {
            base.OnShowIndicator();

            if (m_PathList == null || m_PathList.Paths == null || m_PathList.Paths.Count == 0)
                return;

            if (m_PrecastLines != null && m_IndicatorObject != null)
            {
                for (int j = 0; j < m_PrecastLines.Length && j < m_PathList.Paths.Count; j++)
                {
                    if (m_PrecastLines[j] != null && m_PathList.Paths[j] != null)
                    {
                        for (int i = 0; i < m_PrecastLines[j].Count && i < m_PathList.Paths[j].Count - 1; i++)
                        {
                            Vector3 v3Dir = m_PathList.Paths[j][i + 1] - m_PathList.Paths[j][i];
                            // Rotation and scale are reset first, so the two inverse transforms
                            // convert the segment into a frame that no longer depends on the
                            // piece's previous orientation or stretch.
                            m_PrecastLines[j][i].localRotation = Quaternion.identity;
                            m_PrecastLines[j][i].localScale = Vector3.one;
                            Vector3 v3T1 = m_PrecastLines[j][i].InverseTransformDirection(v3Dir);
                            Vector3 v3T2 = m_PrecastLines[j][i].InverseTransformVector(v3Dir);
                            m_PrecastLines[j][i].position = m_PathList.Paths[j][i];
                            // The piece is turned so its local down axis points along the segment,
                            // then stretched on y so its height matches the segment. Example: a
                            // segment 4 local units long on a piece with sizeDelta.y of 2 gets a y
                            // scale of 2.
                            m_PrecastLines[j][i].localRotation = Quaternion.FromToRotation(Vector3.down, v3T1);
                            m_PrecastLines[j][i].localScale = new Vector3(1, v3T2.magnitude / m_PrecastLines[j][i].sizeDelta.y, 1);
                        }
                    }
                }
            }
        }

        protected override void OnUpdateIndicator(float progress)
        {
            base.OnUpdateIndicator(progress);

            if (m_AnimatorList != null)
            {
                for (int i = 0; i < m_AnimatorList.Count; i++)
                {
                    // Each piece's Animator is set to normalized time progress on layer 0.
                    m_AnimatorList[i].Play(0, 0, progress);
                }
            }
        }

        protected override void OnCast()
        {
            base.OnCast();

            if (m_PathList == null || m_PathList.Paths == null)
                return;

            // One coroutine per path, so all paths fire in parallel rather than one after another.
            for (int i = 0; i < m_PathList.Paths.Count; i++)
            {
                StartCoroutine(GenerateProjectile(i));
            }
        }

        // Inteval and count judgment can't combine together.
        // Because count effect cycle's number of the coroutine, inteval effect the cycle.
        private System.Collections.IEnumerator GenerateProjectile(int index)
        {
            // Each pass spawns one missile along path index, always using the first skill
            // behavior.
            for (int j = 0; j < m_Count; j++)
            {
                if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.SkillBehaviorList != null
                    && m_OwnerCustomSkillComponent.SkillBehaviorList.Count > 0
                    && m_OwnerCustomSkillComponent.SkillBehaviorList[0] != null)
                {
                    CustomSkillInfo.SkillBehaviorType cs = m_OwnerCustomSkillComponent.SkillBehaviorList[0];
                    GameObject go = BattleEffectManager.Instance.SpawnManualRecycledEffect(cs.PrefabName, Vector3.zero, true, null);
                    if (go != null)
                    {
                        // The type is looked up by name as
                        // GalriVo.Inverse.<BehaviorName>Component. A failed lookup or add destroys
                        // the object and ends only this path's coroutine.
                        System.Type classType = System.Type.GetType(string.Format("GalriVo.Inverse.{0}Component", cs.BehaviorName));
                        if (classType != null)
                        {
                            BTSkillBaseComponent monsterSkillComponent = go.AddComponent(classType) as BTSkillBaseComponent;
                            if (monsterSkillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
                            {
                                string[] parameters = cs.ParameterList == null ? null : cs.ParameterList.ToArray();
                                monsterSkillComponent.Init(m_OwnerCustomSkillComponent, parameters, m_PathList.Paths[index], m_Speed, m_IsPreservingRotation);
                            }
                            else
                            {
                                Debug.LogError("CTPathMissileComponent: Add SkillBaseComponent failed!");
                                UnityEngine.Object.Destroy(go);
                                yield break;
                            }
                        }
                        else
                        {
                            Debug.LogError("CTPathMissileComponent: Can't find monster skill component type!");
                            UnityEngine.Object.Destroy(go);
                            yield break;
                        }
                    }
                }
                // An interval at or below 0.0001 spawns every missile in the same frame. Otherwise
                // the wait also follows the last missile, which only delays the end of the
                // coroutine.
                if (m_Inteval > 0.0001f)
                {
                    yield return new WaitForSeconds(m_Inteval);
                }
            }
        }
    }
}
