/*
 * Wraps the hero class content record loaded by id in OnInitItemData and exposes its stats, skill
 * points and image names, returning fixed defaults while no record is loaded. Skill info objects
 * for the active and leader skills are built lazily from ContentManager on first read and then
 * cached. The fallback active skill is resolved only as a side effect of reading ActiveSkillInfo.
 * Level- and rank-scaled stats are handed to Formula along with the record's base values.
 */
using GameUtility;

namespace GalriVo.Inverse
{
	public class HeroClassInfo : UnitInfo
	{
		/// <summary>
		/// Null until OnInitItemData runs, or when that lookup returns null; most members then
		/// return 0, -1 or 1 instead of reading the record.
		/// </summary>
		private HeroClassContent m_Content;

		private CustomSkillInfo m_ActiveSkillInfo;

		private CustomSkillInfo m_LeaderSkillInfo;

		/// <summary>
		/// Set only inside the ActiveSkillInfo getter, so it stays null until that property has
		/// been read at least once.
		/// </summary>
		private CustomSkillInfo m_FallbackActiveSkillInfo;

		public HeroClassContent Content
		{
			get
			{
				return this.m_Content;
			}
		}

		public int BasicClassID
		{
			get
			{
				return (this.m_Content != null) ? this.m_Content.basicClassID : -1;
			}
		}

		public float CriticalRate
		{
			get
			{
				return (this.m_Content == null) ? 0f : this.m_Content.criticalRate;
			}
		}

		public float CriticalDamageTimes
		{
			get
			{
				return (this.m_Content == null) ? 0f : this.m_Content.criticalDamage;
			}
		}

		public int BreakShield
		{
			get
			{
				return (this.m_Content == null) ? 0 : this.m_Content.breakShield;
			}
		}

		public CustomSkillInfo ActiveSkillInfo
		{
			get
			{
				// Built on first read and cached. If the skill lookup returns null, the error is
				// logged and the field stays null, so every later read repeats both the lookup and
				// the log.
				if (this.m_ActiveSkillInfo == null && this.m_Content != null)
				{
					CustomSkillContent customSkillContent = ContentManager.Instance.GetCustomSkillContent(this.m_Content.activeSkill);
					if (customSkillContent != null)
					{
						this.m_ActiveSkillInfo = new CustomSkillInfo(customSkillContent, 0f);
						// A TriggerFailedSkillID above zero names a second skill to cache as the
						// fallback; zero or below leaves the fallback null.
						if (this.m_ActiveSkillInfo != null && this.m_ActiveSkillInfo.TriggerFailedSkillID > 0)
						{
							CustomSkillContent customSkillContent2 = ContentManager.Instance.GetCustomSkillContent(this.m_ActiveSkillInfo.TriggerFailedSkillID);
							if (customSkillContent2 != null)
							{
								this.m_FallbackActiveSkillInfo = new CustomSkillInfo(customSkillContent2, 0f);
							}
						}
					}
					else
					{
						UnityEngine.Debug.LogError(string.Format("Can not find hero active skill: {0}", this.m_Content.activeSkill));
					}
				}
				return this.m_ActiveSkillInfo;
			}
		}

		public CustomSkillInfo LeaderPassiveInfo
		{
			get
			{
				// Uses the same lazy caching as ActiveSkillInfo, but a failed lookup is not logged
				// and is retried on each read.
				if (this.m_LeaderSkillInfo == null && this.m_Content != null)
				{
					CustomSkillContent customSkillContent = ContentManager.Instance.GetCustomSkillContent(this.m_Content.leaderPassive);
					if (customSkillContent != null)
					{
						this.m_LeaderSkillInfo = new CustomSkillInfo(customSkillContent, 0f);
					}
				}
				return this.m_LeaderSkillInfo;
			}
		}

		public CustomSkillInfo FallbackActiveSkillInfo
		{
			get
			{
				return this.m_FallbackActiveSkillInfo;
			}
		}

		public string FullImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassFullImageName(base.BaseContent.id);
			}
		}

		public string IconImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassIconImageName(base.BaseContent.id);
			}
		}

		public string HurtImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassHurtImageName(base.BaseContent.id);
			}
		}

		public string TeamImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassTeamImageName(base.BaseContent.id);
			}
		}

		public string ResultImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassResultImageName(base.BaseContent.id);
			}
		}

		public string ItemImageName
		{
			get
			{
				return ContentManager.Instance.GetHeroClassItemImageName(base.BaseContent.id);
			}
		}

		public int SkillPointType
		{
			get
			{
				return (this.m_Content == null) ? 0 : this.m_Content.spType;
			}
		}

		public int MaxSkillPoint
		{
			get
			{
				return (this.m_Content == null) ? 0 : this.m_Content.spValue;
			}
		}

		public int SkillPointCost
		{
			get
			{
				return (this.m_Content == null) ? 0 : this.m_Content.spCost;
			}
		}

		protected override BaseContent GetBaseContent()
		{
			return this.m_Content.baseContent;
		}

		protected override string GetImage()
		{
			// The image this unit reports to the base class is the class icon.
			return this.IconImageName;
		}

		protected override void OnInitData(BagItemSchema data)
		{
		}

		protected override void OnInitItemData(int contentID)
		{
			// Loads the record that the content-backed members read from.
			this.m_Content = ContentManager.Instance.GetContent<HeroClassContent>(contentID, 26);
		}

		public int GetHPByLevel(int level, int rank)
		{
			if (this.m_Content != null)
			{
				return Formula.ComputeHeroHP(this.m_Content.hp, level, rank);
			}
			// Without content, HP falls back to 1, while attack, defense and ability point fall
			// back to 0.
			return 1;
		}

		public int GetAttackByLevel(int level, int rank)
		{
			if (this.m_Content != null)
			{
				return Formula.ComputeHeroAttack(this.m_Content.atk, level, rank);
			}
			return 0;
		}

		public int GetDefenseByLevel(int level, int rank)
		{
			if (this.m_Content != null)
			{
				return Formula.ComputeHeroDefense(this.m_Content.def, level, rank);
			}
			return 0;
		}

		public int GetAbilityPointByLevel(int level, int rank)
		{
			if (this.m_Content != null)
			{
				return Formula.ComputeHeroAbilityPoint(this.m_Content.ap, level, rank);
			}
			return 0;
		}

		public bool CanEquip(EquipmentInfo equipment)
		{
			// Any equipment whose ItemType is not 1 passes; type 1 passes only when its
			// ItemSubType appears in weaponTypeList.
			return equipment.ItemType != 1 || this.m_Content.weaponTypeList.Contains(equipment.ItemSubType);
		}

		public bool IsClassType(int classType)
		{
			// Scans basicClassList in order; a missing record or list counts as no match.
			if (this.m_Content != null && this.m_Content.basicClassList != null)
			{
				for (int i = 0; i < this.m_Content.basicClassList.Count; i++)
				{
					if (this.m_Content.basicClassList[i] == classType)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
