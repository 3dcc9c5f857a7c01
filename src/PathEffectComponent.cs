/*
 * Forwards a path-advance request to the scene's UnlockChapterEffectComponent, found once in
 * Awake; it does nothing when none was found.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class PathEffectComponent : MonoBehaviour
    {
        private UnlockChapterEffectComponent m_UnlockManager;

        private void Awake() {
            m_UnlockManager = FindObjectOfType<UnlockChapterEffectComponent>();
        }

        public void ShowNextPath()
        {
            if (m_UnlockManager != null) {
                m_UnlockManager.PlayNextPath();
            }
        }
    }
}
