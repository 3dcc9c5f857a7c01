using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Plays the unlock of a new chapter on the map: the path dots to it appear one by one (each
    /// dot's animation calls PlayNextPath through PathEffectComponent), then the lock marker
    /// plays, the new chapter animates and its icon and frame are shown again.
    /// </summary>
    public class UnlockChapterEffectComponent : MonoBehaviour
    {
        public Animator CloseChapter;
        public Animator NewChapter;
        public ChapterItem NewChapterItem;
        public GameObject m_NewPath;

        private int m_PathIndex;

        public void ShowUnlockAnimation()
        {
            m_PathIndex = 0;
            if (m_NewPath != null)
            {
                foreach (Transform dot in m_NewPath.transform)
                {
                    dot.gameObject.SetActive(false);
                }
            }
            PlayNextPath();
        }

        public void PlayNextPath()
        {
            if (m_NewPath != null && m_PathIndex < m_NewPath.transform.childCount)
            {
                m_NewPath.transform.GetChild(m_PathIndex++).gameObject.SetActive(true);
                return;
            }

            if (CloseChapter != null)
            {
                CloseChapter.enabled = true;
            }
            if (NewChapter != null)
            {
                NewChapter.enabled = true;
            }
            if (NewChapterItem != null && NewChapterItem.ChapterIconImage != null && NewChapterItem.ChapterFrame != null)
            {
                NewChapterItem.ChapterIconImage.gameObject.SetActive(true);
                NewChapterItem.ChapterFrame.SetActive(true);
            }
        }
    }
}
