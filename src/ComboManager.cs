using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Counts the combo of hero hits and runs the heroes' queued attack commands. Commands queued
    /// in one frame run together at the end of it, as one (possibly mutual) attack.
    /// </summary>
    public class ComboManager : MonoBehaviour
    {
        /// <summary>
        /// Raised once per frame in which heroes attacked, with every hero that attacked.
        /// </summary>
        public static event Action<List<CharacterComponent>> HeroTriggerNormalAttackHandler;

        private static ComboManager m_Instance;

        public static ComboManager Instance
        {
            get
            {
                // Falls back to finding one in the scene, then creates one and registers it with
                // ManagerList.
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<ComboManager>();
                    if (m_Instance == null)
                    {
                        GameObject go = new GameObject("ComboManager");
                        m_Instance = go.AddComponent<ComboManager>();
                        ManagerList.Instance.AddInToList(go);
                    }
                }
                return m_Instance;
            }
        }

        public ComboComponent ComboComponentObject;

        private int m_CurrentComboCount;
        private readonly List<KeyValuePair<HeroComponent, HeroComponent.TriggerableCommand>> m_Commands = new List<KeyValuePair<HeroComponent, HeroComponent.TriggerableCommand>>();

        public int CurrentComboCount
        {
            get { return m_CurrentComboCount; }
        }

        public void AddComboCount(int count)
        {
            m_CurrentComboCount += count;
        }

        public void ShowComboUI()
        {
            if (ComboComponentObject != null)
            {
                ComboComponentObject.ShowUI(m_CurrentComboCount);
            }
        }

        /// <summary>
        /// Clears the combo and any commands not yet run; the UI is shown or hidden as asked.
        /// </summary>
        public void ResetCombo(bool isShowUI)
        {
            m_CurrentComboCount = 0;
            m_Commands.Clear();
            if (ComboComponentObject != null)
            {
                ComboComponentObject.ActiveUI(isShowUI);
            }
        }

        /// <summary>
        /// The table entry whose Min..Max holds the count; past the table, the last entry. Null
        /// without a table.
        /// </summary>
        public GameConfig.ComboDataInfo GetComboData(int comboCount)
        {
            List<GameConfig.ComboDataInfo> table = GameConfig.Instance.Config.ComboLookupTable;
            if (table == null || table.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < table.Count; ++i)
            {
                if (comboCount >= table[i].Min && comboCount <= table[i].Max)
                {
                    return table[i];
                }
            }
            return comboCount > table[table.Count - 1].Max ? table[table.Count - 1] : table[0];
        }

        /// <summary>
        /// The attack multiplier of the combo's table row (AtkRate), e.g. 1.2 for 120% of the attack.
        /// </summary>
        public float GetAttackRate(int comboCount)
        {
            GameConfig.ComboDataInfo info = GetComboData(comboCount);
            return info != null ? info.AtkRate : 0f;
        }

        /// <summary>
        /// A hero queues at most one command per frame.
        /// </summary>
        public void AddTriggerCommand(HeroComponent hero, HeroComponent.TriggerableCommand command)
        {
            if (hero != null && !m_Commands.Exists(c => c.Key == hero))
            {
                m_Commands.Add(new KeyValuePair<HeroComponent, HeroComponent.TriggerableCommand>(hero, command));
            }
        }

        void LateUpdate()
        {
            if (m_Commands.Count == 0)
            {
                return;
            }

            List<CharacterComponent> triggerList = new List<CharacterComponent>();
            foreach (var command in m_Commands)
            {
                if (command.Key != null && !command.Key.IsDead && command.Value == HeroComponent.TriggerableCommand.DirectAttack)
                {
                    triggerList.Add(command.Key);
                }
            }
            m_Commands.Clear();

            foreach (HeroComponent hero in triggerList)
            {
                hero.DirectAttack(triggerList.Count);
            }

            if (triggerList.Count > 0)
            {
                AnalyticsManager.Instance.OnMutualAttack(triggerList.Count);
                if (HeroTriggerNormalAttackHandler != null)
                {
                    HeroTriggerNormalAttackHandler(triggerList);
                }
            }
        }
    }
}
