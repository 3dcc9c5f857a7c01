using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The result screen's content. It starts on the level's drops; ResultPage's continue button then
    /// switches it to the one-time rewards and to the newly unlocked difficulty.
    /// </summary>
    public class ResultView : MonoBehaviour
    {
        [SerializeField] private GameObject m_DropPanel;
        [SerializeField] private GameObject m_OneTimeRewardPanel;
        [SerializeField] private GameObject m_DiffPanel;
        [SerializeField] private Transform m_OneTimeRewardRoot;
        [SerializeField] private ResultDropItem m_DropItemTemplate;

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
            if (m_DropItemTemplate == null || m_OneTimeRewardRoot == null || BagSystem.Instance.OneTimeDropRewardList == null)
            {
                return;
            }
            foreach (RewardSchema reward in BagSystem.Instance.OneTimeDropRewardList)
            {
                ResultDropItem item = Instantiate(m_DropItemTemplate);
                item.transform.SetParent(m_OneTimeRewardRoot, false);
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
