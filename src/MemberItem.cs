/*
 * Shows one team member's portrait, class icon, rank and level in a slot, and on click opens a
 * hero info page on the "Content" page system. InitTeamSlotItem stores the member and fills the
 * visuals. OnButtonClicked packs the member, the active team index, a team-page flag and the
 * team's filled members into an ArrayList, in the same order that MemberListPage.InitPageContent
 * casts them back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class MemberItem : MonoBehaviour
	{
		public TeamInfo.MemberInfo MemberInfo { get; private set; }
		public TeamPage TeamUI;
		public int TeamSlotID;

		[SerializeField]
		Image Potrait;
		[SerializeField]
		Image Class;
		[SerializeField]
		Text m_HeroRankText;
		[SerializeField]
		Text m_HeroLevelText;

		public void InitTeamSlotItem(TeamInfo.MemberInfo memberInfo)
		{
			MemberInfo = memberInfo;

			// A null member, or one with no current class, is still stored, but the old images and
			// texts stay on screen.
			if(MemberInfo != null && MemberInfo.CurrentClassInfo != null)
			{
				if(Potrait != null && Class != null)
				{
					ContentResLoadManager.Instance.LoadImage(MemberInfo.CurrentClassInfo.TeamImageName, Potrait);
					ContentResLoadManager.Instance.LoadImage(MemberInfo.CurrentClassInfo.ItemImageName, Class);
				}

				if(m_HeroRankText != null && m_HeroLevelText != null)
				{
					m_HeroRankText.text = memberInfo.Info.Rank.ToString();
					m_HeroLevelText.text = memberInfo.Info.Level.ToString();
				}
			}
		}

		public ulong GetHeroItemID()
		{
			// Returns 0 when no member is assigned.
			return (MemberInfo != null ? MemberInfo.Info.GUID : 0);
		}
		
		public void OnButtonClicked()
		{
			UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("Content");
			if (pageSystem != null)
			{
				UIPageManager.Instance.UIEventSystem.enabled = false;
				System.Collections.ArrayList content = new System.Collections.ArrayList();
				content.Add(MemberInfo);
				content.Add(TeamSystem.Instance.ActiveTeamIndex);
				// The third entry is true only when this item has a TeamPage set.
				content.Add(TeamUI != null);
				
				int ActiveTeamIndex = TeamSystem.Instance.ActiveTeamIndex;
				if(ActiveTeamIndex >= 0 && ActiveTeamIndex < TeamSystem.Instance.TeamList.Count)
				{
					TeamInfo TeamInfo = TeamSystem.Instance.TeamList[ActiveTeamIndex];
					// Null slots are dropped, so the receiving page gets only filled members.
					content.Add(TeamInfo.TeamMemberList.FindAll(m => m != null));
					pageSystem.PushPage("HeroInfoPage", "HeroInfoPage", false, content);
				}
			}
		}
	}
}
