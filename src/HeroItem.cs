using UnityEngine;
using UnityEngine.UI;
using GalriVo.Inverse.GameContent;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Handles logic of HeroItem and HeroItem's button
    /// </summary>
    public class HeroItem : MonoBehaviour
    {
        [SerializeField] private Image Potrait;
        [SerializeField] private Image SelectRing;
        [SerializeField] private Text  ItemText;
        [SerializeField] private Text  IDText;
        [SerializeField] private Text  RankText;
        [SerializeField] private GameObject RankTextObj;
        [SerializeField] private GameObject RankUpNotification;

        /// <summary>
        /// -1 means the slot has not been placed in the team page yet.
        /// </summary>
        private int m_SlotID = -1;                              // index of this slot in TeamPage
        private Color lastColor = Color.white;                  // last color of ring image before changing


        #region Properties
        public TeamPage TeamView { get; set;}

        public int SlotID
        {
            get
            {
                return m_SlotID;
            }
            set
            {
                m_SlotID = value;
            }
        }

        public TeamInfo.MemberInfo MemberInfo { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Load information of hero item
        /// </summary>
        /// <param name="memberInfo">info of hero</param>
        public void initSlotItem (TeamInfo.MemberInfo memberInfo)
        {
            MemberInfo = memberInfo;
            
            // Rank and number are read from memberInfo.Info without a null check, so Info must be
            // set before this call.
            IDText.text     = string.Format("No. {0}", memberInfo.Info.ItemID);
            RankText.text   = memberInfo.Info.Rank.ToString();

            // With no class info the portrait keeps its previous sprite, so a reused slot can show
            // the last hero's image.
            if(MemberInfo.CurrentClassInfo != null)
            {
                // load image from content AssetBundle
                ContentResLoadManager.Instance.LoadImage(MemberInfo.CurrentClassInfo.IconImageName, Potrait);
            }
            UpdateRankUpNotification();
        }


        /// <summary>
        /// Change color of ring corresponding to the team index
        /// </summary>
        /// <param name="teamIndex"></param>
        public void ChangeRingColorByTeamIndex(int teamIndex)
        {
            // Any team index other than 0, 1 or 2, including -1 for no team, leaves the ring
            // white.
            Color targetColor = Color.white;
            if (teamIndex == 0)
            {
                targetColor = new Color(0.94f, 0.19f, 0.27f, 1f);
            }
            else if (teamIndex == 1)
            {
                targetColor = new Color(0.22f, 0.69f, 0.96f, 1f);
            }
            else if (teamIndex == 2)
            {
                targetColor = new Color(0.44f, 0.79f, 0.21f, 1f);
            }

            // color of ring changed by iTween effects
            iTween.Stop(SelectRing.gameObject);
            // Put the ring back on the colour of the last finished change before tweening. Without
            // this, a tween cut short by iTween.Stop leaves the ring partway and the next fade
            // starts from a mixed colour.
            SelectRing.color = lastColor;

            // iTween only animates active objects, so a hidden ring gets the target colour right
            // away and shows correctly once it is turned on.
            if (SelectRing.gameObject.activeSelf)
            {
                iTween.ColorTo(SelectRing.gameObject, iTween.Hash("color", targetColor,"time", 0.8f, "includechildren", false));
            }
            else
            {
                SelectRing.color = targetColor;
            }

            // Record the target, not the shown colour, because the tween may still be running when
            // the next call comes.
            lastColor = targetColor;
        }

        /// <summary>
        /// Get id of hero in HeroItem(use for serialization)
        /// </summary>
        /// <returns>id of hero in HeroItem</returns>
        public ulong GetHeroItemID()
        {
           // Throws if called before initSlotItem, since MemberInfo is null until then.
           return MemberInfo.Info.GUID;
        }

        /// <summary>
        /// Set item as a active item in Team(normal color)
        /// </summary>
        public void SetSlotItemActive()
        {
            Potrait.color = new Color(1, 1, 1);
        }

        public void SetSelectRingActive(bool active)
        {
            SelectRing.gameObject.SetActive(active);
        }

        public void SetIDTextActive(bool active)
        {
            IDText.gameObject.SetActive(active);
        }

        public bool GetIDTextActive()
        {
            return IDText.gameObject.activeSelf;
        }

        public void SetRankTextActive(bool active)
        {
            RankTextObj.SetActive(active);
        }

        public bool GetRankTextActive()
        {
            return RankTextObj.activeSelf;
        }

        public Sprite GetPotraitSprite()
        {
            return Potrait.sprite;
        }

        public bool GetSelectIsActive()
        {
            return SelectRing.gameObject.activeSelf;
        }

        public Color GetSelectRingColor()
        {
            return SelectRing.color;
        }

        public string GetItemText()
        {
            return ItemText.text;
        }

        public void SetItemText(string text)
        {
            ItemText.text = text;
        }

        public bool GetUpNotificationActive()
        {
            return RankUpNotification.activeSelf;
        }

        /// <summary>
        /// Check current hero can rank up or not. Looks to RankData for info. 
        /// </summary>
        /// <returns>Return true when hero was satisfied enough things. Otherwise return false</returns>
        private bool CanRankUp()
        {
            ConfigContent configContent = ContentManager.Instance.GetConfigContent();
            // Rank is 1-based and indexes rankList at Rank-1. For example, Rank 3 reads
            // rankList[2], and Rank 0 or a rank past the list gives no badge instead of an
            // out-of-range read.
            if (MemberInfo.Info == null || configContent == null || configContent.rankList == null || MemberInfo.Info.Rank <= 0 || MemberInfo.Info.Rank > configContent.rankList.Count)
            {
                return false;
            }
            ConfigContent.RankData rankData = configContent.rankList[MemberInfo.Info.Rank-1];

            // if rank data haven't loaded, do not notification "rank up" button
            if (rankData == null)
            {
                return false;
            }
           
            // Below this case is: rank data has loaded, and we need to check positive cases.
            // Positive case cost equal or more than rankData argument.
            if (MemberInfo.Info.Count < rankData.costHero)
            {
                return false;
            }
            if (MemberInfo.Info.Level < rankData.maxLv) 
            {
                return false;
            }
            if (BagSystem.Instance.Gold < rankData.costGold)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update the rank up potential for this hero.
        /// </summary>
        public void UpdateRankUpNotification()
        {
            bool willBeActive = CanRankUp();
            // The badge object may be unassigned. The check still runs so callers get the same
            // result either way.
            if (RankUpNotification != null)
            {
                RankUpNotification.SetActive(willBeActive);
            }
        }

        /// <summary>
        /// raise effect for teamview
        /// </summary>
        public void OnButtonClicked()
        {
            // Input is turned off here while the team page shows the pop-up. Whatever handles that
            // pop-up has to turn the event system back on, or the screen stays unresponsive.
            UIPageManager.Instance.UIEventSystem.enabled = false;
            if (TeamView != null)
            {
                TeamView.ShowSlotItemButton(this);
            }
        }
        #endregion
    }
}
