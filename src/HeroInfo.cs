/*
 * Holds one hero's progression state on top of UnitInfo. Experience, level and rank are loaded
 * from a BagItemSchema, the level is capped by the rank's maximum from the config table, and the
 * hero's normal skill is rebuilt on each load. Class data comes from the HeroContent found by
 * content ID. RefreshAvailableClassList must run after initialisation to fill the cached class
 * list that the lookup methods and AvailableClassList read. EarnedExp tracks the experience gained
 * since the previous load, and SetExtraExp moves part of it into ExtraExp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 英雄数据
    /// </summary>
    public class HeroInfo : UnitInfo
    {
        #region 构造函数
        /// <summary>
        /// 英雄数据构造
        /// </summary>
        public HeroInfo()
        {
            EarnedExp = 0;
            ExtraExp = 0;
            Experience = 0;
            // A new hero starts at level 1 and rank 1 until InitData loads real values.
            Level = 1;//默认
            Rank = 1;//默认
        }
        #endregion

        #region 英雄数据防止
        /// <summary>
        /// 获得的经验
        /// </summary>
        public uint EarnedExp { get; set; }

        /// <summary>
        /// 英雄经验值
        /// </summary>
        public uint Experience { get; private set; }

        /// <summary>
        /// 英雄额外带上前场的经验
        /// </summary>
        public uint ExtraExp { get; set; }

        /// <summary>
        /// 普件技能数据
        /// </summary>
        public CustomSkillInfo NormalSkillInfo
        {
            get
            {
                return this.m_NormalSkillInfo;
            }
        }

        /// <summary>
        /// 英雄星级
        /// </summary>
        public int Rank { get; private set; }

        /// <summary>
        /// 英雄等级
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// 最大等级限制
        /// </summary>
        public int MaxLevel
        {
            get
            {
                // Rank is 1-based while rankList is 0-based, and ranks of 0 or below clamp to
                // index 0. Example: Rank 3 reads rankList[2].maxLv, and if the config is missing
                // or has only two entries the limit falls back to 50.
                int rank = Mathf.Max(this.Rank - 1, 0);
                if (ContentManager.Instance.ConfigContent != null && ContentManager.Instance.ConfigContent.rankList != null && ContentManager.Instance.ConfigContent.rankList.Count > rank)
                {
                    return ContentManager.Instance.ConfigContent.rankList[rank].maxLv;
                }

                return 50;
            }
        }

        /// <summary>
        /// 进阶线路ID
        /// </summary>
        public List<int> ClassList
        {
            get
            {
                if (m_Content != null)
                {
                    return m_Content.classList;
                }

                return null;
            }
        }

        /// <summary>
        /// 当前可用的进阶线路ID
        /// </summary>
        public List<int> AvailableClassList
        {
            get
            {
                // Returns one shared list that is cleared and refilled from m_AvailableClasses on
                // every read, so a reference kept by a caller changes on the next read.
                if (m_AvailableClassList == null && m_AvailableClasses != null)
                {
                    m_AvailableClassList = new List<int>(m_AvailableClasses.Count);
                }
                if (m_AvailableClassList != null)
                {
                    m_AvailableClassList.Clear();
                    for (int i = 0; i < m_AvailableClasses.Count; ++i)
                    {
                        m_AvailableClassList.Add(m_AvailableClasses[i].ItemID);
                    }
                }

                return m_AvailableClassList;
            }
        }
        #endregion

        #region UnitInfo(单位数据基类)
        /// <summary>
        /// Null until OnInitItemData has found the hero content.
        /// </summary>
        protected override BaseContent GetBaseContent()
        {
            if (m_Content != null)
            {
                return m_Content.baseContent;
            }

            return null;
        }

        protected override string GetImage()
        {
            return string.Empty;
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// 普件技能ID
        /// </summary>
        private static readonly int m_HeroNormalSkillID = 2;

        /// <summary>
        /// 英雄配置数据
        /// </summary>
        private HeroContent m_Content;

        /// <summary>
        /// 可用的进阶线路数据
        /// </summary>
        private List<HeroClassInfo> m_AvailableClasses = new List<HeroClassInfo>(3);

        /// <summary>
        /// 是否计算增加经验
        /// </summary>
        private bool m_ComputeEarnedExp;

        /// <summary>
        /// 普通技能信息
        /// </summary>
        private CustomSkillInfo m_NormalSkillInfo;

        /// <summary>
        /// 可用的进阶线路ID
        /// </summary>
        private List<int> m_AvailableClassList;
        #endregion

        #region 外部调用接口
        /// <summary>
        /// OnInitData reads m_ComputeEarnedExp, so the flag is stored before delegating to
        /// UnitInfo.InitData.
        /// </summary>
        public void InitData(BagItemSchema data, bool computeEarnedExp)
        {
            this.m_ComputeEarnedExp = computeEarnedExp;
            base.InitData(data);
        }
        #endregion

        #region 方法重写
        protected override void OnInitData(BagItemSchema data)
        {
            if (this.m_ComputeEarnedExp)
            {
                // Computed before Experience is overwritten, so it is the gain between the
                // previous and the new load.
                this.EarnedExp = data.Experience - this.Experience;
            }
            this.ExtraExp = 0;
            this.Experience = data.Experience;
            this.Level = data.Level;
            // Rank is set before the level check because MaxLevel reads it; a stored rank of 0
            // becomes 1.
            this.Rank = Mathf.Max((int)data.Rank, 1);

            // When the stored level exceeds the rank's cap, level and experience are pulled down
            // to the cap and the gain is discarded. Example: Level 60 with a cap of 50 becomes
            // Level 50 with the experience TeamSystem gives for level 50 at this rank.
            if (this.Level > this.MaxLevel)
            {
                Experience = (uint)TeamSystem.Instance.GetHeroLvExp(this.MaxLevel, Rank);
                Level = this.MaxLevel;
                EarnedExp = 0;
            }

            // A new CustomSkillInfo is built on every load from the fixed m_HeroNormalSkillID
            // content.
            this.m_NormalSkillInfo = new CustomSkillInfo(ContentManager.Instance.GetCustomSkillContent(m_HeroNormalSkillID));
        }

        protected override void OnInitItemData(int contentID)
        {
            this.m_Content = ContentManager.Instance.GetContent<HeroContent>(contentID, ContentType.Hero);
        }

        protected override string OnGetName()
        {
            BaseContent baseContent = this.GetBaseContent();
            return baseContent == null ? string.Empty : ContentLocaleTable.GetHeroName(baseContent.id);
        }
        #endregion

        #region 职业阶层相关方法函数
        /// <summary>
        /// 刷新可用的进阶线路数据, 必须在初始化之后调用
        /// </summary>
        public void RefreshAvailableClassList()
        {
            this.m_AvailableClasses.Clear();
            if (this.m_Content != null)
            {
                // Only the class for the current rank is taken: Rank 2 uses classList[1], and a
                // rank past the list leaves the available list empty.
                int currentIndex = Rank - 1;
                if (currentIndex >= 0 && this.m_Content.classList != null && currentIndex < this.m_Content.classList.Count)
                {
                    int[] availableClassIDList = new int[] { this.m_Content.classList[currentIndex] };
                    for (int i = 0; availableClassIDList != null && i < availableClassIDList.Length; ++i)
                    {
                        HeroClassInfo classInfo = null;
                        if (BagSystem.Instance.TryGetHeroClassInfo(availableClassIDList[i], out classInfo))
                        {
                            // Contains keeps a class from being added twice.
                            if (!this.m_AvailableClasses.Contains(classInfo))
                            {
                                this.m_AvailableClasses.Add(classInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches only the classes collected by RefreshAvailableClassList, matching on ItemID,
        /// and returns true on the first match.
        /// </summary>
        public bool TryGetAvailableHeroClassInfo(int contentID, out HeroClassInfo classInfo)
        {
            classInfo = null;
            for (int i = 0; i < m_AvailableClasses.Count; i++)
            {
                classInfo = m_AvailableClasses[i];
                if (classInfo != null && classInfo.ItemID == contentID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same search, but by GUID instead of content ID.
        /// </summary>
        public bool TryGetClassInfoByGUID(ulong GUID, out HeroClassInfo classInfo)
        {
            classInfo = null;
            for (int i = 0; i < m_AvailableClasses.Count; i++)
            {
                classInfo = m_AvailableClasses[i];
                if (classInfo != null && classInfo.GUID == GUID)
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetClassContentByRank(int rank, out HeroClassContent classContent)
        {
            classContent = null;

            // Rank is 1-based here too: rank 1 reads ClassList[0], and rank 0 or a rank beyond the
            // list returns false with classContent null.
            if (rank > 0 && rank <= ClassList.Count)
            {
                classContent = ContentManager.Instance.GetHeroClassContent(ClassList[rank - 1]);
                if (classContent != null)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Moves exp from the earned amount into ExtraExp; the previous ExtraExp is replaced, not
        /// added to.
        /// </summary>
        public void SetExtraExp(uint exp)
        {
            ExtraExp = exp;
            EarnedExp -= exp;
        }
    } 
}
