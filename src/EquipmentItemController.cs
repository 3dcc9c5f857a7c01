/*
 * A popup panel for one equipment item: InitEquipItem fills its frame, portrait, star rank, badges
 * and text from an EquipmentItem and shows the equip or the forge button. Callers subscribe to
 * EquipButtonHandler or ForgeButtonHandler, and a button click invokes its handler, clears both
 * events and hides the panel. A left click on anything but those two buttons closes the panel the
 * same way, unless a tutorial is running. The child UIButtonID components are registered with
 * UIPageManager in Start and unregistered in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EquipmentItemController : MonoBehaviour
    {                       
        [SerializeField] private GameObject m_EquipButton;
        [SerializeField] private GameObject m_ForgeButton;
        [SerializeField] private Image Frame;
        [SerializeField] private Image Potrait;        
        [SerializeField] private GameObject m_IsLock;
        [SerializeField] private GameObject m_IsUse;
        [SerializeField] private GameObject m_IsMax;
        [SerializeField] private Image m_IsUsetImg;
        [SerializeField] private Image m_StarImage;
        [SerializeField] private Text m_StarRankText;
        [SerializeField] private GameObject ItemTextObj;
        [SerializeField] private Text ItemText;
        [SerializeField] private Text EquipButtonText;
        private UIButtonID[] m_UIButtonIDList;

        public event Action EquipButtonHandler;
        public event Action ForgeButtonHandler;

        private void Start()
        {
            // Passing true includes inactive children, so a button that is hidden when Start runs
            // is still registered.
            m_UIButtonIDList = GetComponentsInChildren<UIButtonID>(true);
            if (m_UIButtonIDList != null)
            {
                for (int i = 0; i < m_UIButtonIDList.Length; ++i)
                {
                    UIPageManager.Instance.RegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }

        private void OnDestroy()
        {
            // The list is null if Start never ran, for example when the object is destroyed before
            // its first frame.
            if (m_UIButtonIDList != null)
            {
                for (int i = 0; i < m_UIButtonIDList.Length; ++i)
                {
                    UIPageManager.UnRegisterUIButtonID(m_UIButtonIDList[i]);
                }
            }
        }

        private void Update()
        {          
            // This runs every frame while the panel is active, so the check only matters on the
            // frame the left button goes down.
            if (Input.GetMouseButtonDown(0))
            {
                // Close the opened EquipmentItemController menu
                if (UIPageManager.Instance.UIEventSystem.currentSelectedGameObject != m_EquipButton &&
                    UIPageManager.Instance.UIEventSystem.currentSelectedGameObject != m_ForgeButton && !UIPageManager.Instance.IsRunningTutorial) {
                    CloseButton();
                }
            }
        }

		public void CloseButton()
		{
            // Clearing both events drops every subscriber, so the next caller that opens the panel
            // does not also trigger callbacks left from an earlier use.
            EquipButtonHandler = null;
            ForgeButtonHandler = null;
            gameObject.SetActive (false);
		}
        public enum ControllerType
        {
            Equip,
            Forge
        }

        public void InitEquipItem(EquipmentItem equipmentItem, ControllerType type)
        {
            // An early return changes nothing, so the widgets keep whatever the previous item set.
            if(equipmentItem == null || equipmentItem.EquipmentInfo == null)
            {
                return;
            }

            if(ItemText != null)
            {
                ItemText.text = equipmentItem.GetItemText();
            }
            SetItemTextActive(equipmentItem.GetItemTextActive());

            if(m_IsMax != null)
            {
                m_IsMax.SetActive(equipmentItem.GetMaxActive());
            }

            if(m_IsLock != null)
            {
                m_IsLock.SetActive(equipmentItem.EquipmentInfo.IsLock);
            }

            if(m_IsUse != null)
            {
                m_IsUse.SetActive(equipmentItem.GetUseActive());
            }

            if(m_IsUsetImg != null)
            {
                m_IsUsetImg.sprite = equipmentItem.GetUseSprite();
            }

            if(Frame != null)
            {
                Frame.sprite = SpriteManager.Instance.GetRankFrameFromStar(equipmentItem.EquipmentInfo.Star);
            }

            // Both references must be set before either is updated. The frame sprite, the star
            // color and the star text all come from the same Star value.
            if(m_StarImage != null && m_StarRankText != null)
            {
                m_StarImage.gameObject.SetActive(equipmentItem.GetStarRankActive());
                m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(equipmentItem.EquipmentInfo.Star);
                m_StarRankText.text = equipmentItem.EquipmentInfo.Star.ToString();
            }

            ContentResLoadManager.Instance.LoadImage(equipmentItem.EquipmentInfo.Image, Potrait, null);            


            // At most one of the two buttons ends up visible. Update treats a click on either one
            // as inside the panel.
            switch(type)
            {
                case ControllerType.Equip:
                    m_EquipButton.SetActive(true);
                    m_ForgeButton.SetActive(false);
                    break;
                case ControllerType.Forge:
                    m_EquipButton.SetActive(false);
                    m_ForgeButton.SetActive(true);
                    break;
            }

        }

		public void OnEquipButtonClicked()
		{
            // The handler runs before both events are cleared, so any handler it subscribes during
            // the call is removed straight afterwards.
            if(EquipButtonHandler != null)
            {
                EquipButtonHandler();
            }
            EquipButtonHandler = null;            
            ForgeButtonHandler = null;
			gameObject.SetActive (false);
		}

        public void OnForgeButtonClicked()
        {
            if (ForgeButtonHandler != null)
            {
                ForgeButtonHandler();
            }
            ForgeButtonHandler = null;
            EquipButtonHandler = null;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// InitEquipItem calls this with the item's own flag, so a later call here overrides that
        /// value.
        /// </summary>
        public void SetItemTextActive(bool enable)
        {
            if(ItemTextObj != null)
            {
                ItemTextObj.SetActive(enable);
            }
        }

        /// <summary>
        /// InitEquipItem never resets this label, so the text stays until it is set again.
        /// </summary>
        public void SetEquipButtonText(string text)
        {
            if(EquipButtonText != null)
            {
                EquipButtonText.text = text;
            }
        }

        /// <summary>
        /// Unlike InitEquipItem, this needs only m_StarImage and leaves m_StarRankText alone.
        /// </summary>
        public void SetStarRankActive(bool enable)
        {
            if(m_StarImage != null)
            {
                m_StarImage.gameObject.SetActive(enable);
            }
        }
    }
}
