/*
 * Fills an event panel with one event's name, description, background image and list of bonus
 * entries, then refreshes a remaining-time label every frame. InitEventBonus stores the event info
 * that Update reads, so the timer label stays unchanged until a non-null info has been passed in.
 * Bonus entries reuse BonusItem children already under the target transform. The template is
 * instantiated only when the list has more entries than there are children, and children beyond
 * the list are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EventBonusView : MonoBehaviour
    {
        [SerializeField]
        private Text m_EventTitleText = null;
        [SerializeField]
        private Text m_EventDescriptionText = null;
        [SerializeField]
        private Text m_EventTimeText = null;
        [SerializeField]
        private Image m_EventBackGroundImage = null;
        [SerializeField]
        private BonusItem m_BonusItemTemplete = null;
        [SerializeField]
        private Transform m_BonusItemTempleteTarget = null;
        [SerializeField]
        private RewardItemDetail m_RewardItemDetail = null;

        private BonusSystem.EventBonusInfo m_EventBonusInfo = null;

        /// <summary>
        /// Init EventBonus View
        /// </summary>
        public void InitEventBonus(BonusSystem.EventBonusInfo eventBonusInfo)
        {
            if (eventBonusInfo == null) return;
            m_EventBonusInfo = eventBonusInfo;

            if (m_EventTitleText != null) m_EventTitleText.text = eventBonusInfo.Name;
            if (m_EventDescriptionText != null) m_EventDescriptionText.text = eventBonusInfo.Description;
            if (m_EventBackGroundImage != null) ContentResLoadManager.Instance.LoadImage(eventBonusInfo.ImageName, m_EventBackGroundImage, null);

            // The true argument includes inactive children, so entries hidden by an earlier call
            // are found and reused.
            BonusItem[] bonusItemArr = m_BonusItemTempleteTarget.GetComponentsInChildren<BonusItem>(true);

            for (int i = 0; i < eventBonusInfo.BonusInfoList.Count; i++)
            {
                // An index that fails the check is skipped, and any existing child at that index
                // is left as it was.
                if (CommonUtility.CheckListItemValid(eventBonusInfo.BonusInfoList, i))
                {
                    if (i < bonusItemArr.Length)
                    {
                        bonusItemArr[i].InitItem(eventBonusInfo.BonusInfoList[i]);
                        if (m_RewardItemDetail != null) bonusItemArr[i].ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                        bonusItemArr[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        // Parenting with worldPositionStays false makes the copy take the target's
                        // local layout. The copy is not activated here, so it keeps the active
                        // state of the template.
                        BonusItem bonusItem = Instantiate(m_BonusItemTemplete);
                        bonusItem.transform.SetParent(m_BonusItemTempleteTarget, false);
                        bonusItem.InitItem(eventBonusInfo.BonusInfoList[i]);
                        if (m_RewardItemDetail != null) bonusItem.ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                    }
                }
            }

            // With 3 bonus entries and 5 existing children, children 3 and 4 are hidden. With 5
            // entries and 3 children, this loop runs zero times.
            for (int i = eventBonusInfo.BonusInfoList.Count; i < bonusItemArr.Length; i++)
            {
                bonusItemArr[i].gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            // Runs every frame. The localized pattern is filled with the schedule's remaining-time
            // string.
            if (m_EventTimeText != null && (m_EventBonusInfo != null))
                m_EventTimeText.text = string.Format(SSLocalization.Instance.GetString("id_bonus_event_time"), m_EventBonusInfo.Schedule.GetRemainTimeString());
        }
    }
}
