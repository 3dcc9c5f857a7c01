/*
 * Keeps the player's achievement list in step with server replies. AchievementSystem is a lazily
 * created singleton that is registered for packet processing. When a reply group carries an
 * achievement list, Process rebuilds the config lookup and queues icon loads for rewards. It then
 * builds one AchievementInfo for each enabled config entry that the server also lists, in config
 * order, and unlock replies later set IsUnlock on matching entries. Each AchievementInfo pairs a
 * server record with its config item and derives level and stage keys that the filter queries
 * match against.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class AchievementInfo
	{
		/// <summary>
		/// Position of the matching entry in the config achievement list, set by Process;
		/// AchievementSort uses it to break ties.
		/// </summary>
		public int Index;

		public AchievementInfo(AchievementSchema achvSchema, int index)
		{
			if (achvSchema != null) {
				Index = index;
				// Looks up the config item through the singleton's dictionary, which Process fills
				// just before it builds infos. Without a config item, IsUnlock and IsGetReward
				// stay false and both Belong keys stay null.
				AchievementContent = AchievementSystem.Instance.GetAchievementContent(achvSchema.ID);
				if (AchievementContent != null) {
					IsUnlock = achvSchema.Unlock;
					IsGetReward = achvSchema.GetReward;
					if (AchievementContent.parameters != null && AchievementContent.parameters.Count > 0) {
						// Needs at least five '#' parts. For example, "a#b#c#d#e" gives
						// BelongLevel "a-b-c-d" and BelongStage "a-b-c-d-e". With fewer parts both
						// keys stay null, and the level and stage queries never return this entry.
						string[] res = AchievementContent.parameters[0].Split('#');
						if (res.Length > 4) {
							BelongLevel = string.Format("{0}-{1}-{2}-{3}", res [0], res [1], res [2], res [3]);
							BelongStage = string.Format("{0}-{1}-{2}-{3}-{4}", res [0], res [1], res [2], res [3], res [4]);
						}
					}
				}
			}
		}

		public ConfigContent.AchievementItem AchievementContent {
			get;
			private set;
		}

		public int ID {
			get {
				// Yields 0 when there is no config item.
				return AchievementContent != null ? AchievementContent.id : 0;
			}
		}

		public string BelongLevel {
			get;
			private set;
		}

		public string BelongStage {
			get;
			private set;
		}

		public bool IsUnlock {
			get;
			private set;
		}

		public bool IsGetReward {
			get;
			private set;
		}

		public void SetUnlock(bool isUnlock)
		{
			IsUnlock = isUnlock;
		}

		public void SetGetReward(bool isGetReward)
		{
			IsGetReward = isGetReward;
		}

		public int Type {
			get {
				if (AchievementContent != null) {
					return AchievementContent.type;
				}
				return 0;
			}
		}

		public string GetName()
		{
			if (AchievementContent != null) {
				return ContentLocaleTable.GetAchievementName(AchievementContent.id);
			}
			return string.Empty;
		}

		public string GetDescription()
		{
			if (AchievementContent != null) {
				return ContentLocaleTable.GetAchievementDesc(AchievementContent.id);
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the config item's own reward list rather than a new list, and null when there is
		/// no config item.
		/// </summary>
		public List<RewardItem> ItemList {
			get {
				if (AchievementContent != null) {
					return AchievementContent.RewardItems;
				}
				return null;
			}
		}
	}

	// The Main Achievement System
	public class AchievementSystem : MonoBehaviour, IPacketProcessable
	{
		/// <summary>
		/// Cleared and rebuilt each time a list reply arrives.
		/// </summary>
		public List<AchievementInfo> AchievementInfoList = new List<AchievementInfo>(); 
		private Dictionary<int, ConfigContent.AchievementItem> m_AchievementContentList = new Dictionary<int, ConfigContent.AchievementItem>();
		private ConfigContent m_ConfigContent;

		private static AchievementSystem m_Instance;

		private AchievementSystem()
		{
			AchievementPageReady = false;
		}

		public bool AchievementPageReady {
			get;
			private set;
		}

		/// <summary>
		/// The first access creates a GameObject and adds this component to it. It also adds the
		/// object to ManagerList and registers the instance with PacketActionManager, which is how
		/// Process starts receiving reply groups.
		/// </summary>
		public static AchievementSystem Instance
		{
			get {
				if(m_Instance == null) {
					GameObject inGameObject = new GameObject("AchievementSystem");
					m_Instance = inGameObject.AddComponent<AchievementSystem>();            
					ManagerList.Instance.AddInToList(inGameObject);
					PacketActionManager.Instance.Register(m_Instance);
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Clears only the ready flag; the lists stay until the next list reply rebuilds them.
		/// </summary>
		public void Reset()
		{
			AchievementPageReady = false;
		}

		/// <summary>
		/// Dictionary.Add throws if two config entries share an id. Rewards of type hero,
		/// decoration or collection queue their icons, and any other reward type is skipped.
		/// </summary>
		private void SetAchievementContentList()
		{
			m_AchievementContentList.Clear();
			m_ConfigContent = ContentManager.Instance.GetConfigContent();
			if (m_ConfigContent != null && m_ConfigContent.achievementList != null) {
				for (int i = 0; i < m_ConfigContent.achievementList.Count; i++) {
					ConfigContent.AchievementItem one = m_ConfigContent.achievementList[i];
					m_AchievementContentList.Add(one.id, one);
					foreach (var item in one.RewardItems) {
						if (item.type == (int)PlayerAwardType.PlayerAward_Hero) {
							ContentLoaderScheduler.Instance.AddLoadContent(item.id, (int)ContentLoaderScheduler.ContentType.HeroClassIcon, true);
						} else if (item.type == (int)PlayerAwardType.PlayerAward_Decoration) {
							ContentLoaderScheduler.Instance.AddLoadContent(item.id, (int)ContentLoaderScheduler.ContentType.DecorationIcon, true);
						} else if (item.type == (int)PlayerAwardType.PlayerAward_Collection) {
							ContentLoaderScheduler.Instance.AddLoadContent(item.id, (int)ContentLoaderScheduler.ContentType.CollectionIcon, true);
						}
					}
				}
			}
			// LoadGo runs even when config is missing, and AchievementPageReady becomes true only
			// inside its callback.
			ContentLoaderScheduler.Instance.LoadGo(()=>{
				AchievementPageReady = true;
			}, true, "id_loading_progress_achievement_list");
		}

		public ConfigContent.AchievementItem GetAchievementContent(int id)
		{
			ConfigContent.AchievementItem item;
			if (m_AchievementContentList.TryGetValue(id, out item)) {
				return item;
			}
			return null;
		}

		public void Process(ServerRepliedPacketGroup group)
		{
			if (group != null) {
				if (group.Contains<ReplyAchievementList>()) {
					// Must run before the infos below are built, because the AchievementInfo
					// constructor reads the dictionary this call fills.
					SetAchievementContentList();

					ReplyAchievementListSchema replyAchievementListSchema = group.ReplyPacket<ReplyAchievementList>().Data;
					AchievementInfoList.Clear();
					if (m_ConfigContent != null && m_ConfigContent.achievementList != null) {
						// For each config entry, this scans the server list for a matching ID, and
						// break keeps only the first match. Entries that are disabled or absent
						// from the server are skipped. For example, config ids 5, 7, 9 with server
						// ids 9 and 5 yield infos 5 (Index 0) and 9 (Index 2).
						for (int i = 0; i < m_ConfigContent.achievementList.Count; ++i) {
							for (int j = 0; j < replyAchievementListSchema.AchievementList.Count; ++j) {
								if (m_ConfigContent.achievementList [i].id == replyAchievementListSchema.AchievementList [j].ID && m_ConfigContent.achievementList [i].enabled) {
									AchievementInfoList.Add(new AchievementInfo(replyAchievementListSchema.AchievementList [j], i));
									break;
								}
							}
						}
					}
				}

				// Handled after the list branch, so unlocks in the same group apply to the freshly
				// built entries. IDs that are not in the list are ignored and send no analytics
				// event.
				if (group.Contains<ReplyAchievementUnlock>()) {
					ReplyAchievementUnlockSchema replyAchievementUnlockSchema = group.ReplyPacket<ReplyAchievementUnlock>().Data;
					for (int i = 0; i < replyAchievementUnlockSchema.IDList.Count; ++i) {
						AchievementInfo info = GetAchievementInfoByID(replyAchievementUnlockSchema.IDList [i]);
						if (info != null) {
							info.SetUnlock(true);
							AnalyticsManager.SendAchievementUnlockedEvent(replyAchievementUnlockSchema.IDList [i].ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search that returns the first entry with that ID, or null.
		/// </summary>
		public AchievementInfo GetAchievementInfoByID(int id)
		{
			for (int i = 0; i < AchievementInfoList.Count; ++i) {
				if (AchievementInfoList [i].ID == id) {
					return AchievementInfoList [i];
				}
			}
			return null;
		}

		/// <summary>
		/// A single buffer shared by both queries: each call clears and refills it and returns the
		/// same list object, so a result a caller is still holding is replaced by the next query.
		/// </summary>
		private List<AchievementInfo> m_CachedLevelAchievementInfoList = new List<AchievementInfo>();
		public List<AchievementInfo> GetAchievementListByLevelID(string level)
		{
			m_CachedLevelAchievementInfoList.Clear();
			if (!string.IsNullOrEmpty(level)) {
				for (int i = 0; i < AchievementInfoList.Count; ++i) {
					AchievementInfo one = AchievementInfoList [i]; 
					if (one != null && one.BelongLevel != null && one.BelongLevel == level) {
						m_CachedLevelAchievementInfoList.Add(one);
					}
				}
			}
			return m_CachedLevelAchievementInfoList;
		}

		public List<AchievementInfo> GetAchievementListByStageID(string stage)
		{
			m_CachedLevelAchievementInfoList.Clear();
			if (!string.IsNullOrEmpty(stage)) {
				for (int i = 0; i < AchievementInfoList.Count; ++i) {
					AchievementInfo one = AchievementInfoList [i]; 
					if (one != null && one.BelongStage != null && one.BelongStage == stage) {
						m_CachedLevelAchievementInfoList.Add(one);
					}
				}
			}
			return m_CachedLevelAchievementInfoList;
		}

		public bool HasAnyUnclaimedAchievementItems()
		{
			for (int i = 0; i < AchievementInfoList.Count; ++i) {
				AchievementInfo one = AchievementInfoList [i]; 
				// True as soon as one entry is unlocked but its reward is not yet collected.
				if (one != null && one.IsUnlock && !one.IsGetReward) {
					return true;
				}
			}
			return false;
		}

		#region IPacketProcessable implementation
		/// <summary>
		/// Always reports success, and Priority uses the default processing priority.
		/// </summary>
		public bool Initialize()
		{
			return true;
		}

		public int Priority
		{
			get
			{
				return PacketActionManager.Process_Priority_DEFAULT;
			}
		}
		#endregion
	}
}
