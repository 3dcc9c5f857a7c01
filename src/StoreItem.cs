/*
 * Shows one store product as a clickable tile with icon, title, description, price and currency
 * icon, an optional countdown, a new tag and an info button. Init fills the tile once and rejects
 * null or invalid products; after that Update refreshes the countdown every half second, grays the
 * tile out when the product becomes invalid or sold out, and reports the product as seen while the
 * store page is current. Clicks either open an info page or go through validity and sold-out
 * checks before BuyProduct is called. GrayOutImages swaps shared materials only when the gray
 * state changes, but sets the button sound on every call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StoreItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_ProductName;
        [SerializeField]
        private Text m_Description;
        [SerializeField]
        private Text m_Price;
        [SerializeField]
        private Image m_ChargeTypeIconCrystal;
        [SerializeField]
        private Image m_ChargeTypeIconCoin;
        [SerializeField]
        private Button m_ItemButton;
        [SerializeField]
        private Text m_TimeLeft;
        /// <summary>
        /// Seconds between countdown text refreshes in Update.
        /// </summary>
        private readonly float m_UpdateTime = 0.5f;
        [SerializeField]
        private GameObject m_IsNewObject;
        [SerializeField]
        private Button m_InfoButton;

        private UIButtonHelper m_ButtonHelper;
        private StoreProduct m_ProductInfo;
        /// <summary>
        /// Seconds accumulated since the last countdown refresh; reset to 0 after each refresh.
        /// </summary>
        private float m_Timer;
        /// <summary>
        /// Starts at 0.5, which equals neither 0 nor 1, so the first GrayOutImages call always
        /// applies a material.
        /// </summary>
        private float m_GrayOutAmount = 0.5f;
        private bool m_IsRemainTextVisible;

        /// <summary>
        /// Returns false for a null or invalid product without touching any UI, letting the caller
        /// destroy the instance.
        /// </summary>
        public bool Init(StoreProduct product, bool showRemainTime)
        {
            if (product == null || !product.IsValidProduct)
            {
                return false;
            }

            m_IsRemainTextVisible = showRemainTime;
            m_ProductInfo = product;

            if (m_Icon != null)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(product.ImageID), m_Icon);
            }

            if (m_ProductName != null)
            {
                // The title is blanked when IsTitleVisible is false.
                m_ProductName.text = product.IsTitleVisible ? product.Title : string.Empty;
            }

            if (m_Description != null)
            {
                m_Description.text = product.Description;
            }

            if (m_ChargeTypeIconCrystal != null)
            {
                m_ChargeTypeIconCrystal.gameObject.SetActive(m_ProductInfo.ChargeType == ChargeType.Crystal);
            }
            if (m_ChargeTypeIconCoin != null)
            {
                m_ChargeTypeIconCoin.gameObject.SetActive(m_ProductInfo.ChargeType == ChargeType.Coin);
            }

            if (m_Price != null)
            {
                // IAP products show the price string held by StoreIAPProduct; if the cast yields
                // null the text is left unchanged. Every other charge type shows the numeric
                // ChargePrice.
                if (m_ProductInfo.ChargeType == ChargeType.IAP)
                {
                    StoreIAPProduct iapProduct = m_ProductInfo as StoreIAPProduct;
                    if (iapProduct != null)
                    {
                        m_Price.text = iapProduct.IAPPrice;
                    }
                }
                else
                {
                    m_Price.text = product.ChargePrice.ToString();
                }
            }

            if (m_TimeLeft != null)
            {
                // Same condition Update uses for refreshing, so a hidden countdown is never
                // refreshed later.
                if (m_IsRemainTextVisible && m_ProductInfo.IsScheduled)
                {
                    m_TimeLeft.gameObject.SetActive(true);
                    m_TimeLeft.text = m_ProductInfo.GetRemainTimeString();
                }
                else
                {
                    m_TimeLeft.gameObject.SetActive(false);
                }
            }

            // Item Button
            if (m_ItemButton != null)
            {
                m_ItemButton.onClick.AddListener(ItemButtonClickHandler);
            }

            // Show new item tag
            if (m_IsNewObject != null)
            {
                m_IsNewObject.SetActive(product.IsNew);
            }

            if (m_InfoButton != null && m_ProductInfo != null)
            {
                // Bag and stamina products, and any product with ShowInfoButton off, get no info
                // button and no click handler.
                if (m_ProductInfo is StoreBagProduct || m_ProductInfo is StoreStaminaProduct || !m_ProductInfo.ShowInfoButton)
                {
                    m_InfoButton.gameObject.SetActive(false);
                }
                else
                {
                    m_InfoButton.gameObject.SetActive(true);
                    m_InfoButton.onClick.AddListener(InfoButtonClickHandler);
                }
            }

            if (m_ButtonHelper == null)
            {
                // Looked up once and reused; GrayOutImages uses it to switch the click sound.
                m_ButtonHelper = GetComponent<UIButtonHelper>();
            }

            // Because m_GrayOutAmount starts at 0.5, this call always assigns the normal material
            // on first Init.
            GrayOutImages(false);

            return true;
        }

        /// <summary>
        /// Pushes StoreItemInfoPage onto the Content page system with the StoreItemID as the only
        /// page content element, which StoreItemInfoPage reads back as pageContent[0].
        /// </summary>
        public void InfoButtonClickHandler()
        {
            UIPageSystem contentPageSystem = UIPageManager.Instance.GetPageSystem("Content");
            if (contentPageSystem != null)
            {
                System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                arrayList.Add(m_ProductInfo.StoreItemID);
                contentPageSystem.PushPage("StoreItemInfoPage", "StoreItemInfoPage", false, arrayList);
            }
        }
        /// <summary>
        /// Checks run in order: an invalid product shows the expired message, a sold-out bag
        /// product shows the bag size message, any other sold-out product shows the sold-out
        /// message, and only otherwise BuyProduct runs. The new tag is hidden after any click,
        /// including the error cases.
        /// </summary>
        protected void ItemButtonClickHandler()
        {
            if (m_ProductInfo != null)
            {
                if (!m_ProductInfo.IsValidProduct)
                {
                    UIUtility.ShowOKPage("id_purchase_item_expire_title", "id_purchase_item_expire_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
                else if (m_ProductInfo.IsSoldOut)
                {
                    if (m_ProductInfo is StoreBagProduct)
                    {
                        UIUtility.ShowOKPage("id_bag_size_limitation_title", "id_bag_size_limitation_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                    }
                    else
                    {
                        UIUtility.ShowOKPage("id_purchase_item_sold_out_title", "id_purchase_item_sold_out_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                    }
                }
                else
                {
                    m_ProductInfo.BuyProduct();
                }

                if (m_IsNewObject != null)
                {
                    m_IsNewObject.SetActive(false);
                }
            }
        }

        private void Update()
        {
            if (m_ProductInfo != null)
            {
                // Update UI Text
                if (m_TimeLeft != null && m_IsRemainTextVisible && m_ProductInfo.IsScheduled)
                {
                    // At 60 frames per second deltaTime is about 0.0167, so about 30 frames pass
                    // before 0.5 seconds is reached.
                    m_Timer += Time.deltaTime;
                    if (m_Timer >= m_UpdateTime)
                    {
                        m_TimeLeft.text = m_ProductInfo.GetRemainTimeString();
                        m_Timer = 0f;
                    }
                }

                // GrayOut
                if (!m_ProductInfo.IsValidProduct || m_ProductInfo.IsSoldOut)
                {
                    GrayOutImages(true);
                }
                else
                {
                    GrayOutImages(false);
                }

                // Set IsNew to false
                if (UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.StorePage) && m_ProductInfo.IsNew)
                {
                    // Called on every frame while the store page is current and IsNew stays true.
                    StoreSystem.Instance.UpdateStoreItemShownTime(m_ProductInfo.StoreItemID);
                }
            }
        }


        protected void GrayOutImages(bool isGrayOut)
        {
            // Only 0 or 1 is ever compared here, so the exact Equals test is enough to detect a
            // change.
            float grayOutAmount = isGrayOut ? 1.0f : 0.0f;
            if (!m_GrayOutAmount.Equals(grayOutAmount))
            {
                Material material = isGrayOut ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial();
                if (m_Icon != null)
                {
                    m_Icon.material = material;
                }
                if (m_ChargeTypeIconCrystal != null)
                {
                    m_ChargeTypeIconCrystal.material = material;
                }
                if (m_ChargeTypeIconCoin != null)
                {
                    m_ChargeTypeIconCoin.material = material;
                }

                m_GrayOutAmount = grayOutAmount;
            }

            if (m_ButtonHelper != null)
            {
                // Grayed tiles get the invalid sound id, others the normal click sound; this runs
                // even when the material was not changed.
                m_ButtonHelper.ChangeSoundID(isGrayOut ? (int)AkSoundEngine.AUDIO_SOUND_ID.INVALIDSOUND : (int)AkSoundEngine.AUDIO_SOUND_ID.INBOX_DELETETANSHU);
            }
        }
    }
}
