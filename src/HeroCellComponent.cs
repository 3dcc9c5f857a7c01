/*
 * Each hero cell looks up the team member at its MemberIndex and hands that member's data to the
 * HeroComponent found among its children. A cell with a valid member has its circle collider
 * enabled so it can be rotated. With no team, no member or no member data, the collider is turned
 * off and the cell is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class HeroCellComponent : BaseSoRObject
    {
        public int MemberIndex = -1;
        
        GameObject m_HeroInstance;
        public GameObject HeroGameObject { get{ return m_HeroInstance;} }

        HeroComponent m_HeroComponent;
        public HeroComponent HeroComponent {
            get {
                // Searches the children, including inactive ones, and keeps the first match; while
                // none is found, the search runs again on each access.
                if (m_HeroComponent == null)
                {
                    m_HeroComponent = gameObject.GetComponentInChildren<HeroComponent>(true);
                }
                return m_HeroComponent;
            }
        }

        [SerializeField] protected Text m_CDText;
        [SerializeField] protected Image m_CDMask;

        [SerializeField]
        protected float m_SlotScale = 1f;

        void Start()
        {
            // Only x and y are scaled; z stays 1.
            CachedTransform.localScale = new Vector3(m_SlotScale, m_SlotScale, 1);

            SetupHero();
        }

        public void SetupHero()
        {
            if (HeroTeamComponent.Current != null)
            {
                // With no current team or no member at this index, it falls through and hides the
                // cell.
                TeamInfo.MemberInfo info = HeroTeamComponent.Current.GetMemberInfoByMemberIndex(MemberIndex);
                if (info != null)
                {
                    SetupHeroInfo(info);
                    return;
                }
            }
            CachedGameObject.SetActive(false);
            
        }

        public void SetupHeroInfo(TeamInfo.MemberInfo memberInfo)
        {
            // lock or umlock
            if (memberInfo != null && memberInfo.Info != null)
            {
                // Init Hero Info
                if (HeroComponent != null)
                {
                    m_HeroInstance = HeroComponent.gameObject;
                    HeroComponent.SetupHero(memberInfo);      
                }
                else
                {
                    // A member with data but no HeroComponent to show it is treated as an error
                    // rather than skipped.
                    throw new MissingComponentException();
                }

                // Enable hero cell rotation
                CircleCollider2D colider2d = gameObject.GetComponent<CircleCollider2D>();
                if (null != colider2d)
                {
                    colider2d.enabled = true;
                }
            }
            else
            {
                // Init Hero Info
                if (HeroComponent != null)
                {
                    // The hero is reset with null, but m_HeroInstance keeps whatever it held
                    // before.
                    HeroComponent.SetupHero(null);
                }

                // Disable hero cell rotation
                CircleCollider2D colider2d = gameObject.GetComponent<CircleCollider2D>();
                if (null != colider2d)
                {
                    colider2d.enabled = false;
                }
                CachedGameObject.SetActive(false);
            }
        }
    }
}
