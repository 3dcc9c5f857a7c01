/*
 * Runs patch download and content loading on the Content page system and shows progress. Run
 * stores a finish callback in a static field and pushes the page, and InitPageContent starts the
 * patch. Patch completion queues a fixed set of content loads, and progress events update the text
 * and bar. Load completion pops the page, calls and clears the callback and sends "Done" to the
 * login flow machine. A patch or load error shows an error box whose OK restarts from the patch
 * step.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using System.Collections;
	using UnityEngine.UI;

	/// <summary>
	/// 补丁页面：在Content页签执行补丁/资源加载
	/// </summary>
	public class PatchPage : UIPage {

		// 补丁/资源加载进度
		public LoadingBar LoadingBar;
		public Text ContentText;

		/// <summary>
		/// 完成消息回调
		/// </summary>
		protected static System.Action FinishHandle;

		/// <summary>
		/// 是否补丁模式
		/// </summary>
		public bool PatchMode = false;

		/// <summary>
		/// Counts patch timeouts. Above zero the count is appended to the message, so a count of 2
		/// shows the message followed by " (2)".
		/// </summary>
		public int PatchTimeoutCount = 0;

		/// <summary>
		/// Last status text without the timeout suffix, kept so the suffix can be applied again.
		/// </summary>
		public string OriginMessage;

		/// <summary>
		/// 补丁资源下载超时:添加补丁资源下载时间显示
		/// </summary>
		public void IncreasePatchTimeoutMessage() {
			PatchTimeoutCount++;
		}

		/// <summary>
		/// 更新补丁超时信息
		/// </summary>
		public void UpdatePatchTimeoutMessage() {
			if( PatchTimeoutCount > 0 ) {
				ContentText.text = OriginMessage + " (" + PatchTimeoutCount + ")";
			} else {
				ContentText.text = OriginMessage;
			}
		}

		public static void Run(System.Action finishHandle = null ) {
			// The callback is static, so a later Run replaces one that has not yet been called.
			FinishHandle = finishHandle;

			UIPageSystem t_UIPageSystem = UIPageManager.Instance.GetPageSystem( "Content" );
			if( null != t_UIPageSystem ) {			
				// Queueing is switched on only for this push and switched off right after it.
				t_UIPageSystem.EnableQueuedTask = true;
				t_UIPageSystem.PushPage( "PatchPage", true );
				t_UIPageSystem.EnableQueuedTask = false;
			}
		}
		
		public override void InitPageContent (ArrayList pageContent)
		{
			base.InitPageContent (pageContent);
			OnPatchGo();
		}

		/// <summary>
		/// 补丁资源下载
		/// </summary>
		protected void OnPatchGo() {
			PatchMode = true;

			if( null != ContentText ) {
				ContentText.text = SSLocalization.Instance.GetString( "id_patchpage_wait" );
				OriginMessage = ContentText.text;
				UpdatePatchTimeoutMessage();
			}

			// ContentManager.PatchGo takes the handlers added here and clears its events, so after a
			// retry a single event calls them once.
			ContentManager.Instance.notifyPatchComplete += this.onPatchInfoRequestComplete;
			ContentManager.Instance.notifyPatchError += this.OnPatchError;
			ContentManager.Instance.PatchGo();
		}

		/// <summary>
		/// 补丁资源下载完成回调
		/// </summary>
		protected void onPatchInfoRequestComplete() {
			OnLoadGo();
		}

		/// <summary>
		/// 下载 -> 加载资源
		/// </summary>
		protected void OnLoadGo() {

			ContentManager.Instance.AddLoadContent(1, 1, true);
			ContentManager.Instance.AddLoadContent(1, 2, true);
			ContentManager.Instance.AddLoadContent(1, 4, true);
			ContentManager.Instance.AddLoadContent(1, 5, true);
			ContentManager.Instance.AddLoadContent(1, 6, true);
			ContentManager.Instance.AddLoadContent(1, 22, true);
			ContentManager.Instance.AddLoadContent(2, 22, true);
			ContentManager.Instance.AddLoadContent(56, 53,true);					
			// Handlers are added after the load list is queued and before LoadGo starts loading.
			ContentManager.Instance.notifyLoadProgress += this.OnLoadProgress;
			ContentManager.Instance.notifyLoadComplete += this.OnLoadComplete;
			// Load errors share the patch error handler, so a failed load also restarts from the
			// patch step.
			ContentManager.Instance.notifyLoadError += this.OnPatchError;
			ContentManager.Instance.LoadGo(true);
		}

		/// <summary>
		/// 加载资源中...
		/// </summary>
		/// <param name="loaded">Loaded.</param>
		/// <param name="total">Total.</param>
		protected void OnLoadProgress( int loaded, int total ) {
			if( null != ContentText ) {
				ContentText.text = SSLocalization.Instance.GetString( "id_patchpage_patching" );
				OriginMessage = ContentText.text;
				UpdatePatchTimeoutMessage();
			}

			if( null != LoadingBar ) {
				LoadingBar.SetProgress(loaded, total);
			}
		}

		/// <summary>
		/// 补丁/资源加载之后的动作
		/// </summary>
		protected void OnLoadComplete() {
			// The page is popped before the callback runs, and the callback is cleared so it fires
			// once per Run.
			PageSystem.PopPage();

			if( null != FinishHandle ) {
				FinishHandle();
			}
			FinishHandle = null;
			
			PatchMode = false;

			NotifyAsyncLoadComplete();
		}

		/// <summary>
		/// 下载错误
		/// </summary>
		/// <param name="code">Code.</param>
		protected void OnPatchError( int code ) {

			UIUtility.ShowOKPage( "id_error", 

			                     "id_patch_page_patch_fail_content", 

			                     () => { 
				// Retrying restarts at the patch step, not at loading.
				OnPatchGo();
			}, 
			                     MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR ); // UIPage和Manager控制界面显示
		}

		public override void OnBackKeyClicked ()
		{
		}

		/// <summary>
		/// 游戏内容加载完成：转入Ini_fsm.Flow_title起始状态
		/// </summary>
		public void NotifyAsyncLoadComplete() {

			if( null != LoginManager.Instance.FlowControlFSM ) {
				LoginManager.Instance.FlowControlFSM.SendEvent( "Done" );
			}

		}
	}
}
