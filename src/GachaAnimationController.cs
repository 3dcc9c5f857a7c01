/*
 * Plays gacha results on the top chest Animator, one item per call. StarAnimation stores the chest
 * index list and the reply item list, resets the counter and shows the first item. Each later
 * SetNextItemAnimation call picks a tier flag from the current item's star value and sets
 * HasNextItem. The chest index list is read only for its Count, which decides how many steps
 * report a next item, so StarAnimation must run before SetNextItemAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class GachaAnimationController : MonoBehaviour
    {
        [SerializeField]
        private Animator m_TopChestAnimator;

        #region Gacha Properties

        private List<uint> m_OpenChestIndexList;

        private List<BagItemSchema> m_ReplyGachaOpenSchemaList;

        /// <summary>
        /// Index of the reply item to show next; after each step it equals the number of steps
        /// taken.
        /// </summary>
        private int ItemCounter;
        #endregion

        public void StarAnimation(List<uint> chestIndexList, List<BagItemSchema> ReplyItemList)
        {
            m_OpenChestIndexList = chestIndexList;

            m_ReplyGachaOpenSchemaList = ReplyItemList;

            ItemCounter = 0;

            SetNextItemAnimation();
        }

        public void SetNextItemAnimation()
        {
            // All four flags are cleared first, so a step whose item is out of range or has no
            // content keeps no tier flag from the previous step.
            m_TopChestAnimator.SetBool("OpenHighItem", false);
            m_TopChestAnimator.SetBool("OpenMiddleItem", false);
            m_TopChestAnimator.SetBool("OpenLowItem", false);
            m_TopChestAnimator.SetBool("HasNextItem", false);

            //設定彈出道具動畫
            if(CommonUtility.CheckListItemValid<BagItemSchema>(m_ReplyGachaOpenSchemaList, ItemCounter))
            {
                ItemContent content = ContentManager.Instance.GetItemContent(m_ReplyGachaOpenSchemaList[ItemCounter].ItemID);
                if (content != null)
                {
                    //白色道具
                    if (content.star > 20)
                    {
                        m_TopChestAnimator.SetBool("OpenHighItem", true);
                        m_TopChestAnimator.SetBool("OpenMiddleItem", false);
                        m_TopChestAnimator.SetBool("OpenLowItem", false);
                    }
                    //紅色道具
                    else if (content.star > 15 && content.star <= 20)
                    {
                        m_TopChestAnimator.SetBool("OpenHighItem", false);
                        m_TopChestAnimator.SetBool("OpenMiddleItem", true);
                        m_TopChestAnimator.SetBool("OpenLowItem", false);
                    }
                    else
                    {
                        m_TopChestAnimator.SetBool("OpenHighItem", false);
                        m_TopChestAnimator.SetBool("OpenMiddleItem", false);
                        m_TopChestAnimator.SetBool("OpenLowItem", true);
                    }
                }
            }
            // The counter advances even when no item was shown. HasNextItem stays true while the
            // counter is below the chest count. With 3 chests it is true after the first and second
            // calls, and false after the third.
            ++ItemCounter;
            m_TopChestAnimator.SetBool("HasNextItem", ItemCounter >= m_OpenChestIndexList.Count ? false : true);
        }
    }
}
