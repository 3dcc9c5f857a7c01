/*
 * Drives a Unity detail panel for one team member: level and experience bar, signed equipment
 * bonuses, the weapon and armor slots, and buttons for upgrading, selling, using experience and
 * moving to the next or previous member. InitHeroInfo stores the member, hands its hero and class
 * data to the inherited two-argument InitHeroInfo, and snapshots the equipped items; IsChangeEquip
 * later compares against that snapshot. SetUpInfo fills the texts and buttons, and FillInParameter
 * writes clamped stat values into the base view's parameter table. Opening the upgrade page first
 * saves changed equipment to the server, then hides this view; cancel handlers on the other pages
 * re-enable it, and OnEnable rebuilds the display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse {
	
	public class MemberDetailView : BaseHeroDetailView {

		/// <summary>
		/// Member being shown; only InitHeroInfo(MemberInfo) sets it, and most methods dereference
		/// it unchecked, so that call must come first.
		/// </summary>
		private TeamInfo.MemberInfo Now_MemberInfo;

		/// <summary>
		/// Snapshot of equipment slots 0 to 2 taken by GetOriginalEquip; IsChangeEquip compares the
		/// live slots against it.
		/// </summary>
		private EquipmentInfo[] Old_Equipment = new EquipmentInfo[3];

		[SerializeField] private RewardItemDetail		m_RewardItemDetail;

		[SerializeField] Text HeroLv;
		[SerializeField] Text HeroMaxLv;

		/// <summary>
		/// Totals of the member's equipment bonuses, each written with an explicit sign by
		/// SetUpInfo.
		/// </summary>
		[SerializeField] private Text EquipHP;
		[SerializeField] private Text EquipDef;
		[SerializeField] private Text EquipAtk;
		[SerializeField] private Text EquipAp;
		[SerializeField] private Text EquipCritRate;
		[SerializeField] private Text EquipCritDmg;


		/// <summary>
		/// Widgets for equipment slot 0; HeroWeaponTap is shown instead of the frame when the slot
		/// is empty.
		/// </summary>
		[SerializeField] private GameObject WeaponQualityObj;
		[SerializeField] private Text WeaponHP;
		[SerializeField] private Text WeaponDef;
		[SerializeField] private Text WeaponAtk;
		[SerializeField] private Text WeaponAp;
		[SerializeField] private GameObject HeroWeaponTap;

		/// <summary>
		/// Widgets for equipment slot 1, handled the same way as the weapon slot.
		/// </summary>
		[SerializeField] private GameObject ArmorQualityObj;
		[SerializeField] private Text ArmorHP;
		[SerializeField] private Text ArmorDef;
		[SerializeField] private Text ArmorAtk;
		[SerializeField] private Text ArmorAp;
		[SerializeField] private GameObject HeroArmorTap;

		[SerializeField] private Slider ExpBar;
		[SerializeField] private Text ExpText;
		[SerializeField] private Image WeaponFrame;
		[SerializeField] private Image ArmorFrame;

		[SerializeField] private Image WeaponPotrait;
		[SerializeField] private Image ArmorPotrait;

		[SerializeField] private Image m_WeaponStarImage;					// 星のアイコン
		[SerializeField] private Text m_WeaponStarRankText;					// 星のアイコン上に表示するテキスト
		[SerializeField] private GameObject m_WeaponIsMax;

		[SerializeField] private Image m_ArmorStarImage;					// 星のアイコン
		[SerializeField] private Text m_ArmorStarRankText;					// 星のアイコン上に表示するテキスト
		[SerializeField] private GameObject m_ArmorIsMax;

		/// <summary>
		/// Optional references; every use is null-checked, so a prefab may leave them unassigned.
		/// </summary>
		[SerializeField] private GameObject m_XpUpButtonObject;
		[SerializeField] private GameObject m_WeaponButtonObject;
		[SerializeField] private Button m_WeaponButton;
		[SerializeField] private Button m_ArmorButton;
		[SerializeField] private GameObject m_EquipWeaponIcon;
		[SerializeField] private GameObject m_EquipArmorIcon;

		[SerializeField] private Text HeroCountText;
		[SerializeField] private GameObject m_HeroCountObj;

		/// <summary>
		/// SetUpInfo shows at most one of these three buttons.
		/// </summary>
		[SerializeField] private GameObject HeroCanUpgradeButton;
		[SerializeField] private GameObject HeroNoUpgradeButton;
		[SerializeField] private GameObject HeroCanSellButton;
		[SerializeField] private TextPopEffectComponent         TextOut;
		[SerializeField] private Animator  PageAnimator;

		/// <summary>
		/// Raised by ShowNextHero and ShowPreHero, unless the equipment page was opened from this
		/// view.
		/// </summary>
		public event System.Action ShowNextHeroHandler;
		public event System.Action ShowPreHeroHandler;

		/// <summary>
		/// ShowHeroUpgradePage activates this page without a null check, so it must be assigned
		/// before that button is used.
		/// </summary>
		public HeroUpgradeView HeroUpgradePage;
		public HeroUseExperiencePackageView HeroUseExperiencePage;

		/// <summary>
		/// Found in Awake; its isTeamPage flag switches the view between editable team mode and
		/// read-only mode.
		/// </summary>
		private MemberListPage m_HeroInfoPage;
		/// <summary>
		/// Set when the Equip_Info page is pushed and cleared in OnEnable, so member navigation
		/// stays blocked until this view is enabled again.
		/// </summary>
		private bool m_IsEquipmentPageOpened;

		void Awake ()
		{
			// FindObjectOfType returns the first active MemberListPage in the loaded scenes, or
			// null if none exists.
			m_HeroInfoPage = GameObject.FindObjectOfType<MemberListPage> ();
		}

		void OnEnable ()
		{
			// Re-enabling means the view is visible again, so navigation is unblocked.
			m_IsEquipmentPageOpened = false;

			// Null until the first InitHeroInfo call. After that it rebuilds from the member's
			// current Info and CurrentClassInfo, so edits made while hidden appear; the equipment
			// snapshot is not retaken here.
			if (Now_MemberInfo != null)
			{
				InitHeroInfo(Now_MemberInfo.Info, Now_MemberInfo.CurrentClassInfo);
			}
		}

		public void InitHeroInfo(TeamInfo.MemberInfo memberInfo)
		{

			// Set before the base call, because SetUpInfo and FillInParameter read Now_MemberInfo,
			// not the arguments.
			Now_MemberInfo = memberInfo;

			InitHeroInfo(memberInfo.Info, memberInfo.CurrentClassInfo);

			// Taken after the display is built, so it becomes the baseline that IsChangeEquip
			// measures against.
			GetOriginalEquip (memberInfo);

		}

		public override void SetUpInfo()
		{
			base.SetUpInfo();

			// rankList is indexed by Rank - 1, so Rank 1 uses entry 0. For example, Count 3 with
			// costHero 5 shows "3/5".
			HeroCountText.text = string.Format ("{0}/{1}", Now_MemberInfo.Info.Count, ContentManager.Instance.ConfigContent.rankList[Now_MemberInfo.Info.Rank - 1].costHero);

			// Rank 5 is treated as the top rank: only the sell button is shown and the count reads
			// like "7/Max".
			if (Now_MemberInfo.Info.Rank == 5) {

				HeroCanUpgradeButton.SetActive (false);
				HeroNoUpgradeButton.SetActive (false);
				HeroCanSellButton.SetActive (true);

				HeroCountText.text = string.Format ("{0}/Max", Now_MemberInfo.Info.Count);

			}else if ((Now_MemberInfo.Info.Count >= ContentManager.Instance.ConfigContent.rankList[Now_MemberInfo.Info.Rank - 1].costHero) && (Now_MemberInfo.Info.Level == Now_MemberInfo.Info.MaxLevel) && (BagSystem.Instance.Gold >= ContentManager.Instance.ConfigContent.rankList[Now_MemberInfo.Info.Rank - 1].costGold)) {
			
				// Upgrade is offered only when all three conditions hold. For example, Count 5 ≥
				// costHero 5, level 40 of 40, and Gold 10000 ≥ costGold 8000. Any shortfall shows
				// the disabled-style button instead.
				HeroCanUpgradeButton.SetActive (true);
				HeroNoUpgradeButton.SetActive (false);
				HeroCanSellButton.SetActive (false);
			} else {
				HeroCanUpgradeButton.SetActive (false);
				HeroNoUpgradeButton.SetActive (true);
				HeroCanSellButton.SetActive (false);
			}

			// The current level comes from Now_MemberInfo.Level, while the cap comes from
			// Info.MaxLevel.
			HeroLv.text = Now_MemberInfo.Level.ToString();
			HeroMaxLv.text = Now_MemberInfo.Info.MaxLevel.ToString ();

			// Progress within the current level. If GetHeroLvExp gives 100 for level 3 and 250 for
			// level 4, then Experience 160 shows "60/150" and a bar value of 0.4.
			float value = (float)Now_MemberInfo.Info.Experience - TeamSystem.Instance.GetHeroLvExp(Now_MemberInfo.Level, Now_MemberInfo.Info.Rank);
			float nextValue =   TeamSystem.Instance.GetHeroLvExp(Now_MemberInfo.Level + 1, Now_MemberInfo.Info.Rank) - TeamSystem.Instance.GetHeroLvExp(Now_MemberInfo.Level, Now_MemberInfo.Info.Rank);
			this.ExpBar.value = value / (nextValue);
			this.ExpText.text = string.Format ("{0}/{1}", value, nextValue);

			// At or past the cap, the computed ratio is overwritten with a full bar and a
			// localized "level reached" string.
			if (Now_MemberInfo.Info.Level >= Now_MemberInfo.Info.MaxLevel) {

				this.ExpBar.value = 1.0f;
				this.ExpText.text = SSLocalization.Instance.GetString("id_expbar_levelreached");

			}


			// Every bonus uses the same pattern: a non-negative value gets "+" (zero shows "+0"),
			// and a negative value gets "-" and its magnitude.
			if (Now_MemberInfo.EquippedHP >= 0) {

				EquipHP.text = string.Format ("+{0}", Now_MemberInfo.EquippedHP);
			} else {

				EquipHP.text = string.Format ("-{0}", (Now_MemberInfo.EquippedHP) * (-1));
			}

			if (Now_MemberInfo.EquippedAbilityPoint >= 0) {

				EquipAp.text = string.Format ("+{0}", Now_MemberInfo.EquippedAbilityPoint);
			} else {

				EquipAp.text = string.Format ("-{0}", (Now_MemberInfo.EquippedAbilityPoint) * (-1));
			}

			if (Now_MemberInfo.EquippedAttack >= 0) {

				EquipAtk.text = string.Format ("+{0}", Now_MemberInfo.EquippedAttack);
			} else {

				EquipAtk.text = string.Format ("-{0}", (Now_MemberInfo.EquippedAttack) * (-1));
			}



			if (Now_MemberInfo.EquippedDefense >= 0) {

				EquipDef.text = string.Format ("+{0}", Now_MemberInfo.EquippedDefense);
			} else {

				EquipDef.text = string.Format ("-{0}", (Now_MemberInfo.EquippedDefense) * (-1));
			}

			// Crit values are fractions scaled to percent, so 0.05 shows "+5%". The size tag draws
			// the % sign smaller through rich text.
			if (Now_MemberInfo.EquippedCriticalRate >= 0) {
				EquipCritRate.text = string.Format ("+{0}<size=20>%</size>", Now_MemberInfo.EquippedCriticalRate * 100.0f);
			} else {

				EquipCritRate.text = string.Format ("-{0}<size=20>%</size>", (Now_MemberInfo.EquippedCriticalRate * (-100.0f)));
			}


			if (Now_MemberInfo.EquippedCriticalDamageTimes >= 0) {
				EquipCritDmg.text = string.Format ("+{0}<size=20>%</size>", Now_MemberInfo.EquippedCriticalDamageTimes * 100.0f);
			} else {

				EquipCritDmg.text = string.Format ("-{0}<size=20>%</size>", (Now_MemberInfo.EquippedCriticalDamageTimes * (-100.0f)));
			}



			// Both slots are reset to the equipped look first, and each slot branch then hides
			// what it lacks. This way a reused view does not keep the previous member's hidden
			// state.
			WeaponFrame.gameObject.SetActive (true);
			ArmorFrame.gameObject.SetActive (true);

			WeaponQualityObj.SetActive(true);
			ArmorQualityObj.SetActive(true);

			HeroWeaponTap.SetActive (false);
			HeroArmorTap.SetActive (false);


			// Slot index 0 is the weapon and index 1 the armor. The same indices are used by the
			// click handlers and the server request.
			if (Now_MemberInfo.GetEquipment (0) != null ) {

				EquipmentInfo weapon = Now_MemberInfo.GetEquipment (0);

				// Frame sprite and star colour both come from the item's Star value.
				WeaponFrame.sprite = SpriteManager.Instance.GetRankFrameFromStar(weapon.Star);

				// The star widgets are optional and are updated only when both are assigned.
				if (m_WeaponStarImage != null && m_WeaponStarRankText != null)
				{
					m_WeaponStarImage.color = SpriteManager.Instance.GetRankColorFromStar(weapon.Star);
					m_WeaponStarRankText.text = weapon.Star.ToString();
				}

				if (m_WeaponIsMax != null)
				{
					m_WeaponIsMax.SetActive(weapon.IsMax);
				}

				// The portrait is loaded by image name into WeaponPotrait through
				// ContentResLoadManager.
				ContentResLoadManager.Instance.LoadImage(weapon.Image, WeaponPotrait);

				if (weapon.GetMaxHp () >=0){

					WeaponHP.text = string.Format ("+{0}", weapon.GetMaxHp());
				}else{
					WeaponHP.text = string.Format ("-{0}", (weapon.GetMaxHp()) *(-1));
				}

				if (weapon.GetSkillPower () >=0){

					WeaponAp.text = string.Format ("+{0}", weapon.GetSkillPower());
				}else{
					WeaponAp.text = string.Format ("-{0}", (weapon.GetSkillPower()) * (-1));
				}

				if (weapon.GetAttack () >=0){

					WeaponAtk.text = string.Format ("+{0}", weapon.GetAttack());
				}else{
					WeaponAtk.text = string.Format ("-{0}", (weapon.GetAttack()) * (-1));
				}

				if (weapon.GetDefense () >=0){

					WeaponDef.text = string.Format ("+{0}", weapon.GetDefense());
				}else{
					WeaponDef.text = string.Format ("-{0}", (weapon.GetDefense()) * (-1));
				}
			}

			else{
				// For an empty slot, the frame and quality display are hidden and the tap prompt
				// is shown instead.
				WeaponFrame.gameObject.SetActive (false);
				HeroWeaponTap.SetActive (true);
				WeaponQualityObj.SetActive(false);
			}


			// Armor slot, handled exactly like the weapon slot above.
			if (Now_MemberInfo.GetEquipment (1) != null) {

				EquipmentInfo armor = Now_MemberInfo.GetEquipment (1);

				ArmorFrame.sprite = SpriteManager.Instance.GetRankFrameFromStar(armor.Star);

				if (m_ArmorStarImage != null && m_ArmorStarRankText != null)
				{
					m_ArmorStarImage.color = SpriteManager.Instance.GetRankColorFromStar(armor.Star);
					m_ArmorStarRankText.text = armor.Star.ToString();
				}

				if (m_ArmorIsMax != null)
				{
					m_ArmorIsMax.SetActive(armor.IsMax);
				}

				ContentResLoadManager.Instance.LoadImage (armor.Image, ArmorPotrait);

				if (armor.GetMaxHp () >=0){

					ArmorHP.text = string.Format ("+{0}", armor.GetMaxHp());
				}else{
					ArmorHP.text = string.Format ("-{0}", (armor.GetMaxHp()) *(-1));
				}

				if (armor.GetSkillPower () >=0){

					ArmorAp.text = string.Format ("+{0}", armor.GetSkillPower());
				}else{
					ArmorAp.text = string.Format ("-{0}", (armor.GetSkillPower()) * (-1));
				}

				if (armor.GetAttack () >=0){

					ArmorAtk.text = string.Format ("+{0}", armor.GetAttack());
				}else{
					ArmorAtk.text = string.Format ("-{0}", (armor.GetAttack()) * (-1));
				}

				if (armor.GetDefense () >=0){

					ArmorDef.text = string.Format ("+{0}", armor.GetDefense());
				}else{
					ArmorDef.text = string.Format ("-{0}", (armor.GetDefense()) * (-1));
				}

			} else {
				// Same empty-slot handling as the weapon slot.
				ArmorFrame.gameObject.SetActive(false);
				HeroArmorTap.SetActive(true);
				ArmorQualityObj.SetActive(false);
			}

			// Outside the team page the view is read-only. This block runs after the rank-based
			// button choice and overrides it by hiding all three buttons, both tap prompts, the
			// count and the XP button.
			if (!m_HeroInfoPage.isTeamPage)
			{
				HeroWeaponTap.SetActive(false);
				HeroArmorTap.SetActive(false);

				HeroCanUpgradeButton.SetActive(false);
				HeroNoUpgradeButton.SetActive(false);
				HeroCanSellButton.SetActive(false);

				// Disabling the Button component stops it from reacting to clicks, so an empty
				// slot cannot open a detail popup.
				if (Now_MemberInfo.GetEquipment (0) == null)
				{
					if(m_WeaponButton != null)
					{
						m_WeaponButton.enabled = false;
					}
					if(m_EquipWeaponIcon != null)
					{
						m_EquipWeaponIcon.SetActive(false);
					}
				}
				else
				{
					if(m_WeaponButton != null)
						{
						m_WeaponButton.enabled = true;
					}
					if(m_EquipWeaponIcon != null)
					{
						m_EquipWeaponIcon.SetActive(true);
					}
				}

				if (Now_MemberInfo.GetEquipment (1) == null)
				{
					if(m_ArmorButton != null)
					{
						m_ArmorButton.enabled = false;
					}
					if(m_EquipArmorIcon != null)
					{
						m_EquipArmorIcon.SetActive(false);
					}
				}
				else
				{
					if(m_ArmorButton != null)
					{
						m_ArmorButton.enabled = true;
					}
					if(m_EquipArmorIcon != null)
					{
						m_EquipArmorIcon.SetActive(true);
					}
				}

				// The count display is only relevant on the team page.
				if(m_HeroCountObj != null)
				{
					m_HeroCountObj.SetActive(false);
				}

				if(m_XpUpButtonObject != null)
				{
					m_XpUpButtonObject.SetActive(false);
				}
			}



		}

		/// <summary>
		/// Fills m_HeroParameters with base, equipment and total stats. HP, ATK and AP are floored
		/// at 1, and DEF at 0. For example, EquippedHP -20 stores $EQHP as 1.
		/// </summary>
		protected override void FillInParameter()
		{
			m_HeroParameters["$HP"]=(float)Mathf.Max(Now_MemberInfo.HP, 1);
			m_HeroParameters["$DEF"]=(float)Mathf.Max(Now_MemberInfo.Defense, 0);
			m_HeroParameters["$ATK"]=(float)Mathf.Max(Now_MemberInfo.Attack, 1);
			m_HeroParameters["$AP"]=(float)Mathf.Max(Now_MemberInfo.AbilityPoint, 1);

			m_HeroParameters["$EQHP"]=(float)Mathf.Max(Now_MemberInfo.EquippedHP, 1);
			m_HeroParameters["$EQDEF"]=(float)Mathf.Max(Now_MemberInfo.EquippedDefense, 0);
			m_HeroParameters["$EQATK"]=(float)Mathf.Max(Now_MemberInfo.EquippedAttack, 1);
			m_HeroParameters["$EQAP"]=(float)Mathf.Max(Now_MemberInfo.EquippedAbilityPoint, 1);

			// Totals use the unclamped values, so a negative bonus still lowers them. For example,
			// HP 100 plus EquippedHP -20 gives $MAXHP 80.
			int maxHP = Now_MemberInfo.HP + Now_MemberInfo.EquippedHP;
			int maxDEF = Now_MemberInfo.Defense + Now_MemberInfo.EquippedDefense;
			int maxAP = Now_MemberInfo.AbilityPoint + Now_MemberInfo.EquippedAbilityPoint;
			int maxATK = Now_MemberInfo.Attack + Now_MemberInfo.EquippedAttack;

			m_HeroParameters["$MAXHP"]=(float)Mathf.Max(maxHP, 1);
			m_HeroParameters["$MAXDEF"]=(float)Mathf.Max(maxDEF, 0);
			m_HeroParameters["$MAXATK"]=(float)Mathf.Max(maxATK, 1);
			m_HeroParameters["$MAXAP"]=(float)Mathf.Max(maxAP, 1);

		}

		/// <summary>
		/// 初期状態のアイテムを保存する
		/// </summary>
		/// <param name="memberInfo">Member info.</param>
		private void GetOriginalEquip(TeamInfo.MemberInfo memberInfo){

			// Copies all three slots, including slot 2, which this view never displays.
			for (int i = 0; i < 3; i++) {

				Old_Equipment [i] = memberInfo.GetEquipment (i);
			}

		}

		/// <summary>
		/// 現在装備が変更されたかどうかを持つ boolean
		/// </summary>
		/// <returns><c>true</c>, if change equip was ised, <c>false</c> otherwise.</returns>
		public bool IsChangeEquip(){

			// Compares each slot with its snapshot using != and returns true at the first
			// difference. If all three match, it returns false.
			for (int i = 0; i < 3; i++) {

				if (Now_MemberInfo.GetEquipment (i) != Old_Equipment [i]) {

					return true;
				}
			}

			return false;
		}

		#region OnButtonClick

		public void OnWeaponButtonClick()
		{
			// On the team page this pushes Equip_Info with positional data: slot index 0, the
			// member, the current item (null when empty) and the active team index. Outside the
			// team page it only shows a detail popup for an equipped item.
			if (m_HeroInfoPage.isTeamPage)
			{
				ArrayList data = new ArrayList();
				data.Add((int)0);
				data.Add(Now_MemberInfo);
				data.Add(Now_MemberInfo.GetEquipment(0));
				data.Add(TeamSystem.Instance.ActiveTeamIndex);

				// Set before the push, so the next and previous buttons ignore input while the
				// equipment page is up.
				m_IsEquipmentPageOpened = true;
				m_HeroInfoPage.PageSystem.PushPage("Equip_Info", "Equip_Info", false, data);
			}
			else
			{
				if (Now_MemberInfo.GetEquipment (0) != null && m_RewardItemDetail != null) {
					m_RewardItemDetail.ShowRewardItemDetail (Now_MemberInfo.GetEquipment (0));
				}
			}
		}

		public void OnArmorButtonClick()
		{
			// Same as OnWeaponButtonClick, but for slot index 1.
			if (m_HeroInfoPage.isTeamPage)
			{
				ArrayList data = new ArrayList();
				data.Add((int)1);
				data.Add(Now_MemberInfo);
				data.Add(Now_MemberInfo.GetEquipment(1));
				data.Add(TeamSystem.Instance.ActiveTeamIndex);

				m_IsEquipmentPageOpened = true;
				m_HeroInfoPage.PageSystem.PushPage("Equip_Info", "Equip_Info", false, data);
			}
			else
			{
				if (Now_MemberInfo.GetEquipment (1) != null && m_RewardItemDetail != null) {
					m_RewardItemDetail.ShowRewardItemDetail (Now_MemberInfo.GetEquipment (1));
				}
			}
		}

		/// <summary>
		/// While this page is the centre page, the weapon button carries a UIButtonID named
		/// "ui_button_weapon" that is registered with UIPageManager. Otherwise the ID is
		/// unregistered and destroyed. The existence check prevents adding or removing it twice.
		/// </summary>
		public void SetIsCenterPage(bool isCenterPage)
		{
			if (m_WeaponButtonObject != null)
			{
				UIButtonID buttonID = m_WeaponButtonObject.GetComponent<UIButtonID>();
				if (isCenterPage && null == buttonID)
				{
					buttonID = m_WeaponButtonObject.AddComponent<UIButtonID>();
					buttonID.ButtonID = "ui_button_weapon";
					UIPageManager.Instance.RegisterUIButtonID(buttonID);
				}
				else if (!isCenterPage && null != buttonID)
				{
					UIPageManager.UnRegisterUIButtonID(buttonID);
					Destroy(buttonID);
				}
			}
		}

		public void ShowHeroUpgradePage()
		{
			// If equipment changed, the GUIDs of slots 0 and 1 are sent (0 for an empty slot), and
			// the upgrade page opens only after the server replies successfully. Otherwise it
			// opens immediately.
			if (IsChangeEquip()) {

				ServerConnection serverConnection;
				List<ulong> GUIDList = new List<ulong>();

				for(int i = 0; i < 2; i++){

					if (Now_MemberInfo.GetEquipment (i) == null) {
						GUIDList.Add (0);

					} else {

						GUIDList.Add (Now_MemberInfo.GetEquipment (i).GUID);
					}
				}


				// If CreateServerConnectionUI returns null, no handlers are attached and the
				// upgrade page is never opened.
				serverConnection = ServerConnection.CreateServerConnectionUI(new RequestTeamHeroState(TeamSystem.Instance.ActiveTeamIndex, Now_MemberInfo, GUIDList), null, true);
				if (serverConnection != null)
				{
					int retry_counter = 0;

					// Connection failures are retried only for errorID ≤ 0. Timeouts are retried
					// twice: the counter reaches 1 and 2 (retry), then 3 (stop).
					serverConnection.CanConnectionFailedRetryHandler = delegate(int errorID)
					{
						return errorID <= 0;
					};
					serverConnection.CanTimeOutRetryHandler = delegate()
					{
						retry_counter++;
						return retry_counter < 3;
					};
					serverConnection.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
					{					
						messageboxOption.heading = string.Empty;
					};

					// Runs only after the equipment change has been saved.
					serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{

						// ClassList is indexed with Rank only when Rank < Count, so a member at the
						// last class skips the upgrade page setup.
						HeroClassInfo heroClass = Now_MemberInfo.Info.Rank < Now_MemberInfo.Info.ClassList.Count ? BagSystem.Instance.BagInfoObject.GetCachedHeroClassInfoByContentID(Now_MemberInfo.Info.ClassList[Now_MemberInfo.Info.Rank]) : null;
						if (HeroUpgradePage != null && Now_MemberInfo.Info.Rank < Now_MemberInfo.Info.ClassList.Count && heroClass != null) {
							HeroUpgradePage.InitHeroInfo (Now_MemberInfo.Info, heroClass);
							HeroUpgradePage.CancelUpgradeHandler += delegate() {
								this.gameObject.SetActive (true);
								// On cancel the snapshot is retaken, so the just-saved equipment
								// no longer counts as a change.
								GetOriginalEquip(Now_MemberInfo);
								m_HeroInfoPage.SetFunctionBar();

							};
						}

						// The upgrade page is shown and this view hidden even when class setup
						// above was skipped.
						HeroUpgradePage.gameObject.SetActive (true);
						this.gameObject.SetActive (false);

						AnalyticsManager.SendActionEvent(AnalyticsManager.ActionEquipEventName);

					};




				}


			} else {

				// Same page setup as the success handler, but with nothing saved, so the cancel
				// handler leaves the snapshot alone.
				HeroClassInfo heroClass = Now_MemberInfo.Info.Rank < Now_MemberInfo.Info.ClassList.Count ? BagSystem.Instance.BagInfoObject.GetCachedHeroClassInfoByContentID(Now_MemberInfo.Info.ClassList[Now_MemberInfo.Info.Rank]) : null;
				if (HeroUpgradePage != null && Now_MemberInfo.Info.Rank < Now_MemberInfo.Info.ClassList.Count && heroClass != null) {
					HeroUpgradePage.InitHeroInfo (Now_MemberInfo.Info, heroClass);
					HeroUpgradePage.CancelUpgradeHandler += delegate() {
						this.gameObject.SetActive (true);
						m_HeroInfoPage.SetFunctionBar();

					};
				}


				HeroUpgradePage.gameObject.SetActive (true);
				this.gameObject.SetActive (false);

			}

		}

		public void ShowUseExperiencePage()
		{
			// Uses the hero and class data held by the base view. Nothing happens if the page is
			// not assigned.
			if (HeroUseExperiencePage != null) {
				HeroUseExperiencePage.InitHeroInfo (m_HeroInfo, m_ClassInfo);
				HeroUseExperiencePage.CancelActionHandler += delegate() {
					this.gameObject.SetActive (true);
					m_HeroInfoPage.SetFunctionBar();

				};
				HeroUseExperiencePage.gameObject.SetActive (true);
				this.gameObject.SetActive (false);
			}

		}

		public void ShowSellMessageBox(){


			// With at least one spare copy, a yes/no box is shown; SetSellContent fills it and
			// "yes" calls SellHero. With none, a popup message is shown instead.
			if (Now_MemberInfo.Info.Count > 0) {
				UIUtility.ShowYesNoPage ("id_hero_sell_title", string.Empty, "HeroSellContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, () => {
					SellHero();}, null, (messageBoxComponent) =>{
					SetSellContent(messageBoxComponent);});
			} else {
				// Reuses any TextPopEffectComponent already in the scene. Otherwise the TextOut
				// prefab is instantiated under this view at local origin and unit scale.
				TextPopEffectComponent textOut = FindObjectOfType<TextPopEffectComponent> ();
				if (textOut == null) {
					textOut = Instantiate (TextOut) as TextPopEffectComponent;
					GameObject playerInformationObj = textOut.gameObject;
					playerInformationObj.transform.SetParent (this.transform);
					playerInformationObj.transform.localScale = Vector3.one;
					playerInformationObj.transform.localPosition = Vector3.zero;
				}

				textOut.SetText (SSLocalization.Instance.GetString ("id_text_out_noherocount"));


				return; 

			}

		}

		private void SetSellContent (MessageBoxComponent messageBoxComponent){

			// Hands the hero info to the HeroSellContentView on the message box's content object.
			HeroSellContentView sellContent = messageBoxComponent.GetContentGameObject ().GetComponent<HeroSellContentView> ();
			sellContent.Init (Now_MemberInfo.Info);
		}

		public void SellHero()
		{
			// The count is checked again, since SellHero is public and may be reached without the
			// dialog.
			if (Now_MemberInfo.Info.Count > 0) {

				ServerConnection serverConnection;

				// Requests sale of the hero's ItemID with the same retry rules as
				// ShowHeroUpgradePage.
				serverConnection = ServerConnection.CreateServerConnectionUI(new RequestTeamSellExtraHero(Now_MemberInfo.Info.ItemID), null, true);
				if (serverConnection != null)
				{

					int retry_counter = 0;

					serverConnection.CanConnectionFailedRetryHandler = delegate(int errorID)
					{
						return errorID <= 0;
					};
					serverConnection.CanTimeOutRetryHandler = delegate()
					{
						retry_counter++;
						return retry_counter < 3;
					};
					serverConnection.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
					{					
						messageboxOption.heading = string.Empty;
					};

					serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{
						// On success it plays the sound and rewrites the count from Info.Count in
						// the "/Max" form.
						AudioManager.Instance.PlaySoundByID(1044, 1.0f);
						HeroCountText.text = string.Format ("{0}/Max", Now_MemberInfo.Info.Count);
					};

				}

			} else {
				// Same popup reuse and creation as in ShowSellMessageBox.
				TextPopEffectComponent textOut = FindObjectOfType<TextPopEffectComponent> ();
				if (textOut == null) {
					textOut = Instantiate (TextOut) as TextPopEffectComponent;
					GameObject playerInformationObj = textOut.gameObject;
					playerInformationObj.transform.SetParent (this.transform);
					playerInformationObj.transform.localScale = Vector3.one;
					playerInformationObj.transform.localPosition = Vector3.zero;
				}

				textOut.SetText (SSLocalization.Instance.GetString ("id_text_out_noherocount"));


				return; 

			}
		}

		// Next Heroボタンイベント
		public void ShowNextHero()
		{
			// Ignored while the equipment page opened from this view is up; OnEnable clears the
			// block.
			if (m_IsEquipmentPageOpened)
			{
				return;
			}
			// 登録された関数を実行
			if (null != ShowNextHeroHandler)
			{
				ShowNextHeroHandler();
			}
		}

		// Prev Heroボタンイベント
		public void ShowPreHero()
		{
			// Same block as ShowNextHero.
			if (m_IsEquipmentPageOpened)
			{
				return;
			}
			// 登録された関数を実行
			if (null != ShowPreHeroHandler)
			{
				ShowPreHeroHandler();
			}
		}

		/// <summary>
		/// Plays the named state on the page's Animator.
		/// </summary>
		public void PlayPageAnimation (string anim)
		{
			PageAnimator.Play (anim);
		}

		#endregion
	}
}
