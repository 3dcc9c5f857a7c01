/*
 * Wraps one BasicSkillData entry from the data tables and exposes its command, buff effect name,
 * parameter list and critical-damage flag. When no data was supplied, these fall back to an empty
 * string, null or false. CustomSkillInfo builds one of these per basic skill and reads Command,
 * ParameterList, LocalizationID and IsPercentage to create property objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    [Serializable]
    /// <summary>
    /// 技能内容基础数据，由数据表配置
    /// </summary>
    public class BasicSkillInfo
    {
        #region 构造函数
        /// <summary>
        /// 基础技能基础数据初始化
        /// </summary>
        /// <param name="skillData">技能数据</param>
        public BasicSkillInfo(BasicSkillData skillData)
        {
            // A null skillData is accepted; every getter below checks for it instead of throwing.
            m_BasicSkillData = skillData;
        }
        #endregion

        #region 基础技能属性
        /// <summary>
        /// 基础技能命令
        /// </summary>
        public string Command
        {
            get
            {
                return m_BasicSkillData != null ? m_BasicSkillData.command : string.Empty;
            }
        }

        /// <summary>
        /// 基础技能使用的Buff特性名
        /// </summary>
        public string EffectName
        {
            get
            {
                return m_BasicSkillData != null && m_BasicSkillData.buffEffect != null ? m_BasicSkillData.buffEffect.name : string.Empty;
            }
        }
        
        /// <summary>
        /// 基础技能具体参数
        /// </summary>
        public List<string> ParameterList
        {
            get
            {
                // Hands out the data's own list field rather than building a new one, and gives
                // null when there is no data, so callers must check before reading Count.
                return m_BasicSkillData != null ? m_BasicSkillData.parameters : null;
            }
        }

        /// <summary>
        /// 本技能是否会倍加暴击
        /// </summary>
        public bool IsUsingCriticalDamage()
        {
            return m_BasicSkillData != null && m_BasicSkillData.HasCasterCurrentCriticalDamageTimes();
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// 基础技能参数来源
        /// </summary>
        private BasicSkillData m_BasicSkillData; 

        /// <summary>
        /// 本地化ID
        /// </summary>
        public int LocalizationID;

        /// <summary>
        /// 数值除以10000显示，即万分比
        /// </summary>
        public bool IsPercentage;
        #endregion
    }
}
