/*
 * Shows a story page that plays an in-animation on init and builds a one-button function bar whose
 * back button plays the out-animation and pops the page after the default delay.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public class StoryPage : UIPage
	{
		#region Serializable fields
		[SerializeField]
		private	FunctionBar				m_FunctionBarTemplate;
		[SerializeField]
		private Animator					m_PageInAnimator;
		#endregion

		#region Private fields
		private FunctionBar				m_FunctionBarController;
		#endregion

		#region UIPage methods
		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);

			if(m_PageInAnimator != null)
				m_PageInAnimator.Play("StaDiffReadyInfoAniTop");

			SetFunctionBar();
		}
		#endregion

		#region Private Method
		private void OnBackButtonClick()
		{
			if(m_PageInAnimator != null)
				m_PageInAnimator.Play("StaDiffReadyInfoAniDown");

			StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
		}
		/// <summary>
		/// Waits so the out-animation can run, then calls the parameterless PopLastPage overload to
		/// remove the page.
		/// </summary>
		IEnumerator PopLastPage (float waitSecond)
		{
			yield return new WaitForSeconds (waitSecond);
			
			PopLastPage ();
		}
		#region FunctionBar
		private void SetFunctionBar()
		{
			// The template is cloned on each init and parented with worldPositionStays false, so
			// it lays out in this page's local space.
			m_FunctionBarController = Instantiate(m_FunctionBarTemplate) as FunctionBar;

			if(m_FunctionBarController != null)
			{
				m_FunctionBarController.transform.SetParent(this.transform, false);
				m_FunctionBarController.transform.localScale = Vector3.one;

				m_FunctionBarController.SetOneButtonLayout();

				//Back
				m_FunctionBarController.SetButtonByIndex(0, 
					"id_functionbar_back", 
					SpriteManager.FunctionBarBackSprite, 
					SpriteManager.FunctionBarBackGraySprite, 
					OnBackButtonClick);
			}
		}
		#endregion
		#endregion
	}
}
