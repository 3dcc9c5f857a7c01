/*
 * Base for hero, hero-class and item records sharing a GUID, content ID, count and status flags,
 * with subclasses supplying content, name source, image and setup. The static CreateInfo factory
 * picks the subclass from the content type and runs InitItemData with the content ID. The bag
 * overload then runs InitData, which overwrites GUID, count and lock state from the saved record.
 * Hero and hero-class objects are cached per content ID, so repeated calls return the same
 * instance until Reset empties both caches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
	public abstract class UnitInfo {
		#region Class enums
		public enum Status : int {
			IsLocked,
			IsInTeam,
			IsNew,
			IsUse1,
			IsUse2,
			IsUse3,
		} // enum

		public static readonly int MaxRank = 5;
		#endregion

		#region Static Members
		/// <summary>
		/// Shared across all callers; a cache hit returns early from CreateInfo, so that instance
		/// is not reinitialised there.
		/// </summary>
		private static Dictionary<int, HeroInfo> m_CachedHeroInfo = new Dictionary<int, HeroInfo>();
		private static Dictionary<int, HeroClassInfo> m_CachedHeroClassInfo = new Dictionary<int, HeroClassInfo>();
		#endregion

		/// <summary>
		/// One flag per Status value, sized from the enum's six names and indexed by its integer
		/// value; every flag starts false.
		/// </summary>
		private bool[] m_Status = new bool[System.Enum.GetNames(typeof(Status)).Length];

		// Constructor
		protected UnitInfo() {}

		#region Public properties
		public BaseContent BaseContent { get { return GetBaseContent(); } }
		public string Name { get { return OnGetName(); } }

		public bool IsLock { get { return CheckStatus(Status.IsLocked); } set { SetStatus(Status.IsLocked, value); } }
		public bool IsUse1 { get { return CheckStatus(Status.IsUse1); } set { SetStatus(Status.IsUse1, value); } }
		public bool IsUse2 { get { return CheckStatus(Status.IsUse2); } set { SetStatus(Status.IsUse2, value); } }
		public bool IsUse3 { get { return CheckStatus(Status.IsUse3); } set { SetStatus(Status.IsUse3, value); } }
		public bool IsNew { get { return CheckStatus(Status.IsNew); } set { SetStatus(Status.IsNew, value); } }

		public string Image { get { return GetImage(); } }
		#endregion

		#region Public accessors
		public ulong GUID { get; protected set; }
		public int ItemID { get; private set; }
		public uint Count { get; set; }
		#endregion

		#region Abstracts
		protected abstract BaseContent GetBaseContent();
		protected abstract void OnInitData(BagItemSchema data);
		protected abstract void OnInitItemData(int contentID);
		protected abstract string GetImage();
		#endregion

		public static void Reset() {
			m_CachedHeroInfo.Clear();
			m_CachedHeroClassInfo.Clear();
		}

		#region Public Functions
		// Initialize from a BagItemSchema
		public void InitData(BagItemSchema data) {
			// Unlike InitItemData, this takes GUID, count and lock state from the saved record and
			// clears IsNew.
			GUID = data.GUID;
			ItemID = data.ItemID;
			Count = data.Count;

			SetStatus(Status.IsLocked, data.Locked);
			SetStatus(Status.IsNew, false);

			OnInitData(data);
		}

		// Initialize from a ContentID
		public void InitItemData(int contentID) {
			// GUID 0 marks a unit built from content alone; Count keeps whatever value it had.
			GUID = 0;
			ItemID = contentID;

			SetStatus(Status.IsLocked, false);
			SetStatus(Status.IsNew, true);

			OnInitItemData(contentID);
		}

		protected virtual string OnGetName() {
			BaseContent content = GetBaseContent();

			return content == null ? string.Empty : content.name;
		}

		// Return the status of this unit
		public bool CheckStatus(Status status) {
			return m_Status[(int)status];
		}

		// Set the status of this unit
		public void SetStatus(Status status, bool enable = true) {
			m_Status[(int)status] = enable;
		}
		#endregion

		public static UnitInfo CreateInfo(BagItemSchema data) {
			if (data != null) {
				// The factory has already run InitItemData, so InitData below replaces its GUID,
				// lock and IsNew values with the record's.
				UnitInfo unitInfo = CreateInfo(data.ItemID, (BaseContent.ContentType)data.ItemType);

				if (unitInfo != null) {
					unitInfo.InitData(data);
				}

				return unitInfo;
			}

			return null;
		}

		// A factory method, instantiate UnitInfo type
		public static UnitInfo CreateInfo(int contentID, BaseContent.ContentType contentType) {
			UnitInfo unitInfo = null;
			switch (contentType) {
				case BaseContent.ContentType.Hero:
					if (m_CachedHeroInfo.ContainsKey(contentID) && m_CachedHeroInfo[contentID] != null) {
						return m_CachedHeroInfo[contentID];
					}

					HeroInfo heroInfo = new HeroInfo();
					// Stored before initialisation, so the cached object is the same one
					// InitItemData fills below.
					m_CachedHeroInfo[contentID] = heroInfo;
					unitInfo = heroInfo;

					break;

				case BaseContent.ContentType.HeroClass:
					if (m_CachedHeroClassInfo.ContainsKey(contentID) && m_CachedHeroClassInfo[contentID] != null) {
						return m_CachedHeroClassInfo[contentID];
					}

					HeroClassInfo heroClassInfo = new HeroClassInfo();
					m_CachedHeroClassInfo[contentID] = heroClassInfo;
					unitInfo = heroClassInfo;

					break;

				case BaseContent.ContentType.Item:
					unitInfo = ItemInfo.CreateItemInfo(contentID);

					break;
			}

			// Stays null for unlisted content types and for item IDs CreateItemInfo rejects.
			if (unitInfo != null) {
				unitInfo.InitItemData(contentID);
			}

			return unitInfo;
		}
	} // class UnitInfo
} // namespace GalriVo.Inverse
