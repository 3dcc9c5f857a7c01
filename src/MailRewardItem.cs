/*
 * Fills one reward icon slot in a mail from one of several reward schemas. Each InitMailRewardItem
 * overload records the id, quantity and type in a RewardItem. It also sets the icon, frame, star
 * and quantity visuals. Finally it registers a click handler. Equipment rewards raise an equipment
 * event carrying an EquipmentInfo built from the schema. All other rewards raise the event with
 * the RewardItem.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using System;
	using UnityEngine.UI;

	public class MailRewardItem : MonoBehaviour
	{
		[SerializeField]
		private Image m_Icon = null;
		[SerializeField]
		private Image m_Background = null;
		[SerializeField]
		private Text m_Quantity = null;
		[SerializeField]
		private Button m_ItemButton = null;
		[SerializeField]
		private Image m_StarImage = null;
		[SerializeField]
		private Text m_StarRankText = null;
		[SerializeField]
		private GameObject m_HeroFrame = null;
		[SerializeField]
		private Vector3 m_IconScale = Vector2.one;

		RewardItem m_RewardItem = new RewardItem();

		private EquipmentInfo m_EquipmentInfo = null;
		public event Action<RewardItem> RewardItemClickHandler;
		public event Action<EquipmentInfo, bool> EquipmentRewardItemClickHandler;

		/// <summary>
		/// Handles hero and equipment bag items; for any other item type the reward type is left as
		/// it was.
		/// </summary>
		public void InitMailRewardItem(BagItemSchema schema)
		{
			m_RewardItem.id = schema.ItemID;
			m_RewardItem.qty = (int)schema.Count;
			if (schema.ItemType == (int)BaseContent.ContentType.Hero)
			{
				HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(schema.ItemID);
				HeroClassInfo heroClassInfo = null;
				// The hero icon comes from the class at position Rank-1. For example, Rank 3 needs
				// ClassList to hold at least 3 entries and uses ClassList[2]. The check also rules
				// out Rank 0.
				if (heroInfo != null && heroInfo.ClassList != null && heroInfo.Rank > 0 && heroInfo.ClassList.Count > heroInfo.Rank - 1)
				{
					heroClassInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroClassInfoByContentID(heroInfo.ClassList[heroInfo.Rank - 1]);
					if (heroClassInfo != null)
					{
						SetIcon(heroClassInfo.IconImageName, null, -1);
						if (m_StarImage != null)
						{
							m_StarImage.gameObject.SetActive(false);
						}
					}
				}
				if (m_HeroFrame != null)
				{
					m_HeroFrame.SetActive(true);
				}
				if (m_Quantity != null)
				{
					m_Quantity.gameObject.SetActive(true);
				}
				m_RewardItem.type = (int)RewardInfo.RewardType.Hero;
			}
			else if (schema.ItemType == (int)BaseContent.ContentType.Equipment)
			{
				m_EquipmentInfo = UnitInfo.CreateInfo(schema) as EquipmentInfo;
				ItemContent itemContent = ContentManager.Instance.GetItemContent(schema.ItemID);
				if (itemContent != null)
				{
					SetIcon(String.Empty, null, itemContent.iconImage);
					if (m_Background != null)
					{
						m_Background.sprite = SpriteManager.Instance.GetRankFrameFromStar(itemContent.star);
					}
					
					if (m_HeroFrame != null)
					{
						m_HeroFrame.SetActive(false);
					}
					if (m_Quantity != null)
					{
						// Equipment hides the quantity and shows a star badge tinted by rank;
						// SetQuantity still writes the text below.
						m_Quantity.gameObject.SetActive(false);
					}
					if (m_StarImage != null)
					{
						m_StarImage.gameObject.SetActive(true);
						m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(itemContent.star);
						m_StarRankText.text = itemContent.star.ToString();
					}
				}
				m_RewardItem.type = (int)RewardInfo.RewardType.Equipment;
			}
			SetQuantity(schema.Count);
			
			RegisterRewardItemClickHandler(m_RewardItem.type == (int)RewardInfo.RewardType.Equipment);
		}

		/// <summary>
		/// Crystal takes precedence over gold when both are positive. If both are zero, no icon,
		/// quantity or type is set.
		/// </summary>
		public void InitMailRewardItem(uint crystal, uint gold)
		{
			if (m_Quantity != null)
			{
				m_Quantity.gameObject.SetActive(true);
			}
			m_RewardItem.id = 1;

			if (crystal > 0)
			{
				SetIcon(String.Empty, SpriteManager.Instance.GetSprite(SpriteManager.CrystalSprite), 0);
				SetQuantity(crystal);
				m_RewardItem.qty = (int)crystal;
				m_RewardItem.type = (int)RewardInfo.RewardType.Crystal;
			}
			else if (gold > 0)
			{
				SetIcon(String.Empty, SpriteManager.Instance.GetSprite(SpriteManager.GoldSprite), 0);
				SetQuantity(gold);
				m_RewardItem.qty = (int)gold;
				m_RewardItem.type = (int)RewardInfo.RewardType.Coins;
			}

			RegisterRewardItemClickHandler();
		}

		public void InitMailRewardItem(GachaTicketSchema schema)
		{
			if (m_Quantity != null)
			{
				m_Quantity.gameObject.SetActive(true);
			}
			m_RewardItem.id = schema.ID;
			m_RewardItem.qty = schema.Qty;
			m_RewardItem.type = (int)RewardInfo.RewardType.GachaTicket;
			StoreContent.GachaTicket ticket = BagSystem.Instance.GetGachaTicketContent(schema.ID);
			if (ticket != null)
			{
				SetIcon(String.Empty, null, ticket.imageID);
			}
			
			SetQuantity((uint)schema.Qty);

			RegisterRewardItemClickHandler();
		}

		public void InitMailRewardItem(ReplyConsumptiveItemSchema schema)
		{
			if (m_Quantity != null)
			{
				m_Quantity.gameObject.SetActive(true);
			}
			m_RewardItem.id = schema.ID;
			m_RewardItem.qty = schema.Qty;
			m_RewardItem.type = schema.Type;
			ConsumptiveItemInfo itemInfo = null;
			if (schema.Type == (int)RewardInfo.RewardType.Experience)
			{
				itemInfo = BagSystem.Instance.BagInfoObject.GetExperienceItemInfoByID(schema.ID);
			}
			else if (schema.Type == (int)RewardInfo.RewardType.Stamina)
			{
				itemInfo = BagSystem.Instance.BagInfoObject.GetStaminaItemInfoByID(schema.ID);
			}
			if (itemInfo != null)
			{
				SetIcon(itemInfo.ImageName, null, 0);
			}
			
			SetQuantity((uint)schema.Qty);

			RegisterRewardItemClickHandler();
		}

		/// <summary>
		/// Icon source priority: a non-empty image name is loaded, otherwise a given sprite is
		/// used, otherwise the name is looked up by imageID.
		/// </summary>
		private void SetIcon(string imageName, Sprite sprite, int imageID)
		{
			if (m_Icon != null)
			{
				if (!String.IsNullOrEmpty(imageName))
				{
					ContentResLoadManager.Instance.LoadImage(imageName, m_Icon);
				}
				else if (sprite != null)
				{
					m_Icon.sprite = sprite;
				}
				else
				{
					ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(imageID), m_Icon);
				}
				m_Icon.transform.localScale = m_IconScale;
			}
		}
		
		private void RegisterRewardItemClickHandler(bool isEquipment = false)
		{
			if (m_ItemButton != null)
			{
				UIButtonHelper helper = m_ItemButton.GetComponent<UIButtonHelper>() as UIButtonHelper;
				if (helper != null)
				{
					helper.RemoveAllListeners();
					// isEquipment is captured when registered, so the branch chosen at init holds
					// for every click. The equipment event is passed false and is skipped while no
					// EquipmentInfo exists.
					helper.AddListener(() =>
					{
						if (isEquipment)
						{
							if (EquipmentRewardItemClickHandler != null && m_EquipmentInfo != null)
								EquipmentRewardItemClickHandler(m_EquipmentInfo, false);
						}
						else
						{
							if (RewardItemClickHandler != null)
								RewardItemClickHandler(m_RewardItem);
						}
					});
				}
			}
		}

		private void SetQuantity(uint quantity)
		{
			if (m_Quantity != null)
			{
				// Shows the count with an x prefix, for example 25 becomes "x25".
				m_Quantity.text = string.Format("x{0}", quantity);
			}
		}
	}
}
