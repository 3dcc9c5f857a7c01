/*
 * Shows one chapter entry on the map page. initChapterIconItem fills it from LevelSystem data:
 * name, highest unlocked difficulty, current-chapter marker and new-difficulty badge, and it
 * spawns path markers at the chapter's path coordinates. SetChapterProgressStatus then tints the
 * icon for locked or unlocked state and, when unlocked, wires the button to MapPage. Awake finds
 * the MapPage before either runs. OnEnable re-checks the badge only once a chapter ID has been
 * stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static GalriVo.Inverse.WorldContent.World.Map;

namespace GalriVo.Inverse
{
    public class ChapterItem : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Inspector. Every use of these references is null-checked, so any of them
        /// can be left empty.
        /// </summary>
        [SerializeField]
        private Text ChapterName;

        [SerializeField]
        private Text MaxDifficulty;

        [SerializeField]
        private Button ChapterButton;

        /// <summary>
        /// Set only by SetChapterProgressStatus, and read by SetChapterClick to decide whether a
        /// click listener is added.
        /// </summary>
        [SerializeField]
        private bool ChapterUnlockStatus;

        [SerializeField]
        private GameObject PathItemTemplate;

        [SerializeField]
        private GameObject CurrentChapter;

        [SerializeField]
        private GameObject HasNewDiff;

        [SerializeField]
        private Animator NewChapterAnimator;

        public Image ChapterIconImage;

        public GameObject PathTemplateTarget;

        public GameObject ChapterFrame;

        private Chapter ChapterContent;

        private string m_ChapterID;
        public string ChapterID
        {
            get
            {
                return m_ChapterID;
            }
            set
            {
                m_ChapterID = value;
            }
        }
        private MapPage m_MapPage;

        private void Awake()
        {
            m_MapPage = FindObjectOfType<MapPage>();
        }

        private void OnEnable()
        {
            UpdateChapterNasNew();
        }

        /// <summary>
        /// Only ever switches the badge on. It is switched off only by the click handler in
        /// SetChapterClick.
        /// </summary>
        private void UpdateChapterNasNew()
        {
            if (HasNewDiff != null && !string.IsNullOrEmpty(m_ChapterID) && LevelSystem.Instance.GetHasNewDifficultyByChaptersID(m_ChapterID))
            {
                HasNewDiff.SetActive(true);
            }
        }

        public void initChapterIconItem(string chapterID, Chapter chapterContent)
        {
            // An empty ID or null content leaves the item untouched, including ChapterID.
            if (string.IsNullOrEmpty(chapterID) || chapterContent == null)
                return;

            // The progress ID's first three dash-separated parts name a chapter. For example,
            // progress "1-2-3-5" gives "1-2-3", which marks chapter "1-2-3" as current.
            string[] processInfo = LevelSystem.Instance.m_CurrentProgressID.Split('-');
            if (CurrentChapter != null && processInfo.Length >= 3)
            {
                string curChapter = string.Format("{0}-{1}-{2}",processInfo[0], processInfo[1], processInfo[2]);
                if (curChapter == chapterID)
                    CurrentChapter.SetActive(true);
            }

            ChapterID = chapterID;
            string[] id = chapterID.Split('-');
            if (ChapterName != null && id.Length >= 3)
            {
                // int.Parse throws if any of the first three ID parts is not an integer.
                ChapterName.text = ContentLocaleTable.GetChapterName(int.Parse(id[0]), int.Parse(id[1]), int.Parse(id[2]));
            }

            ChapterContent = chapterContent;
            LevelSystem.LevelStatus levelStatus;
            // The status of the chapter's first level is used. For chapter "1-2-3", the key is
            // "1-2-3-1".
            if (MaxDifficulty != null && LevelSystem.Instance.TryGetLevelStatus(string.Format("{0}-1",chapterID), out levelStatus))
            {
                MaxDifficulty.text = levelStatus.UnlockedDifficulty.ToString();
            }
            // Runs here because OnEnable may have fired before ChapterID was set.
            UpdateChapterNasNew();

            if (chapterContent.path != null)
            {
                // Spawns one marker per path point, parented under PathTemplateTarget. Each marker
                // gets unit scale and is placed at that point's x and y.
                for (int i = 0; i < chapterContent.path.Count; i++)
                {
                    if (PathItemTemplate != null && PathTemplateTarget != null)
                    {
                        GameObject pathItemObj = Instantiate(PathItemTemplate);
                        pathItemObj.transform.SetParent(PathTemplateTarget.transform);
                        pathItemObj.transform.localScale = Vector3.one;
                        pathItemObj.transform.localPosition = new Vector3(ChapterContent.path[i].x, ChapterContent.path[i].y, 0);

                        // For a new chapter, the unlock effect receives the whole marker
                        // container, not a single marker.
                        if (LevelSystem.Instance.IsNewChapter(chapterID))
                        {
                            UnlockChapterEffectComponent effect = FindObjectOfType<UnlockChapterEffectComponent>();
                            if (effect != null)
                            {
                                effect.m_NewPath = PathTemplateTarget;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlocked chapters get a full-white icon and a visible frame. Locked ones are dimmed to
        /// 30% grey with the frame hidden.
        /// </summary>
        public void SetChapterProgressStatus(bool active)
        {
            ChapterUnlockStatus = active;
            if (ChapterIconImage != null)
            {
                if (active)
                {
                    ChapterIconImage.color = new Color(1, 1, 1);
                }
                else
                {
                    ChapterIconImage.color = new Color(0.3f, 0.3f, 0.3f);
                }
            }

            if (ChapterFrame != null)
            {
                ChapterFrame.gameObject.SetActive(active);
            }

            SetChapterClick();
        }

        public void SetChapterClick()
        {
            if (ChapterUnlockStatus == true && ChapterButton != null && m_MapPage != null)
            {
                // The lambda reads ChapterID and ChapterContent when the click happens, so the
                // values set by initChapterIconItem are the ones used. Clicking also clears the
                // chapter's new-difficulty flag and hides the badge.
                ChapterButton.onClick.AddListener(() =>
                {
                    m_MapPage.OnClickChapter(ChapterID, ChapterContent);
                    LevelSystem.Instance.SetChaptersWithoutNewDifficulty(ChapterID);
                    if (HasNewDiff != null)
                        HasNewDiff.SetActive(false);
                });
            }
        }

        public Animator GetNewChapterAnimator()
        {
            return NewChapterAnimator;
        }
    }
}
