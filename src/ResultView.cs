using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The result screen's content. It starts on the level's drops, the gold and the player experience
    /// won; ResultPage's continue button then switches it to the one-time rewards and to the newly
    /// unlocked difficulty.
    /// </summary>
    public class ResultView : MonoBehaviour
    {
        [SerializeField] private GameObject m_DropPanel;
        [SerializeField] private GameObject m_OneTimeRewardPanel;
        [SerializeField] private GameObject m_DiffPanel;
        [SerializeField] private Transform m_OneTimeRewardRoot;
        [SerializeField] private ResultDropItem m_DropItemTemplate;
        [SerializeField] private Transform m_DropRoot;
        [SerializeField] private Text m_GoldText;
        [SerializeField] private Text m_ExpText;

        private void Start()
        {
            m_GoldText.text = BagSystem.Instance.RewardExtraGold.ToString();
            m_ExpText.text = (PlayerSystem.Instance.PlayerInfo.EarnExp + PlayerSystem.Instance.PlayerInfo.ExtraExp).ToString();
            AddItems(m_DropRoot, BagSystem.Instance.RegularRewardList);
        }

        /// <summary>
        /// True when the level's reply unlocked a new difficulty.
        /// </summary>
        public bool CanShowKey()
        {
            return LevelSystem.Instance.NewUnlockDifficultyID > 0;
        }

        public void ChangeToOneTimeReward()
        {
            ShowPanel(m_OneTimeRewardPanel);
            AddItems(m_OneTimeRewardRoot, BagSystem.Instance.OneTimeDropRewardList);
        }

        /// <summary>
        /// One drop item under the root for each reward.
        /// </summary>
        private void AddItems(Transform root, List<RewardSchema> rewards)
        {
            if (m_DropItemTemplate == null || root == null || rewards == null)
            {
                return;
            }
            foreach (RewardSchema reward in rewards)
            {
                ResultDropItem item = Instantiate(m_DropItemTemplate);
                item.transform.SetParent(root, false);
                item.gameObject.SetActive(true);
                item.Init(reward);
            }
        }

        public void ChangeToDiff()
        {
            ShowPanel(m_DiffPanel);
        }

        private void ShowPanel(GameObject panel)
        {
            foreach (GameObject obj in new GameObject[] { m_DropPanel, m_OneTimeRewardPanel, m_DiffPanel })
            {
                if (obj != null)
                {
                    obj.SetActive(obj == panel);
                }
            }
        }
    }
}
