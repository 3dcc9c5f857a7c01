/*
 * Mirrors one HeroItem in a selection popup and reports which of the popup's two buttons was
 * pressed. SetSlotItem copies the item's ring, text, portrait, rank, ID and rank-up badge into the
 * popup. Callers subscribe to UseHeroEventHandler or ShowHeroInfoEventHandler before showing it.
 * Either button runs its handler, clears both events and hides the popup, so handlers must be
 * subscribed again before the next use. Child UIButtonID components are registered with
 * UIPageManager in Start and unregistered in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Handles Logic of HeroItemController
    /// </summary>
    public class HeroItemController : MonoBehaviour
    {
        #region Attributes
        [SerializeField] private GameObject m_UseHeroButton;
        [SerializeField] private GameObject m_HeroInfoButton;
        [SerializeField] private Text m_IDText;
        [SerializeField] private Text m_RankText;
        [SerializeField] private GameObject m_RankTextObj;
        [SerializeField] private Image m_ItemPotrait;                // Potrait in SelectWindow
        [SerializeField] private Text  m_ItemText;               // Text in SelectWindow
        [SerializeField] private Image m_ItemSelectRing;         // Selected Image around Potrait
        [SerializeField] private GameObject m_RankUpNotification;
        
        private EventSystem currentEventSystem;
        public event System.Action UseHeroEventHandler;
        public event System.Action ShowHeroInfoEventHandler;
        public event System.Action OnExitHandler;
        private UIButtonID[] m_UIButtonIDList;
        #endregion

        // Use this for initialization
        void Awake()
        {
            // Cached in Awake, so UIPageManager.Instance must already exist when this object
            // awakes; Update reads this on every left mouse press.
            currentEventSystem = UIPageManager.Instance.UIEventSystem;
        }

        // Use this for initialization
        void Start()
        {
            // Passing true includes inactive children, so buttons hidden at Start are registered
            // too.
            m_UIButtonIDList = GetComponentsInChildren<UIButtonID>(true);
            if (m_UIButtonIDList != null)
            {
                for (int i = 0; i < m_UIButtonIDList.Length; i ++)
                {
                    UIPageManager.Instance.RegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }
		
	    // Update is called once per frame
	    void Update ()
	    {
	        if (Input.GetMouseButtonDown(0))
	        {
	            // A press closes the popup only when neither popup button is the selected object
	            // and no tutorial is running. OnExitHandler is never cleared in this class, so it
	            // stays subscribed across uses.
	            if (currentEventSystem.currentSelectedGameObject != m_HeroInfoButton &&
                    currentEventSystem.currentSelectedGameObject != m_UseHeroButton &&
                    !UIPageManager.Instance.IsRunningTutorial && OnExitHandler != null)
	            {
	                OnExitHandler();
	            }
	        }
	    }

        /// <summary>
        /// Change info in SelectWindow
        /// </summary>
        /// <param name="item"></param>
        public void SetSlotItem(HeroItem item)
        {
            // Colour and visibility are copied as they are at this moment, so a ring still fading
            // from ChangeRingColorByTeamIndex gives its in-between colour.
            m_ItemSelectRing.gameObject.SetActive(item.GetSelectIsActive());
            m_ItemSelectRing.color = item.GetSelectRingColor();

            m_ItemText.text = item.GetItemText();                               // text in SelectWindow

            m_ItemPotrait.sprite = item.GetPotraitSprite();                      // Potrait in SelectWindow

            // Reads MemberInfo directly, so initSlotItem must have run on the item first;
            // otherwise MemberInfo is null here.
            m_RankText.text = item.MemberInfo.Info.Rank.ToString();
            m_IDText.text = string.Format("No. {0}",item.MemberInfo.Info.ItemID);
            
            m_RankTextObj.SetActive(item.GetRankTextActive());
            m_IDText.gameObject.SetActive(item.GetIDTextActive());
            m_RankUpNotification.SetActive(item.GetUpNotificationActive());
        }

        //button: use hero in team
        public void OnUseHero()
        {
            if (UseHeroEventHandler != null)
            {
                UseHeroEventHandler();
            }
            // Clearing both events means each subscription fires at most once, and the other
            // button's handler is dropped as well.
            UseHeroEventHandler = null;
            ShowHeroInfoEventHandler = null;
            gameObject.SetActive(false);
        }

        public void OnShowHeroClicked () 
        {
            if (ShowHeroInfoEventHandler!=null)
            {
                ShowHeroInfoEventHandler();
            }
            UseHeroEventHandler = null;
            ShowHeroInfoEventHandler = null;
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // unregister UIButtonID
            if(m_UIButtonIDList != null)
            {
                // Walks the same array filled in Start, so only buttons registered there are
                // unregistered.
                for(int i = 0; i < m_UIButtonIDList.Length; i++)
                {
                    UIPageManager.UnRegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }
    }
}
