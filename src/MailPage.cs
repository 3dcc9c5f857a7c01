/*
 * Runs the mailbox screen. The mail list is copied from the mail system and sorted newest-first by
 * SortMailByTime. An infinite scroll window renders it and calls back into SetMailItem for each
 * row. A shared delete-mode flag and a set of marked mails drive the action button, the function
 * bar and the row refresh. Opening or closing a mail fades the other rows and locks or unlocks the
 * list controls. Confirming a delete sends a server request, and the mails are removed locally
 * only after the server replies with success.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine.UI;
	using System;

	public class MailPage : UIPage
	{
		[SerializeField]
		private FunctionBar m_FunctionBarTemplate;
		[SerializeField]
		private ScrollRect m_MailItemContainterScrollRect = null;
		[SerializeField]
		private VerticalInfiniteScrollWindow m_ScrollWindow = null;
		[SerializeField]
		private GameObject m_MailItemContainer = null;
		[SerializeField]
		private Text m_MailCountText = null;
		[SerializeField]
		private Text m_ActionButtonText = null;
		[SerializeField]
		private Button m_ActionButton = null;
		[SerializeField]
		private MailContentView m_MailContentView = null;
		[SerializeField]
		private GameObject m_MailBoxBarObject = null;
		[SerializeField]
		private GameObject m_NoMailTextObject = null;
		private bool m_IsDeleteMode;
		public bool IsDeleteMode
		{
			get { return this.m_IsDeleteMode; }
		}
		/// <summary>
		/// Sorted local copy of the mail system's mails; row indexes from the scroll window index
		/// into this list.
		/// </summary>
		private List<MailInfo> m_MailInfoList = new List<MailInfo>();
		/// <summary>
		/// Mails chosen for deletion; only read mails are ever added, and it is emptied whenever
		/// delete mode ends.
		/// </summary>
		private List<MailInfo> m_MarkAsDeleteMailList = new List<MailInfo>();
		private FunctionBar m_FunctionBarController;
		private Animator m_PageInAnimator;
		void Awake()
		{
			m_PageInAnimator = this.gameObject.GetComponent<Animator>();
			m_ActionButtonText.text = SSLocalization.Instance.GetString("id_mail_Deletebutton");
		}
		
		protected override void Start()
		{
			base.Start();
			UpdateMailBox();
		}

		/// <summary>
		/// Rebuilds the list from the mail system and re-inits the scroll window; also called after
		/// a successful delete to show the remaining mails.
		/// </summary>
		private void UpdateMailBox()
		{
			m_MailInfoList.Clear();
			m_MailCountText.text = string.Format(SSLocalization.Instance.GetString("id_mail_mailcount"), MailSystem.Instance.ContainMails.Count, MailSystem.MaxMailCount);
			foreach (MailInfo mailInfo in MailSystem.Instance.ContainMails)
			{
				m_MailInfoList.Add(mailInfo);
			}
			
			//Sort
			m_MailInfoList.Sort(new SortMailByTime());

			// Listeners are cleared before one is added, so repeated rebuilds leave exactly one
			// click handler on the action button.
			UIButtonHelper btnHelper = m_ActionButton.GetComponent<UIButtonHelper>() as UIButtonHelper;
			if (btnHelper != null)
			{
				btnHelper.RemoveAllListeners();
				btnHelper.AddListener(() => { OnDeletButtonClick(); });
			}

			//UpdateScrollWindow
			m_ScrollWindow.GoToItem(0);
			m_ScrollWindow.Init(m_MailInfoList, SetMailItem);

			if (m_NoMailTextObject != null)
			{
				m_NoMailTextObject.SetActive(m_MailInfoList.Count == 0);
			}
		}

		/// <summary>
		/// Row callback handed to the scroll window; an out-of-range index or a row without a
		/// MailItem is skipped silently.
		/// </summary>
		private void SetMailItem(int i, GameObject item)
		{
			if (CommonUtility.CheckListItemValid(m_MailInfoList, i))
			{
				MailInfo info = m_MailInfoList[i];
				MailItem mailItem = item.GetComponent<MailItem>();
				if (mailItem != null)
				{
					mailItem.InitMailItem(info, this);
				}
			}
		}

		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);

			if (m_PageInAnimator != null)
			{
				m_PageInAnimator.Play("StaDiffReadyInfoAniTop");
			}
			// A new function bar is instantiated on every call, so this expects InitPageContent
			// once per page.
			SetFunctionBar();
		}

		public void OpenMailItem(GameObject mailItemObject)
		{
			AudioManager.Instance.PlaySoundByID(1056, 1f, false, false, null);
			if (m_MailBoxBarObject != null)
			{
				// Fades the mailbox bar's alpha to 0 over one second while a mail is open;
				// CloseMailItem fades it back to 1.
				iTween.ColorTo(
					m_MailBoxBarObject,
					iTween.Hash(
						"a", 0,
						"time", 1f
					)
				);
			}
			if (m_MailItemContainer != null)
			{
				MailItem[] items = m_MailItemContainer.GetComponentsInChildren<MailItem>(true);
				if (items.Length > 0)
				{
					for (int i = 0; i < items.Length; i++)
					{
						if (items[i] != null)
						{
							// The opened row and the other rows get different second arguments,
							// and every row's button is disabled so no second mail opens.
							if (items[i].gameObject == mailItemObject)
							{
								items[i].TweenBackgroundAlpha(0f, 0f, null, String.Empty);
							}
							else
							{
								items[i].TweenBackgroundAlpha(0f, 0.3f, null, String.Empty);
							}
							items[i].EnableMailItemButton(false);
						}
					}
				}
			}
			// Locks scrolling and the action button until CloseMailItem unlocks them.
			EnableButtons(false);
		}

		public void CloseMailItem(GameObject mailItemObject)
		{
			if (m_MailBoxBarObject != null)
			{
				iTween.ColorTo(
					m_MailBoxBarObject,
					iTween.Hash(
						"a", 1f,
						"time", 1f
					)
				);
			}
			if (m_MailItemContainer != null)
			{
				MailItem[] items = m_MailItemContainer.GetComponentsInChildren<MailItem>(true);
				if (items.Length > 0)
				{
					for (int i = 0; i < items.Length; i++)
					{
						if (items[i] != null)
						{
							if (items[i].gameObject == mailItemObject)
							{ 
								// Only the row being closed passes this page and the name of
								// CloseMailContentView to its tween, the method that deactivates
								// the content view.
								items[i].TweenBackgroundAlpha(1f, 0f, this.gameObject, "CloseMailContentView");
							}
							else
							{
								items[i].TweenBackgroundAlpha(1f, 1f, null, String.Empty);
							}
							items[i].EnableMailItemButton(true);
						}
					}
				}
			}
			EnableButtons(true);
		}

		private void EnableButtons(bool enable)
		{
			if (m_MailItemContainterScrollRect != null)
			{
				m_MailItemContainterScrollRect.enabled = enable;
			}
			if (m_ScrollWindow != null)
			{
				m_ScrollWindow.enabled = enable;
			}
			if (m_ActionButton != null)
			{
				m_ActionButton.enabled = enable;
			}
		}

		public void CloseMailContentView()
		{
			if (m_MailContentView != null)
			{
				m_MailContentView.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// A null callback restores OnBackButtonClick as the left button's action.
		/// </summary>
		public void SetFunctionBarLeftButtonCallback(Action callback)
		{
			if(m_FunctionBarController != null)
			{
				m_FunctionBarController.RemoveButtonCallbackByIndex(0);
				m_FunctionBarController.SetButtonCallbackByIndex(0, callback != null ? callback : OnBackButtonClick);
			}
		}
		
		/// <summary>
		/// In delete mode the back button only leaves delete mode: it clears the marks, redraws the
		/// rows and restores the button label. Otherwise it plays the exit animation and pops the
		/// page after the default delay.
		/// </summary>
		public void OnBackButtonClick()
		{
			if (m_IsDeleteMode)
			{
				if (m_FunctionBarController != null)
				{
					m_FunctionBarController.SetOneButtonLayout();
				}

				m_IsDeleteMode = false;
				m_MarkAsDeleteMailList.Clear();

				if(m_ScrollWindow != null)
				{
					m_ScrollWindow.UpdateData(m_MailInfoList);
				}
				if (m_ActionButtonText != null)
				{
					m_ActionButtonText.text = SSLocalization.Instance.GetString("id_mail_Deletebutton");
				}
			}
			else
			{
				if (m_PageInAnimator != null)
				{
					m_PageInAnimator.Play("StaDiffReadyInfoAniDown");
				}
				StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
			}
		}

		/// <summary>
		/// Waits so the exit animation can play, then calls the parameterless PopLastPage.
		/// </summary>
		private IEnumerator PopLastPage(float waitSecond)
		{
			yield return new WaitForSeconds(waitSecond);
			PopLastPage();
		}
		
		private void SetFunctionBar()
		{
			m_FunctionBarController = Instantiate<FunctionBar>(m_FunctionBarTemplate);
			if(m_FunctionBarController != null)
			{
				m_FunctionBarController.transform.SetParent(this.transform, false);
				m_FunctionBarController.transform.localScale = Vector3.one;
				m_FunctionBarController.SetOneButtonLayout();
				m_FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
			}
		}

		/// <summary>
		/// The first press enters delete mode and shows a confirm button that stays disabled until
		/// something is marked. Each later press marks every read mail.
		/// </summary>
		public void OnDeletButtonClick()
		{
			if (m_IsDeleteMode)
			{
				SelectIsRead();
			}
			else
			{
				m_ActionButtonText.text = SSLocalization.Instance.GetString("id_mail_Selectbutton");
				if (m_FunctionBarController != null)
				{
					m_FunctionBarController.SetTwoButtonLayout();
					m_FunctionBarController.SetButtonByIndex(1, "id_confirm", SpriteManager.FunctionBarConfirmSprite, SpriteManager.FunctionBarConfirmGraySprite, DeleteMail);
					m_FunctionBarController.SetInteractableByIndex(1, false);
				}

				m_IsDeleteMode = true;
				if(m_ScrollWindow != null)
				{
					m_ScrollWindow.UpdateData(m_MailInfoList);
				}
			}
		}

		/// <summary>
		/// Rows can query this, together with IsDeleteMode, when redrawn by UpdateData.
		/// </summary>
		public bool IsMailInDeleteList(MailInfo mailInfo)
		{
			return m_MarkAsDeleteMailList.Contains(mailInfo);
		}
		
		/// <summary>
		/// Toggles a read mail in or out of the delete set; unread or null mails are ignored.
		/// Confirm is enabled exactly when the set is non-empty.
		/// </summary>
		public void AddDeleteList(MailInfo m_MailInfo)
		{
			if (m_MailInfo != null && m_MailInfo.IsRead)
			{
				if (m_MarkAsDeleteMailList.Contains(m_MailInfo))
				{
					m_MarkAsDeleteMailList.Remove(m_MailInfo);
				}
				else
				{
					m_MarkAsDeleteMailList.Add(m_MailInfo);
				}

				if(m_ScrollWindow != null)
				{
					m_ScrollWindow.UpdateData(m_MailInfoList);
				}
				if(m_MarkAsDeleteMailList.Count != 0)
				{
					m_FunctionBarController.SetInteractableByIndex(1, true);
				}
				else
				{
					m_FunctionBarController.SetInteractableByIndex(1, false);
				}
			}
		}

		public void ShowMailContent(GameObject mailItemObject, MailInfo mailInfo)
		{
			if (m_MailContentView != null && mailItemObject != null)
			{
				m_MailContentView.gameObject.SetActive(true);
				m_MailContentView.InitMailContent(mailInfo, mailItemObject, this);
				// Places the content view at the clicked row's world position.
				m_MailContentView.transform.position = mailItemObject.transform.position;
			}
		}

		/// <summary>
		/// Adds every read mail not already marked, so repeated presses add no duplicates; unread
		/// mails are never selected.
		/// </summary>
		private void SelectIsRead()
		{
			for (int i = 0; i < m_MailInfoList.Count; i++)
			{
				if (m_MailInfoList[i].IsRead && !m_MarkAsDeleteMailList.Contains(m_MailInfoList[i]))
				{
					m_MarkAsDeleteMailList.Add(m_MailInfoList[i]);
				}
			}

			if(m_ScrollWindow != null)
			{
				m_ScrollWindow.UpdateData(m_MailInfoList);
			}
			if (m_FunctionBarController != null)
			{
				if (m_MarkAsDeleteMailList.Count != 0)
				{
					m_FunctionBarController.SetInteractableByIndex(1, true);
				}
				else
				{
					m_FunctionBarController.SetInteractableByIndex(1, false);
				}
			}
		}

		void DeleteMail()
		{
			// Sends the IDs of all marked mails in one request; local state changes only in
			// ConnectionSucceededDelegate.
			RequestMailSpecify request = new RequestMailSpecify();
			for (int i = 0; i < m_MarkAsDeleteMailList.Count; i++)
			{
				request.MailIDList.Add(m_MarkAsDeleteMailList[i].ID);
			}
			request.Action = RequestMailSpecify.MailAction.Delete_Mails;
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(request, null, true);
			if (sc != null)
			{
				// The counter is captured per request, so each delete gets fresh retries: timeouts
				// are retried while it stays below 3, which allows two retries.
				int retry_count = 0;
				sc.CanConnectionFailedRetryHandler = (int errorID) =>
				{
					// Connection failures are retried only for error IDs of zero or below.
					return errorID <= 0;
				};
				sc.CanTimeOutRetryHandler = () =>
				{
					retry_count++;
					return retry_count < 3;
				};
		
				sc.ConnectionSucceededHandler = ConnectionSucceededDelegate;
			}
		}

		private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
		{
			if (m_FunctionBarController != null)
			{
				m_FunctionBarController.SetOneButtonLayout();
			}
			if(m_FunctionBarController != null)
			{
				m_FunctionBarController.RemoveButtonCallbackByIndex(0);
				m_FunctionBarController.SetButtonCallbackByIndex(0, OnBackButtonClick);
			}

			// Removes the marks from the mail system before UpdateMailBox re-reads it, so the
			// deleted mails drop out of the rebuilt list.
			for (int i = 0; i < m_MarkAsDeleteMailList.Count; i++)
			{
				MailSystem.Instance.DeleteMail(m_MarkAsDeleteMailList[i]);
			}

			m_MarkAsDeleteMailList.Clear();
			m_IsDeleteMode = false;
			UpdateMailBox();

			if (m_ActionButtonText != null)
			{
				m_ActionButtonText.text = SSLocalization.Instance.GetString("id_mail_Deletebutton");
			}
		}
	}

	public class SortMailByTime : IComparer<MailInfo>
	{
		/// <summary>
		/// An AddTime that fails to parse leaves the default DateTime, so such mails sort after all
		/// mails with valid times.
		/// </summary>
		public int Compare(MailInfo x, MailInfo y)
		{
			DateTime dateX;
			DateTime.TryParse(x.AddTime, out dateX);
			DateTime dateY;
			DateTime.TryParse(y.AddTime, out dateY);
			//backwards == newest first
			return DateTime.Compare(dateY, dateX);
		}
	}
}
