/*
 * Turns a stage enemy entry into monster data for battle. The constructor looks up the enemy
 * content by its linked ID, then builds a default skill plus normal, special and death skill
 * lists, each entry adjusted by per-enemy overrides. Stat properties read straight from the enemy
 * content, with fixed fallbacks when it was not found. Clone produces a copy whose lists are new
 * but hold the same skill objects.
 */
using System.Collections.Generic;
using UnityEngine;


namespace GalriVo.Inverse
{
    public class MonsterInfo
    {
        StageContent.Enemy m_StageEnemy;
        EnemyContent m_Content;
        static readonly int MONSTER_NORMAL_SKILL_ID = 1;
        public CustomSkillInfo DefaultSkillInfo;

        // Skill Infomation 
        public List<CustomSkillInfo> SpecialSkillInfoList;
        public List<CustomSkillInfo> NormalSkillInfoList;
        public List<CustomSkillInfo> DeathSkillInfoList;

        /// <summary>
        /// A null stage enemy or missing enemy content leaves every skill field null. Each list is
        /// created only when the content has entries for it, so an enemy without death skills has a
        /// null DeathSkillInfoList, not an empty one.
        /// </summary>
        public MonsterInfo(StageContent.Enemy stageEnemy)
        {
            m_StageEnemy = stageEnemy;
            if (m_StageEnemy != null)
            {
				m_Content = ContentManager.Instance.GetContent<EnemyContent>(m_StageEnemy.linkEnemyID, DataType.ENEMY);
                if (m_Content != null)
                {   
                    // Set Default skill infomation
                    DefaultSkillInfo = new CustomSkillInfo(ContentManager.Instance.GetCustomSkillContent(MONSTER_NORMAL_SKILL_ID), 0.0f);

                    // Set Booster Skill Infomation 
                    #region Set Booster Skill Infomation 
                    if (m_Content.normalAttack != null && m_Content.normalAttack.Count > 0)
                    {
                        NormalSkillInfoList = new List<CustomSkillInfo>();
                        for (int i = 0; i < m_Content.normalAttack.Count; ++i)
                        {
                            AddCustomSkillInfo(m_Content.normalAttack[i], NormalSkillInfoList);
                        }
                    }
                    #endregion // Set Booster Skill Infomation 

                    // Set Special Skill Infomation 
                    #region Set Special Skill Infomation 
                    if (m_Content.specialAttack != null && m_Content.specialAttack.Count > 0)
                    {
                        SpecialSkillInfoList = new List<CustomSkillInfo>();
                        for (int i = 0; i < m_Content.specialAttack.Count; ++i)
                        {
                            AddCustomSkillInfo(m_Content.specialAttack[i], SpecialSkillInfoList);
                        }
                    }
                    #endregion // Set Special Skill Infomation 

                    // Set Death Skill Infomation
                    #region Set Death Skill Infomation 
                    if (m_Content.deadAttack != null && m_Content.deadAttack.Count > 0)
                    {
                        DeathSkillInfoList = new List<CustomSkillInfo>();
                        for (int i = 0; i < m_Content.deadAttack.Count; ++i)
                        {
                            AddCustomSkillInfo(m_Content.deadAttack[i], DeathSkillInfoList);
                        }
                    }
                    #endregion // Set Death Skill Infomation
                }
            }

        }

        public MonsterInfo(MonsterInfo rhs)
        {
            // Copy but no need to clone since they are read only
            m_Content = rhs.m_Content; 

            //////////////////////////////////////////////////////////////////////////
            // Skill Info
            DefaultSkillInfo = rhs.DefaultSkillInfo;

            // New lists are made, but they reference the same CustomSkillInfo objects as the
            // source, so changing an entry's settings affects both monsters.
            if(rhs.NormalSkillInfoList != null)
            {
                 NormalSkillInfoList = new List<CustomSkillInfo>(rhs.NormalSkillInfoList);
            }

            if(rhs.SpecialSkillInfoList != null)
            {
                SpecialSkillInfoList = new List<CustomSkillInfo>(rhs.SpecialSkillInfoList);
            }  

            if(rhs.DeathSkillInfoList != null)
            {
                DeathSkillInfoList = new List<CustomSkillInfo>(rhs.DeathSkillInfoList);
            }

        }

        ////////////////////////////////////////////////////////////////////////
        /// Skeleton data string,
        ////////////////////////////////////////////////////////////////////////
        public string SkeletonData
        {
            get
            {
                return m_Content == null ? string.Empty : ContentManager.Instance.GetSpineName(m_Content.spineID);
            }
        }

        public int ID
        {
            get
            {
                return m_Content == null ? 0 : m_Content.baseContent.id;
            }
        }

        public int HP
        {
            get
            {
                // HP falls back to 1 rather than 0 when there is no content, while ID, Attack and
                // SkillPoint fall back to 0.
                return m_Content == null ? 1 : m_Content.hp;
            }
        }

        public int Attack
        {
            get
            {
                return m_Content == null ? 0 : m_Content.atk;
            }
        }

        public int SkillPoint
        {
            get
            {
                return m_Content == null ? 0 : m_Content.skillPoint;
            }
        }

        /// <summary>
        /// Skips null skills, skill IDs of 0 or below, and a null target list. The entry is added
        /// to the list before it is adjusted; the overrides below still take effect because the
        /// list holds the same object.
        /// </summary>
        protected void AddCustomSkillInfo(EnemyContent.EnemySkill enemySkill, List<CustomSkillInfo> customSkillInfoList)
        {
            if (enemySkill != null && enemySkill.skillID > 0 && customSkillInfoList != null)
            {
                CustomSkillInfo customSkillInfo = new CustomSkillInfo(ContentManager.Instance.GetCustomSkillContent(enemySkill.skillID), 0);
                if (customSkillInfo != null)
                {
                    customSkillInfoList.Add(customSkillInfo);

                    // A negative atb, castTime or attackTime keeps the skill content's own value;
                    // e.g. atb -1 keeps the default, while atb 0 forces 0.
                    customSkillInfo.ATB = (enemySkill.atb >= 0.0f) ? enemySkill.atb : customSkillInfo.ATB;
                    customSkillInfo.CastingTime = (enemySkill.castTime >= 0.0f) ? enemySkill.castTime : customSkillInfo.CastingTime;
                    customSkillInfo.AttackTime = (enemySkill.attackTime >= 0.0f) ? enemySkill.attackTime : customSkillInfo.AttackTime;

                    // Animation names are replaced only when the matching assign flag is set. The
                    // play flags, IsPowerful and PatternTimeScale are always taken from the enemy
                    // skill.
                    if(enemySkill.isAssignAnimation)
                    {
                        customSkillInfo.AttackAnimationName = enemySkill.animationName;
                    }

                    customSkillInfo.IsPlayAttackAnimation = enemySkill.isPlayAnimation;

                    if(enemySkill.castAssignAnimation)
                    {
                        customSkillInfo.CastAnimationName = enemySkill.castAnimationName;
                    }

                    customSkillInfo.IsPlayCastAnimation = enemySkill.castPlayAnimation;
                    customSkillInfo.IsPowerful = enemySkill.isPowerful;

                    customSkillInfo.PatternTimeScale = enemySkill.patternTimeScale;
                }
            }
        }

        /// <summary>
        /// Being virtual, it can be overridden by a derived type to return its own kind of copy.
        /// </summary>
        public virtual MonsterInfo Clone()
        {
            return new MonsterInfo(this);
        }
    }
}
