/*
 * Holds one team of up to four heroes, built from server schemas and the player's bag. The
 * constructor first turns every hero state whose hero and class exist in the bag into a MemberInfo
 * keyed by hero GUID. It then places members into the fixed slot array using the GUIDs in the
 * schema's member list. TeamMemberList, TeamMemberArray and the slot lookups read that array,
 * while MemberList exposes every built member, whether slotted or not. MemberInfo combines a hero,
 * its chosen class and its equipped items, and recomputes cached equipment stat totals after each
 * equip.
 */
namespace GalriVo.Inverse {
	using System.Collections.Generic;
	using System;
	using UnityEngine;

	[Serializable]
	public class TeamInfo {

		// Teams
		public static readonly int NumHeroes = 4;
		/// <summary>
		/// This is the upper bound checked by GetMemberInfoByMemberIndex. Lowering it below
		/// NumHeroes hides the higher slots from that lookup without shrinking the array.
		/// </summary>
		public int TeamMemberMaxCount = NumHeroes;

		// Hero and Class
		private MemberInfo[] m_TeamMemberArray = new MemberInfo[NumHeroes];
		/// <summary>
		/// A reused list copy of m_TeamMemberArray, refilled on each TeamMemberList read.
		/// </summary>
		private List<MemberInfo> m_TeamMemberList = new List<MemberInfo>(NumHeroes);
		/// <summary>
		/// Every member built from hero states, keyed by hero GUID. Dictionary.Add throws if two
		/// states resolve to the same hero.
		/// </summary>
		private Dictionary<ulong, MemberInfo> m_MemberGUIDMap = new Dictionary<ulong, MemberInfo>();


		/// <summary>
		/// Cleared by the constructor, and by ComposeTeamListSchema when resetModifiedFlag is true.
		/// </summary>
		public bool IsModifiedTeamData { get; private set; }

		public TeamInfo() {
		}

		public TeamInfo(TeamSchema data) {
			for (int i=0; i<data.HeroStateList.Count; i++) {
				HeroStateSchema state = data.HeroStateList[i];
				HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetHeroByContentID(state.HeroItemID);
				if(null != heroInfo) {
					//create a member info, add it to m_MemberGUIDMap
					MemberInfo memInfo = new MemberInfo(heroInfo);
					HeroClassInfo classInfo = BagSystem.Instance.BagInfoObject.GetHeroClassByContentID(state.ClassItemID);
					// A hero whose class is not in the bag gets no member, so a member-list GUID
					// naming that hero leaves its slot null. The class must be set before Equip,
					// because Equip only fills a slot when a class is present.
					if(null != classInfo) {
						memInfo.ChangeHeroClassByGUID(classInfo.GUID);
						for (int equipmentIndex = 0; equipmentIndex < state.EquipmentGUIDList.Count; equipmentIndex++) {
							// The equipment list position becomes the slot number, so the first
							// GUID goes to slot 0.
							memInfo.Equip(state.EquipmentGUIDList[equipmentIndex], equipmentIndex);
						}
						m_MemberGUIDMap.Add(memInfo.GUID, memInfo);
					} 
				}
			}

			for (int i=0; i<data.MemberList.Count; i++) {
				// Only the first NumHeroes entries are placed. Slot i takes the member whose GUID
				// is MemberList[i], and an unknown GUID leaves the slot null.
				if(i < NumHeroes) {
					MemberInfo memInfo = null;
					if(m_MemberGUIDMap.TryGetValue(data.MemberList[i], out memInfo)) {
						m_TeamMemberArray[i] = memInfo;
					}
				}
			}

			IsModifiedTeamData = false;
		}

		// Hero and Class
		public List<MemberInfo> TeamMemberList {
			get {
				// The list starts empty, so the first read appends NumHeroes nulls. Later reads
				// overwrite those entries from the array, so all callers share one list whose
				// contents change on each read.
				if(m_TeamMemberList.Count < NumHeroes) {
					for(int i = 0; i < NumHeroes; i++) {
						m_TeamMemberList.Add(null);
					}
				}
				for(int i = 0; i < NumHeroes; i++) {
					m_TeamMemberList[i] = m_TeamMemberArray[i];
				}
				return m_TeamMemberList;
			}
		}

		public MemberInfo[] TeamMemberArray {
			get {
				return m_TeamMemberArray;
			}
		}

		public Dictionary<ulong, MemberInfo>.ValueCollection MemberList {
			get {
				return m_MemberGUIDMap.Values;
			}
		}

		/// <summary>
		/// Only a hero already in the GUID map is updated: its class is set first, then its
		/// equipment is re-applied slot by slot. A missing hero, member or class changes nothing,
		/// and slots beyond the new list's count keep their old items.
		/// </summary>
		public void UpdateHeroInfo(HeroStateSchema hero) {
			if(hero == null) {
				return;
			}
			
			HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetHeroByContentID(hero.HeroItemID);
			if(heroInfo != null) {
				MemberInfo memberInfo;
				if(m_MemberGUIDMap.TryGetValue(heroInfo.GUID, out memberInfo)) {
					HeroClassInfo classInfo = BagSystem.Instance.BagInfoObject.GetHeroClassByContentID(hero.ClassItemID);
					if(null != classInfo) {
						memberInfo.ChangeHeroClassByGUID(classInfo.GUID);
						
						for(int i = 0; i < hero.EquipmentGUIDList.Count; i++) {
							memberInfo.Equip(hero.EquipmentGUIDList[i], i);
						}
					}
				}
			}
		}

		public void ComposeTeamListSchema(ref TeamListSchema schema, bool resetModifiedFlag = true) {
			if(schema != null) {
				schema.MemberList.Clear();
				for(int i = 0; i < m_TeamMemberArray.Length; i++) {
					// Each slot's hero ItemID is written, not its GUID, with 0 for an empty slot.
					// The member list therefore gets one entry per slot of the fixed array.
					int id = m_TeamMemberArray[i] == null ? 0 : m_TeamMemberArray[i].Info.ItemID;
					schema.MemberList.Add(id);
				}
				
				if(resetModifiedFlag) {
					IsModifiedTeamData = false;
				}
			}
		}

		public int MemberCount {
			get {
				// This is the slot count, NumHeroes, not the number of filled slots.
				return m_TeamMemberArray.Length;
			}
		}

		public MemberInfo GetMemberInfoByMemberIndex(int index) {
			MemberInfo memberInfo = null;
			// An out-of-range index returns null, the same as an empty slot.
			if ((index >= 0) && (index < m_TeamMemberArray.Length) && (index < TeamMemberMaxCount)) {
				memberInfo = m_TeamMemberArray[index];
			}
			return memberInfo;
		}

		public HeroInfo GetHeroByIndex(int index) {
			MemberInfo mem = GetMemberInfoByMemberIndex(index);
			if(mem != null) {
				return mem.Info;
			}
			return null;
		}

		[Serializable]
		public class MemberInfo {
			private HeroInfo m_HeroInfo;
			private HeroClassInfo m_HeroClassInfo;
			
			/// <summary>
			/// Maps a slot number to its equipment. A slot holds null after Equip is called with
			/// null equipment.
			/// </summary>
			private Dictionary<int, EquipmentInfo> m_EquipmentSlots = new Dictionary<int, EquipmentInfo>();

			public MemberInfo(HeroInfo info) {
				m_HeroInfo = info;
			}

			public ulong GUID {
				get {
					return m_HeroInfo == null ? 0 : m_HeroInfo.GUID;
				}
			}

			public int Rank {
				get {
					return m_HeroInfo == null ? 0 : m_HeroInfo.Rank;
				}
			}

			public int Level {
				get {
					return m_HeroInfo == null ? 0 : m_HeroInfo.Level;
				}
			}

			public HeroClassInfo CurrentClassInfo {
				get {
					return m_HeroClassInfo;
				}
			}

			public int HP {
				get {
					// Without a class, HP falls back to 1 and the other growth stats to 0, while
					// both critical values fall back to 1. Growth stats come from the class, using
					// the hero's current level and rank.
					return m_HeroClassInfo == null ? 1 : m_HeroClassInfo.GetHPByLevel(this.Level, m_HeroInfo.Rank);
				}
			}

			public int Attack {
				get {
					return m_HeroClassInfo == null ? 0 : m_HeroClassInfo.GetAttackByLevel(this.Level, m_HeroInfo.Rank);
				}
			}

			public int Defense {
				get {
					return m_HeroClassInfo == null ? 0 : m_HeroClassInfo.GetDefenseByLevel(this.Level, m_HeroInfo.Rank);
				}
			}

			public int AbilityPoint {
				get {
					return m_HeroClassInfo == null ? 0 : m_HeroClassInfo.GetAbilityPointByLevel(this.Level, m_HeroInfo.Rank);
				}
			}

			public float CriticalRate {
				get {
					return m_HeroClassInfo == null ? 1f : m_HeroClassInfo.CriticalRate;
				}
			}

			public float CriticalDamageTimes {
				get {
					return m_HeroClassInfo == null ? 1f : m_HeroClassInfo.CriticalDamageTimes;
				}
			}

			/// <summary>
			/// Cached equipment totals, rebuilt by ApplyEquipmentDataFields. The Equipped getters
			/// read these instead of walking the slots.
			/// </summary>
			protected MaxHPDataField m_CachedEquippedMaxHP = new MaxHPDataField(0);
			protected AttackDataField m_CachedEquippedAttack = new AttackDataField(0);
			protected DefenseDataField m_CachedEquippedDefense = new DefenseDataField(0);
			protected AbilityPointDataField m_CachedEquippedAbilityPoint = new AbilityPointDataField(0);
			protected MaxSkillPointDataField m_CachedEquippedMaxSkillPoint = new MaxSkillPointDataField(0);
			protected HealingTimesDataField m_CachedEquippedHealingTimes = new HealingTimesDataField(0f);
			protected DamageDownRatioDataField m_CachedDamageDownRatio = new DamageDownRatioDataField(0f);
			protected CriticalRateDataField m_CachedEquippedCriticalRate = new CriticalRateDataField(0f);
			protected CriticalDamageTimesDataField m_CachedEquippedCriticalDamageTimes = new CriticalDamageTimesDataField(0f);

			public int EquippedHP {
				get {
					return m_CachedEquippedMaxHP.Value;
				}
			}

			public int EquippedAttack {
				get {
					return m_CachedEquippedAttack.Value;
				}
			}

			public int EquippedDefense {
				get {
					return m_CachedEquippedDefense.Value;
				}
			}

			public int EquippedAbilityPoint {
				get {
					return m_CachedEquippedAbilityPoint.Value;
				}
			}

			public int EquippedSkillPoint {
				get {
					return m_CachedEquippedMaxSkillPoint.Value;
				}
			}

			public float EquippedHealingTimes {
				get {
					return m_CachedEquippedHealingTimes.Value;
				}
			}

			public float EquippedDamageDownRatio {
				get {
					return m_CachedDamageDownRatio.Value;
				}
			}

			public float EquippedCriticalRate {
				get {
					return m_CachedEquippedCriticalRate.Value;
				}
			}

			public float EquippedCriticalDamageTimes {
				get {
					return m_CachedEquippedCriticalDamageTimes.Value;
				}
			}
			
			public int MaxSkillPoint {
				get {
					return m_HeroClassInfo == null ? 0 : m_HeroClassInfo.MaxSkillPoint;
				}
			}
			
			public string IconImageName {
				get {
					return m_HeroClassInfo == null ? string.Empty : m_HeroClassInfo.IconImageName;
				}
			}
			
			public string HurtImageName {
				get {
					return m_HeroClassInfo == null ? string.Empty : m_HeroClassInfo.HurtImageName;
				}
			}

			public string ActiveSkillImageName {
				get {
					return m_HeroClassInfo == null ? string.Empty : m_HeroClassInfo.ResultImageName;
				}
			}

			public bool ChangeHeroClassByGUID(ulong guid) {
				if(m_HeroInfo != null) {
					HeroClassInfo heroClass = null;
					// The class must be one of the hero's own classes, looked up by GUID.
					// Otherwise the current class is kept and false is returned.
					if(m_HeroInfo.TryGetClassInfoByGUID(guid, out heroClass)) {
						m_HeroClassInfo = heroClass;
						return true;
					}
				}
				return false;
			}

			public bool Equip(ulong guid, int slot) {
				// The bag equipment GUID is resolved first. An unknown GUID changes nothing and
				// does not recompute the cached totals.
				EquipmentInfo equipment = BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(guid);
				if(equipment != null) {
					return Equip(equipment, slot);
				} else {
					return false;
				}
			}

			public bool Equip(EquipmentInfo equipment, int slot) {
				if(m_HeroInfo != null && m_HeroClassInfo != null) {
					// A null equipment is stored as is, which empties the slot, while equipment
					// the class cannot use leaves the slot unchanged. The cached totals are
					// recomputed afterwards in every case.
					if(equipment == null || m_HeroClassInfo.CanEquip(equipment)) {
						if(m_EquipmentSlots.ContainsKey(slot)) {
							m_EquipmentSlots[slot] = equipment;
						} else {
							m_EquipmentSlots.Add(slot, equipment);
						}
					}
				}

				this.ApplyEquipmentDataFields();

				return false;
			}

			public List<CustomSkillInfo> GetAllEquipmentSkillList() {
				List<CustomSkillInfo> resultList = new List<CustomSkillInfo>();

				foreach(EquipmentInfo equipInfo in m_EquipmentSlots.Values) {
					if(null != equipInfo && null != equipInfo.SubSkillList) {
						for(int i = 0; i < equipInfo.SubSkillList.Count; i++) {
							// Only sub skills with no property entries are collected. A skill
							// carried by several items appears once per item.
							if(null == equipInfo.SubSkillList[i].PropertyInfoList ||
							   equipInfo.SubSkillList[i].PropertyInfoList.Count <= 0) {

								resultList.Add(equipInfo.SubSkillList[i]);
							}
						}
					}
				}

				return resultList;
			}

			protected void TraverseEquipmentDataField(BaseDataField field) {
				foreach (var kv in m_EquipmentSlots) {
					if (kv.Value != null) {
						field = ApplyEquipBuffDebuff(field, kv.Value);
					}
				}
			}
			
			public BaseDataField ApplyEquipBuffDebuff(BaseDataField inputField, EquipmentInfo equipmentInfo) {
				if (equipmentInfo != null) {
					inputField = equipmentInfo.ApplyProperty (inputField);
				}
				return inputField;
			}
			
			public void ApplyEquipmentDataFields() {
				if (m_EquipmentSlots != null) {
					// Each total is set to zero before the equipment is applied, so every
					// recompute starts from zero rather than from the previous total.
					m_CachedEquippedMaxHP.Value = 0;
					TraverseEquipmentDataField(m_CachedEquippedMaxHP);
					
					
					m_CachedEquippedAttack.Value = 0;
					TraverseEquipmentDataField(m_CachedEquippedAttack);
					m_CachedEquippedDefense.Value = 0;
					TraverseEquipmentDataField(m_CachedEquippedDefense);
					m_CachedEquippedAbilityPoint.Value = 0;
					TraverseEquipmentDataField(m_CachedEquippedAbilityPoint);
					m_CachedEquippedMaxSkillPoint.Value = 0;
					TraverseEquipmentDataField(m_CachedEquippedMaxSkillPoint);
					m_CachedEquippedHealingTimes.Value = 0.0f;
					TraverseEquipmentDataField(m_CachedEquippedHealingTimes);
					m_CachedDamageDownRatio.Value = 0f;
					TraverseEquipmentDataField(m_CachedDamageDownRatio);
					m_CachedEquippedCriticalRate.Value = 0f;
					TraverseEquipmentDataField(m_CachedEquippedCriticalRate);
					m_CachedEquippedCriticalDamageTimes.Value = 0f;
					TraverseEquipmentDataField(m_CachedEquippedCriticalDamageTimes);
				}
			}

			public EquipmentInfo GetEquipment(int slot) {
				EquipmentInfo equip = null;
				if(m_EquipmentSlots.TryGetValue(slot, out equip)) {
					return equip;
				} else {
					return null;
				}
			}
			
			public void UpdateIsUsedInTeamFlags(int teamIndex) {
				
				// Only team indices 0 to 2 set a flag, and flags are only ever set here, never
				// cleared. A null equipment in a slot is skipped.
				foreach(EquipmentInfo equip in m_EquipmentSlots.Values) {
					if(equip == null) {
						continue;
					}
					switch(teamIndex) {
					case 0:
						equip.IsUse1 = true;
						break;
					case 1:
						equip.IsUse2 = true;
						break;
					case 2:
						equip.IsUse3 = true;
						break;
					}
				}
			}

			/// <summary>
			/// These skill getters return null when no class is chosen.
			/// </summary>
			public CustomSkillInfo LeaderSkillInfo {
				get {
					return m_HeroClassInfo == null ? null : m_HeroClassInfo.LeaderPassiveInfo;
				}
			}

			public CustomSkillInfo ActiveSkillInfo {
				get {
					return m_HeroClassInfo == null ? null : m_HeroClassInfo.ActiveSkillInfo;
				}
			}

			public CustomSkillInfo FallbackActiveSkillInfo {
				get {
					return m_HeroClassInfo == null ? null : m_HeroClassInfo.FallbackActiveSkillInfo;
				}
			}
			
			public HeroInfo Info { get { return m_HeroInfo; } }
		}
	}
}
