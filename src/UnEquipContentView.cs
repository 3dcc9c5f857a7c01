/*
 * For each team slot, shows whether an equipment item is in use there and loads the icon of the
 * team member who carries it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class UnEquipContentView : MonoBehaviour
    {
        #region 成员变量
        /// <summary>
        /// Hero objects, icons, use flags and TeamSystem.Instance.TeamList are all indexed by the
        /// same team slot.
        /// </summary>
        [SerializeField]
        private List<GameObject> m_HeroObjectList = new List<GameObject>();

        //英雄头像信息
        [SerializeField]
        private List<Image> m_HeroIconList = new List<Image>();

        //装备是否装备在哪些英雄身初始化
        private List<bool> m_IsUseList = new List<bool>();
        #endregion

        #region 停用装备界面内容初始化
        /// <summary>
        /// 停用装备界面内容初始化
        /// </summary>
        /// <param name="info"></param>
        public void InitContentView(EquipmentInfo info)
        {
            // The list is cleared and then refilled with three flags on every call, so indices 0 to 2
            // always hold this item's flags.
            m_IsUseList.Clear();
            m_IsUseList.Add(info.IsUse1);
            m_IsUseList.Add(info.IsUse2);
            m_IsUseList.Add(info.IsUse3);
            // The loop runs over the icon list's count, and index i also reads the object list,
            // the three use flags and TeamList[i].
            for (int i = 0; i < m_HeroIconList.Count; i++)
            {
                m_HeroObjectList[i].SetActive(m_IsUseList[i]);
                if (m_IsUseList[i])
                {
                    // Type 1 items are matched against equipment slot 0 and type 2 items against
                    // slot 1. The first member whose slot compares equal to info with == gets its
                    // class icon loaded. Other item types load nothing and leave the image as it
                    // was.
                    foreach (var t in TeamSystem.Instance.TeamList[i].MemberList)
                    {
                        if (info.ItemType == (int)EquipType.EquipType1)
                        {
                            if (t.GetEquipment(0) == info)
                            {
                                ContentResLoadManager.Instance.LoadImage(t.CurrentClassInfo.IconImageName, m_HeroIconList[i]);
                                break;
                            }
                        }
                        else if (info.ItemType == (int)EquipType.EquipType2)
                        {
                            if (t.GetEquipment(1) == info)
                            {
                                ContentResLoadManager.Instance.LoadImage(t.CurrentClassInfo.IconImageName, m_HeroIconList[i]);
                                break;
                            }
                        }
                    }
                }
            }
        } 
        #endregion
    }
}
