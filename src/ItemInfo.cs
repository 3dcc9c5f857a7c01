/*
 * Wraps item content looked up by ID and exposes its type, sub-type, star, base content and icon
 * name, falling back to 0, null or an empty string while no content is loaded. m_Content is filled
 * only by OnInitItemData, which UnitInfo.InitItemData calls. When a unit is built from a bag
 * record through UnitInfo.CreateInfo, InitItemData has already run by the time InitData arrives.
 */
namespace GalriVo.Inverse {
	public class ItemInfo : UnitInfo {
		// The content of the item
		// E.g. ItemType, ItemSubType and Star
		protected ItemContent m_Content;

		#region Public Properties
		public int ItemType { get { return m_Content != null ? m_Content.itemType : 0; } }
		public int ItemSubType { get { return m_Content != null ? m_Content.itemSubType : 0; } }
		public int Star { get { return m_Content != null ? m_Content.star : 0; } }
		#endregion

		#region Protected implementations
		protected override BaseContent GetBaseContent() {
			return m_Content != null ? m_Content.baseContent : null;
		}

		protected override string GetImage() {
			return m_Content != null ? ContentManager.Instance.GetImageName(m_Content.iconImage) : string.Empty;
		}

		/// <summary>
		/// Loads nothing, since m_Content was set earlier by InitItemData inside the factory.
		/// </summary>
		protected override void OnInitData(BagItemSchema data) {}

		protected override void OnInitItemData(int contentID) {
			m_Content = ContentManager.Instance.GetContent<ItemContent>(contentID, (int)BaseContent.ContentType.Item);
		}
		#endregion

		/// <summary>
		/// Returns null when the ID has no item content or its itemType matches no case that builds
		/// an instance, and UnitInfo.CreateInfo then skips initialisation.
		/// </summary>
		public static UnitInfo CreateItemInfo(int itemID) {
			ItemContent content = ContentManager.Instance.GetContent<ItemContent>(itemID, (int)BaseContent.ContentType.Item);
			UnitInfo unitInfo = null;

			if (content != null) {
				switch (content.itemType) {
					case (int)ItemContent.ItemType.Equipment:
						unitInfo = new EquipmentInfo();
						break;

					case (int)ItemContent.ItemType.PetFood:
						unitInfo = new EquipmentInfo();
						break;

					case (int)ItemContent.ItemType.PetExpPotion:
						break;

					case (int)ItemContent.ItemType.Consumable:
						break;

				}
			}

			return unitInfo;
		}
	} // class ItemInfo
} // namespace GalriVo.Inverse
