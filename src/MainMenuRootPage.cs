/*
 * Root page that keeps the main menu's slide pages, tab bar and fixed item marker in step.
 * Reactivation is passed on to each slide page. Index changes go to all three controls.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;

	public class MainMenuRootPage : UIPage
	{
		[SerializeField]
		private FixedItemPosition m_FixedItemPosition = null;
		[SerializeField]
		private SendSlideMessage m_SendSlideMessage = null;
		[SerializeField]
		private MainPagesTab m_MainPagesTab = null;

		public override void ReActivePage()
		{
			base.ReActivePage();
			// Every entry in PageList is expected to carry a UIPage component.
			for (int i = 0; i < m_SendSlideMessage.PageList.Count; i++)
			{
				m_SendSlideMessage.PageList[i].GetComponent<UIPage>().ReActivePage();
			}
		}

		public GameObject GetCurrentPageItem()
		{
			if (m_SendSlideMessage != null)
			{
				return m_SendSlideMessage.CurrentUIItem;
			}
			return null;
		}

		public int GetCurrentPageItemIndex()
		{
			if (m_SendSlideMessage != null)
			{
				return m_SendSlideMessage.CurrentUIItemIndex;
			}
			// Returns -1 when no slide controller is assigned.
			return -1;
		}
		
		/// <summary>
		/// Moves the tab, the fixed item and the slide pages to the same index.
		/// </summary>
		public void SetCurrentPageIndex(int index)
		{
			if (m_MainPagesTab != null)
			{
				m_MainPagesTab.ChangeTargetPosition(index);
			}
			if (m_FixedItemPosition != null)
			{
				m_FixedItemPosition.ChangeTargetPosition(index);
			}
			if (m_SendSlideMessage != null)
			{
				m_SendSlideMessage.ChangeTargetPosition(index);
			}
		}
	}
}
