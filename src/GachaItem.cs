/*
 * Drives one gacha button in the store. Init binds a GachaInfo and fills title, cost, ticket
 * badge, icon, description and new mark, and hides the button when the gacha is disabled or
 * outside its schedule window. Every frame, Update grays the button out while another gacha is
 * active or the schedule window has closed, and shows the remaining time for running event gachas.
 * A click goes through OnOpenGachaInfo, which checks the same conditions before raising
 * OpenGachaHandler for the owning area.
 */
using System;
using GalriVo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GachaItem : MonoBehaviour
    {
        /// <summary>
        /// Reads 0 until Init has bound an info.
        /// </summary>
        public int GachaID
        {
            get
            {
                return null != m_GachaInfo ? m_GachaInfo.GachaID : 0;
            }
        }

        [SerializeField]
        private Button m_GachaButton;
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescriptionText;
        [SerializeField]
        private Text m_TimerText;

        [SerializeField]
        private Text m_CostText;
        [SerializeField]
        private Image m_ChargeTypeIconCrystal;
        [SerializeField]
        private Image m_ChargeTypeIconCoin;

        [SerializeField]
        private GameObject m_IsNewObject;

        [SerializeField]
        private Image m_TicketImage;

        /// <summary>
        /// Prefix of the tutorial button ID; AddUIButtonID appends the gacha ID.
        /// </summary>
        private static readonly string m_GachaUIButtonID = "ui_button_gacha_tutorial";

        private UIButtonID m_UIButtonID;
        private UIButtonHelper m_ButtonHelper;
        public event Action<GachaInfo> OpenGachaHandler;

        private GachaInfo m_GachaInfo;

        /// <summary>
        /// Starts at 0.5, which matches neither the 0 nor the 1 used by GrayOutImages, so the first
        /// call always assigns a material.
        /// </summary>
        private float m_GrayOutAmount = 0.5f;

        /// <summary>
        /// A null or disabled info hides the item and returns before anything is bound, so a
        /// previously bound info stays in place.
        /// </summary>
        public void Init(GachaInfo gachaInfo, bool updateNewFlag)
        {
            if (null == gachaInfo || !gachaInfo.IsEnabled)
            {
                gameObject.SetActive(false);
                return;
            }

            m_GachaInfo = gachaInfo;
            
            if (null != m_TicketImage)
            {
                // The ticket badge is hidden first; SetTicketInfo shows it again only when a
                // ticket applies.
                m_TicketImage.transform.parent.gameObject.SetActive(false);
            }
            
            SetTitleText(m_GachaInfo.Name);
            SetCostInfo(m_GachaInfo.Cost);
            SetTicketInfo(BagSystem.Instance.BagInfoObject.GetGachaTicketByGachaID(m_GachaInfo.GachaID));
            SetImage(m_GachaInfo.ImageID);

            // When updateNewFlag is true, the schedule is refreshed before the new mark is read.
            if (updateNewFlag)
            {
                m_GachaInfo.CheckSchedule();
                SetIsNew(m_GachaInfo.IsNew);
            }
            
            if (null != m_DescriptionText)
            {
                m_DescriptionText.text = m_GachaInfo.Description;
            }

            // A scheduled gacha outside its window is hidden after all fields are filled, so the
            // item is ready if it is shown later.
            if (gachaInfo.IsScheduled && !gachaInfo.IsInScheduled)
            {
                gameObject.SetActive(false);
            }

            if (null == m_ButtonHelper)
            {
                m_ButtonHelper = GetComponent<UIButtonHelper>();
            }
        }

        private void Update()
        {
            UpdateUI();
        }

        /// <summary>
        /// The gray-out state depends on GachaSystem.ActiveGachaID, where -1 means no gacha is
        /// active; any other gacha being active grays this one out.
        /// </summary>
        private void UpdateUI()
        {
            if (null == m_GachaInfo)
            {
                return;
            }

            int activeGachaID = GachaSystem.Instance.ActiveGachaID;

            if (-1 != activeGachaID && activeGachaID != m_GachaInfo.GachaID)
            {
                GrayOutImages(true);
            }
            else if (m_GachaInfo.IsScheduled && !m_GachaInfo.IsInScheduled)
            {
                GrayOutImages(true);
            }
            else
            {
                GrayOutImages(false);
            }

            // The countdown is shown only for scheduled gachas inside their window. While such a
            // gacha is new and the store page is current, its shown time is recorded on every
            // frame.
            if ( m_GachaInfo.IsScheduled && m_GachaInfo.IsInScheduled )
            {
                SetRemainTimeText(m_GachaInfo.GetRemainTimeString());
                EnableRemainTimeText(true);

                if (m_GachaInfo.IsNew && UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.StorePage))
                {
                    StoreSystem.Instance.UpdateGachaItemShownTime(m_GachaInfo.GachaID);
                }
            }
        }

        /// <summary>
        /// Removes the tutorial button ID registered by AddUIButtonID, if any, when the item is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (null != m_UIButtonID)
            {
                UIPageManager.UnRegisterUIButtonID(m_UIButtonID);
            }
        }

        public void SetImage(Sprite sprite)
        {
            if (null != m_Icon)
            {
                m_Icon.sprite = sprite;
            }
        }

        public void SetImage(int imageID)
        {
            if (null != m_Icon)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(imageID), m_Icon);
            }
        }

        /// <summary>
        /// The badge appears only for an existing ticket on a gacha whose info is not marked renew;
        /// otherwise it is hidden. It reads m_GachaInfo, so it must run after Init has bound one.
        /// </summary>
        public void SetTicketInfo(GachaTicketInfo ticketInfo)
        {
            if (null != ticketInfo && !m_GachaInfo.isRenew && null != m_TicketImage)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(ticketInfo.ImageID), m_TicketImage);
                m_TicketImage.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                if (null != m_TicketImage)
                {
                    m_TicketImage.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        public void SetTitleText(string title)
        {
            if (null != m_TitleText)
            {
                m_TitleText.text = title;
            }
        }

        public void EnableRemainTimeText(bool enable)
        {
            if (null != m_TimerText)
            {
                m_TimerText.gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// A negative cost hides the cost text and the crystal icon; the coin icon is not touched
        /// in either case.
        /// </summary>
        public void SetCostInfo(int cost)
        {
            if (cost < 0)
            {
                if (null != m_CostText)
                {
                    m_CostText.gameObject.SetActive(false);
                }
                
                if (null != m_ChargeTypeIconCrystal)
                {
                    m_ChargeTypeIconCrystal.gameObject.SetActive(false);
                }
                
            }
            else
            {
                if (null != m_CostText)
                {
                    m_CostText.text = cost.ToString();
                    m_CostText.gameObject.SetActive(true);
                }
                
                if (null != m_ChargeTypeIconCrystal)
                {
                    m_ChargeTypeIconCrystal.gameObject.SetActive(true);
                }
            }
        }

        public void SetRemainTimeText(string text)
        {
            if (null != m_TimerText)
            {
                m_TimerText.text = text;
            }
        }

        public void SetIsNew(bool isNew)
        {
            if (null != m_IsNewObject)
            {
                m_IsNewObject.SetActive(isNew);
            }
        }

        /// <summary>
        /// Example: gacha ID 12 gives the button ID ui_button_gacha_tutorial_12. Without a bound
        /// info the component is still added but no ID is set or registered.
        /// </summary>
        public void AddUIButtonID()
        {
            if (null == m_UIButtonID)
            {
                m_UIButtonID = gameObject.AddComponent<UIButtonID>();
            }
            if (null != m_UIButtonID && null != m_GachaInfo)
            {
                m_UIButtonID.ButtonID = string.Format("{0}_{1}", m_GachaUIButtonID, m_GachaInfo.GachaID);
                UIPageManager.Instance.RegisterUIButtonID(m_UIButtonID);
            }
        }

        public void EnableButton(bool enable)
        {
            if (null != m_GachaButton)
            {
                m_GachaButton.interactable = enable;
            }
        }

        /// <summary>
        /// Shows an error page when another gacha is active or the schedule window has closed, and
        /// otherwise forwards the info to OpenGachaHandler. The new mark is cleared in every case.
        /// </summary>
        public void OnOpenGachaInfo()
        {
            if (null == m_GachaInfo)
            {
                return;
            }

            if (-1 != GachaSystem.Instance.ActiveGachaID && GachaSystem.Instance.ActiveGachaID != m_GachaInfo.GachaID)
            {
                UIUtility.ShowOKPage("id_gacha_open_failded_title", "id_gacha_check_occupied", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else if (m_GachaInfo.IsScheduled && !m_GachaInfo.IsInScheduled)
            {
                UIUtility.ShowOKPage("id_gacha_open_failded_title", "id_gacha_check_expired", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else if (null != OpenGachaHandler)
            {
                OpenGachaHandler(m_GachaInfo);
            }

            SetIsNew(false);
        }

        /// <summary>
        /// Materials are swapped only when the gray state changes, but the click sound ID is
        /// reapplied on every call, which happens once per frame from UpdateUI.
        /// </summary>
        public void GrayOutImages(bool isGrayOut)
        {
            float amount = isGrayOut ? 1f : 0f;
            if (!m_GrayOutAmount.Equals(amount))
            {
                Material material =
                    (isGrayOut ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial());

                if (null != m_Icon)
                {
                    m_Icon.material = material;
                }

                if (null != m_ChargeTypeIconCrystal)
                {
                    m_ChargeTypeIconCrystal.material = material;
                }      
                
                if (null != m_ChargeTypeIconCoin)
                {
                    m_ChargeTypeIconCoin.material = material;
                }    
                
                m_GrayOutAmount = amount;
            }

            if (null != m_ButtonHelper)
            {
                m_ButtonHelper.ChangeSoundID(!isGrayOut ? 1001 : 1024);
            }
        }
    }
}
