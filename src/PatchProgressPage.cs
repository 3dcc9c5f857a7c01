/*
 * Patches, then loads all content while showing the count as text. When loading ends it sends
 * "Done" to the login flow machine.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections;
	
	public class PatchProgressPage : UIPage
	{
		[SerializeField]
		private Text m_PatchProgress;			// 补丁执行进度

		//===================================
		//	初始化界面元素
		//===================================
		public override void InitPageContent (ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

			ContentManager.Instance.notifyPatchComplete += this.PatchComplete;
			ContentManager.Instance.PatchGo ();
		}

		private void PatchComplete()
		{
			// All contents are queued once the patch finishes, and LoadGo then starts loading
			// them.
			ContentManager.Instance.AddLoadAllContents (true);
			ContentManager.Instance.notifyLoadProgress += LoadProgress;
			ContentManager.Instance.notifyLoadComplete += LoadComplete;
			ContentManager.Instance.LoadGo (true);
		}

		private void LoadProgress(int loaded, int total)
		{
			if (null != m_PatchProgress)
			{
				// Shows counts such as 12 / 40.
				m_PatchProgress.text = string.Format ("{0} / {1}", loaded, total);
			}
		}

		private void LoadComplete()
		{
			//关掉流程再次进入源流程控制
			if (null != LoginManager.Instance.FlowControlFSM)
			{
				LoginManager.Instance.FlowControlFSM.SendEvent ("Done");
			}
		}
	}
}
