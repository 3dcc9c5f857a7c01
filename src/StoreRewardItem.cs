/*
 * Fills one reward slot in a store UI from a RewardItem. The item's numeric type picks a
 * background sprite and an icon source, and then the quantity label, star badge and button are set
 * to match. Init and SetUnkonwIconSprite both clear every subscriber of the two click events and
 * replace the button helper's listeners, so callers must subscribe after calling either one. Init
 * sends clicks to ItemClickHandler with the item, while SetUnkonwIconSprite shows a given
 * placeholder sprite and sends clicks to ItemSourceClickHandler.
 */
namespace GalriVo.Inverse {
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	public class StoreRewardItem : MonoBehaviour {
		[SerializeField]
		protected Button m_ItemButton;

		[SerializeField]
		protected Image m_BackgroundImage;

		[SerializeField]
		protected Image m_ItemImage;

		[SerializeField]
		protected Text m_TextQuantity;

		[SerializeField]
		protected Image m_StarImage;

		[SerializeField]
		protected Text m_StarRankText;

		[SerializeField]
		protected Sprite m_HeroBGSprite;

		[SerializeField]
		protected Sprite m_ItemBGSprite;

		private RewardItem m_rewardItem = null;

		public RewardItem RewardItem {
			get {
				return this.m_rewardItem;
			}
		}

		/// <summary>
		/// Raised with the bound item when the button is clicked after Init with isShowDetail true.
		/// The listener reads this event at click time, so subscribers added after Init are still
		/// called.
		/// </summary>
		public event Action<RewardItem> ItemClickHandler;
		/// <summary>
		/// Raised, without arguments, by clicks after SetUnkonwIconSprite.
		/// </summary>
		public event Action ItemSourceClickHandler;

		public virtual void Init(RewardItem item, bool isShowDetail) {

			// unregister all events
			this.ItemClickHandler = null;
			this.ItemSourceClickHandler = null;

			if (null != item) {
				this.m_rewardItem = item;

				if (this.m_ItemImage != null
				    && this.m_BackgroundImage != null) {
					int type = item.type;

					// Types 1, 4 and 5 resolve their icon through content lookups, and 3 and 6 use
					// the fixed crystal and gold sprites. Types 7 and 8 load the image named by
					// the bag's consumable info, and any other type leaves both images as they
					// were.
					switch (type) {
					case 1:
						{
							ItemContent itemContent = ContentManager.Instance.GetItemContent(item.id);

							// The star count drives both the rank frame here and the star badge's
							// colour and number below.
							this.m_BackgroundImage.sprite = SpriteManager.Instance.GetRankFrameFromStar(itemContent.star);
							ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(itemContent.iconImage), this.m_ItemImage, null);

							if (m_StarImage != null && this.m_StarRankText != null) {
								m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(itemContent.star);
								m_StarRankText.text = itemContent.star.ToString();
							}
						}
						break;
					case 2:
						{
							this.m_BackgroundImage.sprite = m_HeroBGSprite;
							ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassIconImageName(item.id), this.m_ItemImage, null);
						}
						break;
					case 3:
						{
							this.m_BackgroundImage.sprite = m_ItemBGSprite;

							this.m_ItemImage.sprite = SpriteManager.Instance.GetSprite(SpriteManager.CrystalSprite);
						}
						break;
					case 4:
						{
							this.m_BackgroundImage.sprite = m_ItemBGSprite;
							StoreContent.GachaTicket gachaTicketSchema = BagSystem.Instance.GetGachaTicketContent(item.id);
							ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(gachaTicketSchema.imageID), this.m_ItemImage, null);	
						}
						break;
					case 5:
						{
							HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(item.id);

							HeroContent heroContent = ContentManager.Instance.GetHeroContent(item.id);

							if (null != heroInfo && null != heroContent && null != heroContent.classList && heroContent.classList.Count > 0) {
								this.m_BackgroundImage.sprite = m_HeroBGSprite;
								// The class icon follows the owned hero's rank, so rank 2 picks
								// classList[1]. Without owned hero info or a class list, the whole
								// item is hidden instead.
								ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassIconImageName(heroContent.classList [heroInfo.Rank - 1]), this.m_ItemImage, null);
							} else {
								this.gameObject.SetActive(false);
							}
						}
						break;
					case 6:
						{
							this.m_BackgroundImage.sprite = m_ItemBGSprite;
							this.m_ItemImage.sprite = SpriteManager.Instance.GetSprite(SpriteManager.GoldSprite);
						}
						break;
					case 7:
						{
							this.m_BackgroundImage.sprite = m_ItemBGSprite;

							ConsumptiveItemInfo exp_item_info = BagSystem.Instance.BagInfoObject.GetExperienceItemInfoByID(item.id);

							if (null != exp_item_info) {
								ContentResLoadManager.Instance.LoadImage(exp_item_info.ImageName, this.m_ItemImage, null);
							}
						}
						break;
                    case 8:
						{
							this.m_BackgroundImage.sprite = m_ItemBGSprite;
							ConsumptiveItemInfo stamina_item_info = BagSystem.Instance.BagInfoObject.GetStaminaItemInfoByID(item.id);
							if (null != stamina_item_info) {
								ContentResLoadManager.Instance.LoadImage(stamina_item_info.ImageName, this.m_ItemImage, null);
							}
						}
						break;
					}
				}

				if (this.m_ItemButton != null) {
					// With isShowDetail false, the button is disabled and its listeners are left
					// untouched. Because the handlers were just cleared, an earlier listener would
					// find no subscriber.
					this.m_ItemButton.enabled = isShowDetail;

					if (isShowDetail) {
						UIButtonHelper buttonHelper = this.m_ItemButton.GetComponent<UIButtonHelper>();

						if (null != buttonHelper) {
							buttonHelper.RemoveAllListeners();

							buttonHelper.AddListener(() => {
								if (this.ItemClickHandler != null) {
									this.ItemClickHandler(item);
								}
							});

						}
					}
				}

				if (this.m_TextQuantity != null) {
					// The count shows for every type except 1, and only when it is nonzero. For
					// example, type 6 with qty 250 shows "x250", while type 1 shows its star badge
					// instead.
					this.m_TextQuantity.gameObject.SetActive(item.type != 1 && item.qty != 0);
					this.m_TextQuantity.text = "x" + item.qty;
				}

				if (this.m_StarImage != null) {
					this.m_StarImage.gameObject.SetActive(item.type == 1);
				}
			} else {
				// A null item hides the object. Init never calls SetActive(true), so an item
				// hidden here or in type 5 must be reactivated by its caller before reuse.
				this.gameObject.SetActive(false);
			}
		}

		public void SetUnkonwIconSprite(Sprite sprite) {

			// unregister all events
			this.ItemSourceClickHandler = null;
			this.ItemClickHandler = null;

			if (this.m_BackgroundImage != null) {
				this.m_BackgroundImage.sprite = m_ItemBGSprite;
			}

			if (this.m_ItemImage != null) {
				this.m_ItemImage.sprite = sprite;
			}

			if (this.m_TextQuantity != null) {
				this.m_TextQuantity.gameObject.SetActive(false);
			}

			if (this.m_StarImage != null) {
				this.m_StarImage.gameObject.SetActive(false);
			}

			if (this.m_ItemButton != null) {
				// The button is enabled here so the placeholder can be clicked to raise
				// ItemSourceClickHandler.
				this.m_ItemButton.enabled = true;
			
				UIButtonHelper buttonHelper = this.m_ItemButton.GetComponent<UIButtonHelper>();

				if (null != buttonHelper) {
					buttonHelper.RemoveAllListeners();

					buttonHelper.AddListener(() => {
						if (this.ItemSourceClickHandler != null) {
							this.ItemSourceClickHandler();
						}
					});
				}
			}

		}
	}
}
