/*
 * Story video page with the same animated entry and back-button function bar as the other pages,
 * plus two handlers that play the gameplay or opening video through a video component found in the
 * scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace GalriVo.Inverse
{
	public class StoryVideoPage : UIPage
	{
		#region Serializable fields
		[SerializeField]
		private	FunctionBar				m_FunctionBarTemplate;
		[SerializeField]
		private Animator					m_PageInAnimator;

		#endregion

		#region Private fields
		private UMPVideoComponent	m_UMPVideoComponent;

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

		/// <summary>
		/// Lazy lookup: it searches the scene for an object named VideoPanel on each access until a
		/// component is cached, so it returns null while the panel or component is missing and
		/// later calls retry the search.
		/// </summary>
		private UMPVideoComponent UMPVideoComponent
		{
			get 
			{
				if(m_UMPVideoComponent == null)
				{
					GameObject videoPanel = GameObject.Find("VideoPanel");

					if(videoPanel != null)
					{
						m_UMPVideoComponent = videoPanel.GetComponent<UMPVideoComponent>();
					}
				}

				return m_UMPVideoComponent;
			}
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Both play handlers do nothing when no video component is found.
		/// </summary>
		public void OnPlayStoryVideo()
		{
			if(this.UMPVideoComponent != null)
			{
				this.UMPVideoComponent.Play(UMPVideoComponent.VideoSerial.GamePlay);
			}
		}

		public void OnPlayOpeningVideo()
		{
			if(this.UMPVideoComponent != null)
			{
				this.UMPVideoComponent.Play(UMPVideoComponent.VideoSerial.Opening);
			}
		}

		private void OnBackButtonClick()
		{
			if(m_PageInAnimator != null)
				m_PageInAnimator.Play("StaDiffReadyInfoAniDown");
			
			StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
		}
		IEnumerator PopLastPage (float waitSecond)
		{
			yield return new WaitForSeconds (waitSecond);
			
			PopLastPage ();
		}

		#region FunctionBar
		/// <summary>
		/// One back button wired to OnBackButtonClick, which plays the out-animation and pops the
		/// page after the default delay.
		/// </summary>
		private void SetFunctionBar()
		{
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
