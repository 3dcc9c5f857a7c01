using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The player's team in battle: the active team's members and the heroes set up from them on
    /// the wheel. Clones count as heroes but not as team members, so they neither keep the team
    /// alive nor appear among the alive or dead heroes.
    /// </summary>
    public class HeroTeamComponent : MonoBehaviour
    {
        private static HeroTeamComponent m_Current;

        public static HeroTeamComponent Current
        {
            get
            {
                if (m_Current == null)
                {
                    m_Current = FindObjectOfType<HeroTeamComponent>();
                }
                return m_Current;
            }
        }

        private TeamInfo m_TeamInfo;

        void Awake()
        {
            m_Current = this;
        }

        /// <summary>
        /// Takes the team to fight with from the active team.
        /// </summary>
        public void Initialized()
        {
            m_TeamInfo = TeamSystem.Instance.GetActiveTeam();
        }

        public TeamInfo.MemberInfo GetMemberInfoByMemberIndex(int index)
        {
            return m_TeamInfo != null ? m_TeamInfo.GetMemberInfoByMemberIndex(index) : null;
        }

        public HeroCellComponent GetHeroCellComponentByCellIndex(int cellIndex)
        {
            return WheelComponent.Current != null ? WheelComponent.Current.GetHeroCellComponentByCellIndex(cellIndex) : null;
        }

        /// <summary>
        /// Every set-up hero on an active cell, dead ones and clones included.
        /// </summary>
        public List<HeroComponent> GetAllHeroes()
        {
            List<HeroComponent> heroes = new List<HeroComponent>();
            foreach (HeroComponent hero in FindObjectsOfType<HeroComponent>())
            {
                if (hero.IsValid)
                {
                    heroes.Add(hero);
                }
            }
            return heroes;
        }

        public List<HeroComponent> GetAlivedHeroes()
        {
            return GetAllHeroes().FindAll(h => !h.IsClone && !h.IsDead);
        }

        public List<CharacterComponent> GetAllCharacters()
        {
            return FindCharacters(h => true);
        }

        public List<CharacterComponent> GetAlivedCharacters(bool includeClone)
        {
            return FindCharacters(h => !h.IsDead && (includeClone || !h.IsClone));
        }

        public List<CharacterComponent> GetDeadCharacters()
        {
            return FindCharacters(h => h.IsDead && !h.IsClone);
        }

        public int DeadHeroCount
        {
            get { return GetDeadCharacters().Count; }
        }

        public bool IsAnyOneStillAlived
        {
            get { return GetAlivedHeroes().Count > 0; }
        }

        public bool IsTeamHPFull
        {
            get { return GetAlivedHeroes().TrueForAll(h => h.CurrentHP >= h.MaxHP); }
        }

        /// <summary>
        /// The living members' HP summed. Setting it adds the difference to each of them, e.g.
        /// CurrentHP += 100 heals every living member by 100.
        /// </summary>
        public int CurrentHP
        {
            get
            {
                int hp = 0;
                GetAlivedHeroes().ForEach(h => hp += h.CurrentHP);
                return hp;
            }
            set
            {
                int delta = value - CurrentHP;
                foreach (HeroComponent hero in GetAlivedHeroes())
                {
                    hero.CurrentHP += delta;
                }
            }
        }

        /// <summary>
        /// The monster the player marked, or null.
        /// </summary>
        public CharacterComponent GetCurrentTarget()
        {
            return MonsterTeamComponent.Current != null ? MonsterTeamComponent.Current.GetTarget() : null;
        }

        /// <summary>
        /// Takes a member (a clone) off the wheel and frees its cell for AddHeroCell.
        /// </summary>
        public void RemoveTeamMember(HandleHeroCellRotateComponent heroCell)
        {
            if (heroCell == null)
            {
                return;
            }
            HeroComponent hero = heroCell.HeroCellComponent != null ? heroCell.HeroCellComponent.HeroComponent : null;
            if (hero != null)
            {
                hero.OnDead();
                hero.SetupHero(null);
            }
            if (WheelComponent.Current != null)
            {
                WheelComponent.Current.ClearSlotIndex(heroCell);
            }
            heroCell.IsInUsed = false;
            heroCell.gameObject.SetActive(false);
        }

        public void ResetData()
        {
            GetAllHeroes().ForEach(h => h.ResetData());
        }

        public void LateSetupSkill()
        {
            GetAllHeroes().ForEach(h => h.LateSetupSkill());
        }

        /// <summary>
        /// Only the leader, the member in the first slot, casts a leader skill.
        /// </summary>
        public void CastLeaderSkill()
        {
            TeamInfo.MemberInfo leader = GetMemberInfoByMemberIndex(0);
            HeroComponent hero = GetAllHeroes().Find(h => !h.IsClone && h.MemberInfo == leader);
            if (hero != null)
            {
                hero.CastLeaderSkill();
            }
        }

        public void CastEquipmentSkillList()
        {
            GetAllHeroes().ForEach(h => h.CastEquipmentSkillList());
        }

        public void SetAllHeroCurrentSkillPhaseFlag(bool isPhaseSwitching)
        {
            GetAllHeroes().ForEach(h => h.SetCurrentSkillPhaseFlag(isPhaseSwitching));
        }

        private List<CharacterComponent> FindCharacters(Predicate<HeroComponent> match)
        {
            return GetAllHeroes().FindAll(match).ConvertAll<CharacterComponent>(h => h);
        }
    }
}
