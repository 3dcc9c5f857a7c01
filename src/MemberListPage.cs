/*
 * Shows one hero out of a list in a swipeable detail view, using three recycled MemberDetailView
 * instances as the previous, centre and next slots around the current index. InitPageContent
 * unpacks the page content, builds the three views and fills them around the selected hero.
 * ChangeNextHero and ChangePreHero rotate the array and refill only the slot that scrolled off.
 * When the centre view reports changed equipment on a team page, the equipment is first sent to
 * the server, and the swipe or page pop runs only in the success callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MemberListPage : UIPage
	{
		List<TeamInfo.MemberInfo> MemberList = new List<TeamInfo.MemberInfo>();

		[SerializeField]
		MemberDetailView[] m_MovePage = new MemberDetailView[3];
		[SerializeField]
		FunctionBar FunctionBarTemplate;
		FunctionBar FunctionBarController;
		int TeamIndex;
		public bool isTeamPage;
		TeamInfo.MemberInfo m_MemberInfo;
		/// <summary>
		/// Last skill tab chosen in any view. It is applied to the incoming view, so the tab stays
		/// the same across swipes.
		/// </summary>
		public BaseHeroDetailView.SkillDescriptionType NowSKillType = BaseHeroDetailView.SkillDescriptionType.ActiveSkill;

		Animator PlayerInfoAni;
		/// <summary>
		/// Index into MemberList of the hero in the centre slot.
		/// </summary>
		int NowHeroIndex;
		[SerializeField]
		GameObject HeroMovePageTemplate;
		[SerializeField]
		GameObject HeroMovePageTarget;
		[SerializeField]
		HeroUpgradeView HeroUpgradePage;
		[SerializeField]
		HeroUseExperiencePackageView HeroUseExperiencePage;

		public override void InitPageContent(System.Collections.ArrayList pageContent)
		{
			base.InitPageContent(pageContent);
			PageSystem.RootPage.SetActive(false);

			m_MemberInfo = (TeamInfo.MemberInfo)pageContent[0];
			TeamIndex = (int)pageContent[1];
			isTeamPage = (bool)pageContent[2];
			// Entries are cast in a fixed order: 0 member, 1 team index, 2 team-page flag, 3
			// member list. Any other layout throws InvalidCastException.
			MemberList = (List<TeamInfo.MemberInfo>)pageContent[3];

			gameObject.GetComponent<Animator>().Play("StaDiffReadyInfoAniTop");
			// Finds a scene object by name and plays its "Out" state. PopLastPage plays "IN" on it
			// when this page closes.
			PlayerInfoAni = GameObject.Find("PlayerInfoNew").GetComponent<Animator>();
			PlayerInfoAni.Play("Out");

			for (int i = 0; i < 3; i++)
			{
				// Each view is built from the template under HeroMovePageTarget with unit scale
				// and zero local position. All three share the same upgrade and experience views
				// and report swipes and skill-tab changes back to this page.
				GameObject MemberDetailObject = Instantiate(HeroMovePageTemplate);
				if (MemberDetailObject != null)
				{
					MemberDetailObject.transform.SetParent(HeroMovePageTarget.transform);
					MemberDetailObject.transform.localScale = Vector3.one;
					MemberDetailObject.transform.localPosition = Vector3.zero;
					m_MovePage[i] = MemberDetailObject.GetComponent<MemberDetailView>();

					if (m_MovePage[i] != null)
					{
						m_MovePage[i].HeroUpgradePage = HeroUpgradePage;
						m_MovePage[i].HeroUseExperiencePage = HeroUseExperiencePage;
						m_MovePage[i].ShowNextHeroHandler += ChangeNextHero;
						m_MovePage[i].ShowPreHeroHandler += ChangePreHero;
						m_MovePage[i].SkillDescriptionSwitchHandler += delegate(BaseHeroDetailView.SkillDescriptionType skillType)
						{
							NowSKillType = skillType;
						};
					}
				}
			}

			// If the member's GUID is not in the list, NowHeroIndex keeps its prior value, which
			// is 0 on a fresh page.
			for (int i = 0; i < MemberList.Count; i++)
			{
				if (m_MemberInfo.GUID == MemberList[i].GUID)
				{
					NowHeroIndex = i;
					break;
				}
			}
			// Adding Count keeps the dividend non-negative, because C# % takes the dividend's
			// sign. With 4 members and NowHeroIndex 0, the slots get (0-1+4)%4 = 3, then 0, then
			// 1. MemberList needs at least one member, since Count is the divisor.
			m_MovePage[0].InitHeroInfo(MemberList[(NowHeroIndex - 1 + MemberList.Count) % MemberList.Count]);
			m_MovePage[0].PlayPageAnimation("HeroInfoPageIdle0");
			m_MovePage[0].SetIsCenterPage(false);
			
			m_MovePage[1].InitHeroInfo(MemberList[(NowHeroIndex + MemberList.Count) % MemberList.Count]);
			m_MovePage[1].PlayPageAnimation("HeroInfoPageIdle1");
			m_MovePage[1].SetIsCenterPage(true);
			
			m_MovePage[2].InitHeroInfo(MemberList[(NowHeroIndex + 1 + MemberList.Count) % MemberList.Count]);
			m_MovePage[2].PlayPageAnimation("HeroInfoPageIdle2");
			m_MovePage[2].SetIsCenterPage(false);
			SetFunctionBar();
		}

		public void ChangeNextHero()
		{
			// Input stays blocked until WaitForChangePage re-enables it after the slide animation.
			UIPageManager.Instance.UIEventSystem.enabled = false;
			// On a team page, changed equipment must be accepted by the server before the swipe
			// runs. Otherwise the swipe runs at once.
			if (m_MovePage[1].IsChangeEquip() && isTeamPage)
			{

				// Two equipment GUIDs for the current hero, with 0 marking an empty slot.
				List<ulong> itemsGUID = new List<ulong>();
				for (int i = 0; i < 2; i++)
				{
					if (MemberList[NowHeroIndex].GetEquipment(i) == null)
					{
						itemsGUID.Add(0);
					}
					else
					{
						itemsGUID.Add(MemberList[NowHeroIndex].GetEquipment(i).GUID);
					}
				}
				ServerConnection serverConn = ServerConnection.CreateServerConnectionUI(new RequestTeamHeroState(TeamIndex, MemberList[NowHeroIndex], itemsGUID));
				
				if(serverConn != null)
				{
					int retry_counter = 0;

					// Connection failures are retried only for error IDs of zero or below.
					serverConn.CanConnectionFailedRetryHandler = delegate(int errorID)
					{
						return (errorID <= 0);
					};
					
					// The counter is captured per request, so the first two timeouts retry and the
					// third returns false.
					serverConn.CanTimeOutRetryHandler = delegate()
					{
						retry_counter++;
						return (retry_counter < 3);
					};

					serverConn.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
					{
						messageboxOption.heading = string.Empty;
					};



					serverConn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{

						// All three views are refilled from MemberList before rotating, so they
						// show the data after the server update.
						m_MovePage[2].SwitchSkillDescription(NowSKillType);

						m_MovePage[0].InitHeroInfo(MemberList[(NowHeroIndex - 1 + MemberList.Count) % MemberList.Count]);
						m_MovePage[1].InitHeroInfo(MemberList[(NowHeroIndex + MemberList.Count) % MemberList.Count]);
						m_MovePage[2].InitHeroInfo(MemberList[(NowHeroIndex + 1 + MemberList.Count) % MemberList.Count]);

						m_MovePage[0].PlayPageAnimation("HeroInfoPageIdle2");
						m_MovePage[1].PlayPageAnimation("HeroInfoPageLOut");
						m_MovePage[2].PlayPageAnimation("HeroInfoPageRIn");

						MemberDetailView TempInfo = m_MovePage[0];
						m_MovePage[0] = m_MovePage[1];
						m_MovePage[1] = m_MovePage[2];
						m_MovePage[2] = TempInfo;
						SetCenterPageFlags();
						NowHeroIndex = (NowHeroIndex + 1 + MemberList.Count) % MemberList.Count;
						m_MovePage[2].InitHeroInfo(MemberList[(NowHeroIndex + 1 + MemberList.Count) % MemberList.Count]);


						StartCoroutine(WaitForChangePage(0.3f));
					};

				}
			}
			else
			{
				// The incoming right view takes the current skill tab before it slides to the
				// centre.
				m_MovePage[2].SwitchSkillDescription(NowSKillType);
				
				m_MovePage[0].PlayPageAnimation("HeroInfoPageIdle2");
				m_MovePage[1].PlayPageAnimation("HeroInfoPageLOut");
				m_MovePage[2].PlayPageAnimation("HeroInfoPageRIn");
				
				// Rotates left: the old centre becomes slot 0 and the old right becomes the
				// centre. The old left view is recycled as the new right.
				MemberDetailView TempInfo = m_MovePage[0];
				m_MovePage[0] = m_MovePage[1];
				m_MovePage[1] = m_MovePage[2];
				m_MovePage[2] = TempInfo;

				// The centre flags are updated after rotating.
				SetCenterPageFlags();

				// With 4 members and NowHeroIndex 3, the index wraps to (3+1+4)%4 = 0 and the
				// recycled right view gets member 1.
				NowHeroIndex = (NowHeroIndex + 1 + MemberList.Count) % MemberList.Count;
				m_MovePage[2].InitHeroInfo(MemberList[(NowHeroIndex + 1 + MemberList.Count) % MemberList.Count]);
				
				StartCoroutine(WaitForChangePage(0.3f));
			}
		}

		/// <summary>
		/// Marks the middle view as the centre page after the views rotate.
		/// </summary>
		private void SetCenterPageFlags()
		{
			m_MovePage[0].SetIsCenterPage(false);
			m_MovePage[1].SetIsCenterPage(true);
			m_MovePage[2].SetIsCenterPage(false);
		}

		public void ChangePreHero()
		{
			UIPageManager.Instance.UIEventSystem.enabled = false;
			if (m_MovePage[1].IsChangeEquip() && isTeamPage)
			{
				List<ulong> itemsGUID = new List<ulong>();
				for (int i = 0; i < 2; i++)
				{
					if (MemberList[NowHeroIndex].GetEquipment(i) == null)
					{
						itemsGUID.Add(0);
					}
					else
					{
						itemsGUID.Add(MemberList[NowHeroIndex].GetEquipment(i).GUID);
					}
				}
				ServerConnection serverConn = ServerConnection.CreateServerConnectionUI(new RequestTeamHeroState(TeamIndex, MemberList[NowHeroIndex], itemsGUID));
				if(serverConn != null)
				{
					int retry_counter = 0;
					
					serverConn.CanConnectionFailedRetryHandler = delegate(int errorID)
					{
						return (errorID <= 0);
					};
					
					serverConn.CanTimeOutRetryHandler = delegate()
					{
						retry_counter++;
						return (retry_counter < 3);
					};

					serverConn.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
					{
						messageboxOption.heading = string.Empty;
					};



					serverConn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{

						m_MovePage[0].SwitchSkillDescription(NowSKillType);

						m_MovePage[0].InitHeroInfo(MemberList[(NowHeroIndex - 1 + MemberList.Count) % MemberList.Count]);
						m_MovePage[1].InitHeroInfo(MemberList[(NowHeroIndex + MemberList.Count) % MemberList.Count]);
						m_MovePage[2].InitHeroInfo(MemberList[(NowHeroIndex + 1 + MemberList.Count) % MemberList.Count]);

						m_MovePage[2].PlayPageAnimation("HeroInfoPageIdle0");
						m_MovePage[1].PlayPageAnimation("HeroInfoPageROut");
						m_MovePage[0].PlayPageAnimation("HeroInfoPageLIn");

						MemberDetailView TempInfo = m_MovePage[2];
						m_MovePage[2] = m_MovePage[1];
						m_MovePage[1] = m_MovePage[0];
						m_MovePage[0] = TempInfo;
						SetCenterPageFlags();
						NowHeroIndex = (NowHeroIndex - 1 + MemberList.Count) % MemberList.Count;
						m_MovePage[0].InitHeroInfo(MemberList[(NowHeroIndex - 1 + MemberList.Count) % MemberList.Count]);



						StartCoroutine(WaitForChangePage(0.3f));
					};
				}
			}
			else
			{
				// In this direction the left view moves to the centre, so it receives the skill
				// tab.
				m_MovePage[0].SwitchSkillDescription(NowSKillType);
				
				m_MovePage[2].PlayPageAnimation("HeroInfoPageIdle0");
				m_MovePage[1].PlayPageAnimation("HeroInfoPageROut");
				m_MovePage[0].PlayPageAnimation("HeroInfoPageLIn");
				
				// Rotates right: the old centre moves to slot 2 and the old left becomes the
				// centre. The old right view is recycled as the new left.
				MemberDetailView TempInfo = m_MovePage[2];
				m_MovePage[2] = m_MovePage[1];
				m_MovePage[1] = m_MovePage[0];
				m_MovePage[0] = TempInfo;

				SetCenterPageFlags();

				// With 4 members and NowHeroIndex 0, the index wraps to 3 and the recycled left
				// view gets member 2.
				NowHeroIndex = (NowHeroIndex - 1 + MemberList.Count) % MemberList.Count;
				m_MovePage[0].InitHeroInfo(MemberList[(NowHeroIndex - 1 + MemberList.Count) % MemberList.Count]);
				
				StartCoroutine(WaitForChangePage(0.3f));
			}
			
		}

		public IEnumerator WaitForChangePage(float time)
		{
			yield return new WaitForSeconds(time);
			UIPageManager.Instance.UIEventSystem.enabled = true;
		}

		/// <summary>
		/// Refreshes all three views and resets each to the idle animation for its slot.
		/// </summary>
		public override void ReActivePage()
		{
			base.ReActivePage();
			m_MovePage[0].SetUpInfo();
			m_MovePage[1].SetUpInfo();
			m_MovePage[2].SetUpInfo();

			m_MovePage[0].PlayPageAnimation("HeroInfoPageIdle0");
			m_MovePage[1].PlayPageAnimation("HeroInfoPageIdle1");
			m_MovePage[2].PlayPageAnimation("HeroInfoPageIdle2");
		}

		public void OnBackButtonClick()
		{
			UIPageManager.Instance.UIEventSystem.enabled = false;
			// Leaving a team page with changed equipment waits for the server to accept it before
			// closing.
			if (m_MovePage[1].IsChangeEquip() && isTeamPage)
			{
				List<ulong> itemsGUID = new List<ulong>();
				for (int i = 0; i < 2; i++)
				{
					if (MemberList[NowHeroIndex].GetEquipment(i) == null)
					{
						itemsGUID.Add(0);
					}
					else
					{
						itemsGUID.Add(MemberList[NowHeroIndex].GetEquipment(i).GUID);
					}
				}
				ServerConnection serverConn = ServerConnection.CreateServerConnectionUI(new RequestTeamHeroState(TeamIndex, MemberList[NowHeroIndex], itemsGUID));

				if(serverConn != null)
				{
					int retry_counter = 0;
					
					serverConn.CanConnectionFailedRetryHandler = delegate(int errorID)
					{
						return (errorID <= 0);
					};
					
					serverConn.CanTimeOutRetryHandler = delegate()
					{
						retry_counter++;
						return (retry_counter < 3);
					};

					serverConn.UpdateRetryConnectionMessageHandler = delegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
					{
						messageboxOption.heading = string.Empty;
					};



					serverConn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{
						// Plays the closing animation, then pops after the page system's default
						// delay.
						gameObject.GetComponent<Animator>().Play("StaDiffReadyInfoAniDown");
						StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
					};
					
				}
			}
			else
			{
				gameObject.GetComponent<Animator>().Play("StaDiffReadyInfoAniDown");
				StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
			}
			
		}

		IEnumerator PopLastPage(float waitSecond)
		{
			yield return new WaitForSeconds(waitSecond);
			// Plays "IN" on the object that InitPageContent slid out, before the page is popped.
			PlayerInfoAni.Play("IN");
			PopLastPage();
		}
		public void SetFunctionBar()
		{
			// The bar is created once; later calls only reapply the single back-button layout.
			if (FunctionBarController == null)
			{
				FunctionBarController = Instantiate(FunctionBarTemplate);
				FunctionBarController.transform.SetParent(transform, false);
				FunctionBarController.transform.localScale = Vector3.one;
			}

			FunctionBarController.SetOneButtonLayout();
			FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
		}
	}
}
