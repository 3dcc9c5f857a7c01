/*
 * Drops groups of falling items onto points taken from configured point lists, where group i draws
 * its points from list i. OnParseParameterList reads a speed, a point-list string and then (count,
 * indicator prefab) pairs, with one ItemInfo per pair. OnSetupIndicator spawns each group's
 * indicators, and OnPrepareCast fills each group's Targets by cycling through its list.
 * OnShowIndicator and OnUpdateIndicator place and animate indicator j at Targets[j]. OnCast spawns
 * one skill-behavior object per target, each moving from 12 units above its target down to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class CTFallingItemsComponent : BaseCastTypeComponent
    {
        /// <summary>
        /// Per-group state holds the parsed count and prefab, plus the indicators and points filled
        /// in by later calls. Indicators[j] and Targets[j] pair by index.
        /// </summary>
        private class ItemInfo
        {
            public string IndicatorPrefabName;
            public int ItemCount;
            public GameObject[] Indicators;
            public Vector3[] Targets;
        }

        private float m_Speed;
        private PathList m_TargetList;
        private List<ItemInfo> m_ItemInfo;

        public CTFallingItemsComponent() : base()
        {
        }

        protected override void OnSetupCastType()
        {
        }

        public override void OnParseParameterList()
        {
            base.OnParseParameterList();

            if (m_OwnerCustomSkillComponent.CastTypeParameterList != null)
            {
                string[] array = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
                // Slot 0 is the fall speed handed to every spawned item, and slot 1 is the
                // point-list string.
                m_Speed = ParameterParserComponent.GetFloat(array, 0);

                string pathString = ParameterParserComponent.GetString(array, 1);
                if (!string.IsNullOrEmpty(pathString))
                {
                    GameObject parent = null;
                    if (m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
                    {
                        parent = m_OwnerCustomSkillComponent.Caster.gameObject;
                    }
                    m_TargetList = new PathList(pathString, parent);
                }
                else
                {
                    // Without a point-list string the method leaves before reading the group
                    // pairs, so a first parse keeps m_ItemInfo null and no items spawn.
                    m_TargetList = null;
                    return;
                }

                if (m_ItemInfo == null)
                {
                    m_ItemInfo = new List<ItemInfo>();
                    int index = 2;
                    // Pairs start at slot 2 and stop at the first count of zero or less. Example:
                    // [speed, path, 2, A, 3, B] yields groups (2, A) and (3, B).
                    for (; index < array.Length; )
                    {
                        int itemCount = ParameterParserComponent.GetInt(array, index++);
                        if (itemCount <= 0)
                            break;
                        ItemInfo info = new ItemInfo();
                        info.ItemCount = itemCount;
                        info.IndicatorPrefabName = ParameterParserComponent.GetString(array, index++);
                        m_ItemInfo.Add(info);
                    }
                }
                else
                {
                    // Later parses keep the group count and prefab names from the first parse and
                    // only refresh counts from slots 2, 4, 6 and so on. Here a zero count does not
                    // end the list.
                    int index = 2;
                    for (int i = 0; i < m_ItemInfo.Count; i++)
                    {
                        m_ItemInfo[i].ItemCount = ParameterParserComponent.GetInt(array, index);
                        index += 2;
                    }
                }
            }
        }

        protected override void OnSetupIndicator()
        {
            if (m_IndicatorObject != null && m_ItemInfo != null)
            {
                for (int i = 0; i < m_ItemInfo.Count; i++)
                {
                    m_ItemInfo[i].Indicators = new GameObject[m_ItemInfo[i].ItemCount];
                    for (int j = 0; j < m_ItemInfo[i].ItemCount; j++)
                    {
                        // With an empty prefab name the slot stays null, and the later loops skip
                        // null indicators.
                        if (!string.IsNullOrEmpty(m_ItemInfo[i].IndicatorPrefabName))
                        {
                            m_ItemInfo[i].Indicators[j] = BattleEffectManager.Instance.SpawnManualRecycledEffect(m_ItemInfo[i].IndicatorPrefabName, Vector3.zero, true, m_IndicatorObject.transform);
                        }
                    }
                }
            }
        }

        protected override bool OnPrepareCast()
        {
            if (!base.OnPrepareCast())
                return false;

            if (m_ItemInfo != null)
            {
                for (int i = 0; i < m_ItemInfo.Count; i++)
                {
                    if (m_ItemInfo[i].ItemCount > 0 && m_TargetList != null && m_TargetList.Paths != null
                        && i < m_TargetList.Paths.Count && m_TargetList.Paths[i].Count > 0)
                    {
                        // The Targets array is reused while its length still matches ItemCount.
                        if (m_ItemInfo[i].Targets == null || m_ItemInfo[i].Targets.Length != m_ItemInfo[i].ItemCount)
                        {
                            m_ItemInfo[i].Targets = new Vector3[m_ItemInfo[i].ItemCount];
                        }

                        // Whole passes over the list are written first, then a random subset fills
                        // the remainder, kept in list order. Example: points A, B, C with
                        // ItemCount 7 give two full passes (index reaches 6), and then two random
                        // removals leave one point for slot 6. With ItemCount 2 there is no full
                        // pass, and one random point is dropped.
                        int index = 0;
                        // Filled the list cycly.
                        while (index + m_TargetList.Paths[i].Count <= m_ItemInfo[i].ItemCount)
                        {
                            for (int j = 0; j < m_TargetList.Paths[i].Count; j++)
                            {
                                m_ItemInfo[i].Targets[index++] = m_TargetList.Paths[i][j];
                            }
                        }

                        // Copy all element in wayPoints.
                        var change = new List<Vector3>(m_TargetList.Paths[i]);
                        // Remove extra elements randomly.
                        while ((change.Count + index) > m_ItemInfo[i].ItemCount)
                        {
                            // Integer Random.Range excludes the upper bound, so any remaining
                            // point can be removed.
                            int randomIndex = UnityEngine.Random.Range(0, change.Count);
                            change.RemoveAt(randomIndex);
                        }
                        // Filled the left elements in the last cycle.
                        for (int j = 0; j < change.Count && index < m_ItemInfo[i].ItemCount; j++)
                        {
                            m_ItemInfo[i].Targets[index++] = change[j];
                        }
                    }
                    else
                    {
                        // Groups with no count, no matching list or an empty list get null
                        // Targets, and the show, update and cast steps skip them.
                        m_ItemInfo[i].Targets = null;
                    }
                }
            }
            return true;
        }

        protected override void OnShowIndicator()
        {
            base.OnShowIndicator();

            if (m_ItemInfo != null)
            {
                for (int i = 0; i < m_ItemInfo.Count; i++)
                {
                    if (m_ItemInfo[i].Targets != null && m_ItemInfo[i].Indicators != null)
                    {
                        for (int j = 0; j < m_ItemInfo[i].Targets.Length && j < m_ItemInfo[i].Indicators.Length; j++)
                        {
                            if (m_ItemInfo[i].Indicators[j] != null)
                            {
                                m_ItemInfo[i].Indicators[j].transform.position = m_ItemInfo[i].Targets[j];
                            }
                        }
                    }
                }
            }
        }

        protected override void OnUpdateIndicator(float progress)
        {
            base.OnUpdateIndicator(progress);

            if (m_ItemInfo != null)
            {
                for (int i = 0; i < m_ItemInfo.Count; i++)
                {
                    if (m_ItemInfo[i].Targets != null && m_ItemInfo[i].Indicators != null)
                    {
                        for (int j = 0; j < m_ItemInfo[i].Targets.Length && j < m_ItemInfo[i].Indicators.Length; j++)
                        {
                            if (m_ItemInfo[i].Indicators[j] != null)
                            {
                                Animator animator = m_ItemInfo[i].Indicators[j].GetComponent<Animator>();
                                if (animator != null)
                                {
                                    animator.Play(0, 0, progress);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnCast()
        {
            base.OnCast();

            if (m_ItemInfo != null)
            {
                // bIndex picks the skill behavior for the current group. It advances after each
                // group with targets only while a next non-null entry exists, so later groups
                // reuse the last usable behavior.
                int bIndex = 0;
                for (int i = 0; i < m_ItemInfo.Count; i++)
                {
                    if (m_ItemInfo[i].Targets != null && m_OwnerCustomSkillComponent != null
                        && m_OwnerCustomSkillComponent.SkillBehaviorList != null
                        && m_OwnerCustomSkillComponent.SkillBehaviorList.Count > 0
                        && m_OwnerCustomSkillComponent.SkillBehaviorList[0] != null)
                    {
                        CustomSkillInfo.SkillBehaviorType cs = m_OwnerCustomSkillComponent.SkillBehaviorList[bIndex];
                        for (int j = 0; j < m_ItemInfo[i].Targets.Length; j++)
                        {
                            // The item is spawned with no parent, at the scene root rather than
                            // under the caster.
                            GameObject go = BattleEffectManager.Instance.SpawnManualRecycledEffect(cs.PrefabName, Vector3.zero, true, null);
                            if (go != null)
                            {
                                // The component type is looked up by name as
                                // GalriVo.Inverse.<BehaviorName>Component and must derive from
                                // BTSkillBaseComponent.
                                System.Type classType = Type.GetType(string.Format("GalriVo.Inverse.{0}Component", cs.BehaviorName));
                                if (classType != null)
                                {
                                    BTSkillBaseComponent monsterSkillComponent = go.AddComponent(classType) as BTSkillBaseComponent;
                                    if (monsterSkillComponent != null && m_OwnerCustomSkillComponent.Caster != null)
                                    {
                                        string[] parameters = cs.ParameterList == null ? null : cs.ParameterList.ToArray();
                                        List<Vector3> targetList = new List<Vector3>();
                                        // The item's path has two points: 12 units above the
                                        // target on y, then the target itself. Rotation preserving
                                        // is off.
                                        targetList.Add(m_ItemInfo[i].Targets[j] + new Vector3(0f, 12f));
                                        targetList.Add(m_ItemInfo[i].Targets[j]);
                                        monsterSkillComponent.Init(m_OwnerCustomSkillComponent, parameters, targetList, m_Speed, false);
                                        monsterSkillComponent.SetBasicSkillIndexRange(i, i);
                                    }
                                    else
                                    {
                                        Debug.LogError("CTFallingItem: Add SkillBaseComponent failed!");
                                        UnityEngine.Object.Destroy(go);
                                        // A failure destroys the spawned object and returns, so no
                                        // further items of this group or any later group are
                                        // spawned.
                                        return;
                                    }
                                }
                                else
                                {
                                    Debug.LogError("CTFallingItem: Can't find monster skill component type!");
                                    UnityEngine.Object.Destroy(go);
                                    return;
                                }
                            }
                        }
                        // increase BehaviorIndex for next cycle to use next item.
                        if (bIndex < m_OwnerCustomSkillComponent.SkillBehaviorList.Count - 1 && m_OwnerCustomSkillComponent.SkillBehaviorList[bIndex + 1] != null)
                        {
                            bIndex++;
                        }
                    }
                }
            }
        }
    }
}
