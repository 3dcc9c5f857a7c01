/*
 * Sets up a rank-up animation: loads the old and new class portraits, sets the hero name, greys
 * the star slots for ranks already held and moves the new star into the slot for the new rank.
 * HeroUpgradeStarEffectComponent sits on children of the star container and toggles their grey
 * star.
 */
#pragma warning disable
namespace GalriVo.Inverse
{
    using UnityEngine;
    using UnityEngine.UI;

    public class HeroUpgradeEffectComponent : MonoBehaviour
    {
        [SerializeField]
        private Transform m_StarTarget;
        [SerializeField]
        private GameObject m_NewStar;
        [SerializeField]
        private Image m_OldHeroImage;
        [SerializeField]
        private Image m_NewHeroImage;
        [SerializeField]
        private Text HeroName;

        public HeroUpgradeEffectComponent()
        {
        }

        /// <summary>
        /// Portraits load only when both class contents are given. If either is null, both images
        /// are left unchanged.
        /// </summary>
        public void Init(string heroName, int nowRnak, HeroClassContent oldClass, HeroClassContent newClass)
        {
            if (oldClass != null && newClass != null)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassFullImageName(oldClass.baseContent.id), m_OldHeroImage, null);
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassFullImageName(newClass.baseContent.id), m_NewHeroImage, null);
            }

            if (HeroName != null)
            {
                HeroName.text = heroName;
            }

            // Walks the star slots up to the lower of MaxRank and the child count. For nowRnak 2,
            // slots 0 and 1 get their grey star, and m_NewStar becomes the child at index 2, which
            // ends the loop. If m_NewStar is null, later slots are left as they are.
            for (int i = 0; i < UnitInfo.MaxRank && i < m_StarTarget.childCount; i++)
            {
                if (i < nowRnak)
                {
                    // Slots without the component are skipped.
                    HeroUpgradeStarEffectComponent star = m_StarTarget.GetChild(i).GetComponent<HeroUpgradeStarEffectComponent>();
                    if (star != null)
                    {
                        star.EnableGrayStar(true);
                    }
                }
                else if (i == nowRnak && m_NewStar != null)
                {
                    m_NewStar.transform.SetSiblingIndex(i);
                    break;
                }
            }
        }
    }

    public class HeroUpgradeStarEffectComponent : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_GrayStar;

        public HeroUpgradeStarEffectComponent()
        {
        }

        public void EnableGrayStar(bool enable)
        {
            // Does nothing when no grey star object is assigned.
            if (m_GrayStar != null)
            {
                m_GrayStar.SetActive(enable);
            }
        }
    }
}
