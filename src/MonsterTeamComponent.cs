using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The monsters of the current wave and the one the player has marked as target. Killed
    /// monsters are deactivated, not removed, so they stay in MonsterList until the wave is cleared.
    /// </summary>
    public class MonsterTeamComponent : MonoBehaviour
    {
        private static MonsterTeamComponent m_Current;

        public static MonsterTeamComponent Current
        {
            get
            {
                if (m_Current == null)
                {
                    m_Current = FindObjectOfType<MonsterTeamComponent>();
                }
                return m_Current;
            }
        }

        public List<MonsterComponent> MonsterList = new List<MonsterComponent>();
        public bool IsAllMonsterSetup { get; set; }

        private MonsterComponent m_Target;
        private int m_KilledMonsterCount;

        public List<CharacterComponent> CharacterComponentList
        {
            get { return FindMonsters(m => true); }
        }

        public bool IsAllMonsterEnteredScene
        {
            get { return MonsterList.TrueForAll(m => m == null || !IsAlive(m) || m.IsEnteredScene); }
        }

        public bool IsAllMonsterReadyForEnter
        {
            get { return IsAllMonsterSetup && MonsterList.TrueForAll(m => m == null || !IsAlive(m) || m.IsReadyForEnter); }
        }

        void Awake()
        {
            m_Current = this;
        }

        public void AddMonstersReference(MonsterComponent monster)
        {
            if (monster != null && !MonsterList.Contains(monster))
            {
                MonsterList.Add(monster);
            }
        }

        public void RemoveMonsterReference(MonsterComponent monster)
        {
            MonsterList.Remove(monster);
            if (m_Target == monster)
            {
                m_Target = null;
            }
        }

        public void ForEach(Action<MonsterComponent> action)
        {
            MonsterList.ForEach(action);
        }

        public MonsterComponent GetMonsterByIndex(int index)
        {
            return (index >= 0 && index < MonsterList.Count) ? MonsterList[index] : null;
        }

        public List<CharacterComponent> GetAliveCharacters()
        {
            return FindMonsters(IsAlive);
        }

        /// <summary>
        /// Monsters that were killed and deactivated, the ones a revive can bring back.
        /// </summary>
        public List<CharacterComponent> GetInactiveCharacters()
        {
            return FindMonsters(m => !m.gameObject.activeSelf);
        }

        public int GetAlivedMonsterCount()
        {
            return GetAliveCharacters().Count;
        }

        /// <summary>
        /// Alive monsters that have entered the scene.
        /// </summary>
        public int GetActiveMonsterCount()
        {
            return FindMonsters(m => IsAlive(m) && m.IsEnteredScene).Count;
        }

        /// <summary>
        /// Monsters killed in this level so far.
        /// </summary>
        public int GetDeadMonsterCount()
        {
            return m_KilledMonsterCount;
        }

        public void RecordMonsterGetsKilled(MonsterComponent monster)
        {
            if (monster != null)
            {
                m_KilledMonsterCount++;
            }
        }

        public void KillAllMonsters()
        {
            foreach (CharacterComponent monster in GetAliveCharacters())
            {
                monster.CurrentHP = 0;
            }
        }

        /// <summary>
        /// After a phase change every living monster restarts its ATB and picks a new skill; a
        /// monster phase also lets it pick a special skill again.
        /// </summary>
        public void AllMonsterGetNextSkill(bool isMonsterPhase)
        {
            foreach (MonsterComponent monster in GetAliveCharacters())
            {
                if (isMonsterPhase)
                {
                    monster.ResetSkillPoolFlags();
                }
                monster.ResetMonster(true);
            }
        }

        /// <summary>
        /// Stops what every monster is casting: its pending indicator, the indicator shown and the
        /// ATB gauge.
        /// </summary>
        public void StopAllMonsterCurrentSkill()
        {
            foreach (MonsterComponent monster in MonsterList)
            {
                MonsterSkillPoolComponent pool = monster != null ? monster.GetComponent<MonsterSkillPoolComponent>() : null;
                if (pool != null)
                {
                    pool.InterruptSkills();
                    if (pool.CurrentSkillComponent != null)
                    {
                        pool.CurrentSkillComponent.HideIndicator();
                    }
                    monster.ResetMonster(false);
                }
            }
        }

        /// <summary>
        /// Marks a monster as the heroes' target; choosing it again, or anything that is not a
        /// living monster, clears the target. Ignored while targeting is disabled.
        /// </summary>
        public void SetTarget(CharacterComponent target)
        {
            if (!GamePlaySettings.Instance.IsTargetEnabled && target != null)
            {
                return;
            }

            MonsterComponent monster = target as MonsterComponent;
            if (m_Target != null && m_Target != monster)
            {
                m_Target.MarkAsTarget(false);
            }
            m_Target = (monster != null && !monster.IsDead && monster.MarkAsTarget(true)) ? monster : null;
        }

        public void UnTarget(GameObject monsterObject)
        {
            if (m_Target != null && m_Target.gameObject == monsterObject)
            {
                m_Target.MarkAsTarget(false);
                m_Target = null;
            }
        }

        /// <summary>
        /// The marked monster while it lives, else null.
        /// </summary>
        public MonsterComponent GetTarget()
        {
            return (m_Target != null && !m_Target.IsDead) ? m_Target : null;
        }

        private static bool IsAlive(MonsterComponent monster)
        {
            return monster.gameObject.activeInHierarchy && !monster.IsDead;
        }

        private List<CharacterComponent> FindMonsters(Predicate<MonsterComponent> match)
        {
            List<CharacterComponent> result = new List<CharacterComponent>();
            foreach (MonsterComponent monster in MonsterList)
            {
                if (monster != null && match(monster))
                {
                    result.Add(monster);
                }
            }
            return result;
        }
    }
}
