/*
 * Runs a chest-opening gacha screen. Once the chest atlas for the current GachaInfo loads, it
 * spawns one chest object per ChestInfo and lets the player select an unopened chest. It then
 * sends single or open-all requests, paid with crystals or a gacha ticket. Server replies mark
 * chests open, update their views and run a timed chain of coroutines that re-enables input and
 * raises completion events. Giving up sends a separate request whose reply reveals the remaining
 * chests and blocks further selection. FinishGachaConfirm swaps in the next GachaInfo and calls
 * SetChest again, so the load-then-rebuild path repeats each round.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	/// <summary>
	/// InitPageContent is the entry point that starts loading; Start only fills the crystal label.
	/// </summary>
	public class OpenGachaChestPage : UIPage 
	{
		/// <summary>
		/// Raised at the end of WaitForTopAnimation, after the chests from one open request have
		/// played and the buttons are updated.
		/// </summary>
		public event Action HandleOpenChestAnimationFinished;
		/// <summary>
		/// Raised from WaitForChangeChest, half a second after FinishGachaConfirm, once the next
		/// round's atlas load has been queued.
		/// </summary>
		public event Action HandleGiveupAnimationFinished;
		/// <summary>
		/// Raised from WaitForGiveUpAnimation one second after the chests revealed by a give-up
		/// reply start animating.
		/// </summary>
		public event Action HandleShowGiveupChestsFinished;

		[SerializeField]
		private GachaAnimationController m_GachaAnimationController;
		[SerializeField]
		private Animator m_SpicialRoundAnim;
		[SerializeField]
		private GameObject GachaChestTemplate;
		/// <summary>
		/// One instantiated chest per ChestInfo, in the same order, so a chest index addresses both
		/// this list and m_GachaInfo.ChestInfoList; rebuilt in SetSprite.
		/// </summary>
		private List<GameObject> GachaChestList = new  List<GameObject>();
		[SerializeField]
		private Transform m_GachaChestTarget;
		[SerializeField]
		private Image ChestRingImage;

		/// <summary>
		/// Inner light-ball sprite cut from the chest atlas; the outer one goes straight onto
		/// ChestRingImage.
		/// </summary>
		private Sprite m_ChestSprite;
		/// <summary>
		/// Index of the selected chest, or -1 when none is selected; ConfirmToOpen uses it for a
		/// single open.
		/// </summary>
		private int ChooseChestIndex = -1;

		/// <summary>
		/// Atlas texture and its JSON text, filled by the SetChest load callback and handed to
		/// every GachaChestItem.SetChest call; sprites are cut only when both are set.
		/// </summary>
		private Texture2D m_texture = null;
		private string m_atlasText = null;

		[SerializeField]
		private GameObject TopRenewEffect;
		[SerializeField]
		private GameObject ReNewEffect;

		/// <summary>
		/// Found by scene object name PlayerInfoNew in Awake rather than serialized.
		/// </summary>
		private Animator m_PlayerInfoAnimator;
	    [SerializeField]
		private Animator m_CompassAnimator;
		[SerializeField]
        private Animator TopChestAnimator;
		[SerializeField]
		private Animator m_GachaSoulAnimator;
		[SerializeField]
		private Transform SelectRing;
       
		[SerializeField]
		private GameObject BackButton;
		[SerializeField]
		private GameObject SaveProgressButton;
		[SerializeField]
		private GameObject ConfirmButton;
		[SerializeField]
		private GameObject m_OneTimeBuyButton;
		[SerializeField]
		private Image m_OneTimeBuyTokenImage;
		[SerializeField]
		private GameObject m_AllBuyButton;
		[SerializeField]
		private Image m_AllButTokenImage;
        [SerializeField]
        private Text CrystalBuyButtonText;
        [SerializeField]
        private Text TicketBuyButtonText;

        [SerializeField]
		private Text m_OneTimeBuyAmountText;
		[SerializeField]
		private Text m_AllBuyAmountText;

		[SerializeField]
		private Image CrystalBuyButtonImage;
		[SerializeField]
		private Image TicketBuyButtonImage;

		[SerializeField]
		private GameObject GiveUpButton;
		[SerializeField]
		private GameObject FinishButton;

		[SerializeField]
		private Image TicketBuyImg;

		[SerializeField]
		private Text PlayerCrystal;
		[SerializeField]
		private Text PlayerGachaTicket;
		[SerializeField]
		private Image PlayerTicketImg;
		[SerializeField]
		private GameObject PlayerTicketInfo;
		[SerializeField]
		private GameObject PlayerInfoGroup;

		private GachaInfo m_GachaInfo;
		private GachaTicketInfo m_GachaTicketInfo;

		/// <summary>
		/// Chests opened this round; compared with ChestInfoList.Count to detect that every chest
		/// is open, and reset to 0 in WaitForTopAnimation once that happens.
		/// </summary>
		private int OpenChestCount;
		/// <summary>
		/// Set by a successful give-up reply; while true, ChooseChest ignores every selection.
		/// </summary>
		private bool isGiveUp;
		/// <summary>
		/// Opened-chest count captured when a give-up reply arrives, sent with the finish analytics
		/// event and cleared afterward.
		/// </summary>
		private int m_OpenedChestCountWhenGiveUp;

		/// <summary>
		/// Hides the shared player info panel while this page is up; BackToStore plays its IN state
		/// to bring it back.
		/// </summary>
		private void Awake()
		{
			GameObject tmp = GameObject.Find("PlayerInfoNew");
			if(tmp != null)
			{
				m_PlayerInfoAnimator = tmp.GetComponent<Animator>();
			}
			if(m_PlayerInfoAnimator != null)
			{
				m_PlayerInfoAnimator.Play("Out");
			}
		}

		protected override void Start ()
		{
			base.Start ();
			if(PlayerCrystal != null)
			{
				// The balance is refreshed again after each successful open reply.
				PlayerCrystal.text = BagSystem.Instance.Crystal.ToString();
			}
		}

		public override void InitPageContent (System.Collections.ArrayList pageContent)
		{
			base.InitPageContent (pageContent);

			// Only the first element is read; a value that is not a GachaInfo leaves m_GachaInfo
			// null, and nothing is loaded.
			if (pageContent.Count > 0) {
				m_GachaInfo = pageContent [0] as GachaInfo;
			}

			if (m_GachaInfo != null)
			{
				SetChest ();
			}
		}
		
		/// <summary>
		/// Runs from the SetChest load callback and rebuilds the whole chest row for the current
		/// m_GachaInfo: sprites, ticket display, button states, and one new chest object per
		/// ChestInfo.
		/// </summary>
		void SetSprite()
		{
			if (m_atlasText != null && m_texture != null)
			{	
				ChestRingImage.sprite = CommonUtility.GetSpriteFromTextureJsonByName(m_texture, m_atlasText, "LightBallOut.png");
				m_ChestSprite = CommonUtility.GetSpriteFromTextureJsonByName(m_texture, m_atlasText, "LightBallIn.png");
			}

			// The ticket tied to this gacha, if the bag holds one; it stays cached for cost
			// checks, request building and buy-button display.
			m_GachaTicketInfo = BagSystem.Instance.BagInfoObject.GetGachaTicketByGachaID(m_GachaInfo.GachaID);

			// Ticket counters are shown only in a non-renew round; in a renew round the panel is
			// hidden even though m_GachaTicketInfo is still kept.
			if (m_GachaTicketInfo != null && m_GachaInfo.isRenew == false)
			{
				if(PlayerTicketInfo != null)
				{
					PlayerTicketInfo.SetActive(true);
				}
				ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(m_GachaTicketInfo.GachaTicketContent.imageID), PlayerTicketImg, null);
				ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(m_GachaTicketInfo.GachaTicketContent.imageID), TicketBuyImg, null);
				if(PlayerGachaTicket != null)
				{
					PlayerGachaTicket.text = m_GachaTicketInfo.Qty.ToString();
				}
			}
			else
			{
				if(PlayerTicketInfo != null)
				{
					PlayerTicketInfo.SetActive(false);
				}
			}

			// A renew round starts with give-up and save shown and back hidden; otherwise the
			// reverse.
			UpdateGiveUpButtons(m_GachaInfo.isRenew);

			if(ReNewEffect != null)
			{
				ReNewEffect.SetActive(m_GachaInfo.isRenew);
			}

			if(TopRenewEffect != null)
			{
				TopRenewEffect.SetActive(m_GachaInfo.isRenew);
			}

			if(SelectRing != null)
			{
				if(m_GachaChestTarget != null)
				{
					// The ring may be parented to an old chest, so it is moved under the container
					// first; otherwise destroying that chest below would destroy the ring with it.
					SelectRing.SetParent(m_GachaChestTarget, false);
					SelectRing.SetAsFirstSibling();
				}
				SelectRing.gameObject.SetActive(false);
			}
			// Selection and opened count are reset because the chest objects they refer to are
			// replaced.
			ChooseChestIndex = -1;

			OpenChestCount = 0;

			foreach(GameObject obj in GachaChestList)
			{
				Destroy(obj);
			}

			GachaChestList.Clear();

			for (int i = 0; i < m_GachaInfo.ChestInfoList.Count; i++)
			{
				// Copied so each lambda captures its own index; a for-loop variable is shared
				// across iterations, so capturing i would make every chest report the final value.
				int chest_num = i;
				GachaInfo.ChestInfo tmp = m_GachaInfo.ChestInfoList[chest_num];
				GameObject obj = GameObject.Instantiate<GameObject>(GachaChestTemplate);

				if(obj != null)
				{
					if(m_GachaChestTarget != null)
					{
						obj.transform.SetParent(m_GachaChestTarget);
					}
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

					GachaChestItem item = obj.GetComponent<GachaChestItem> ();

					GachaChestList.Add(obj);

					if (item != null)
					{
						item.SetChest(tmp, m_texture, m_atlasText);
						item.ChooseChestEventHandler += () => {ChooseChest(chest_num);};
					}

					// Chests already open in the saved state count toward OpenChestCount, and any
					// one of them switches to the give-up/save layout.
					if(tmp.isOpen)
					{
						OpenChestCount ++;
						UpdateGiveUpButtons(true);
					}
				}
			}

			// A fresh round waits for the mascot entry before showing the player panel. A resumed
			// round shows opened chests idle and unopened ones in their waiting idle, then selects
			// the first unopened chest at once.
			if (OpenChestCount == 0)
			{
				StartCoroutine(WaitForMascotEnter());
			}
			else
			{	
				if(m_CompassAnimator != null)
				{
					m_CompassAnimator.Play("GachaInfoIdleAni");
				}
				for(int i = 0; i < GachaChestList.Count; i++)
				{
					GachaChestItem item = GachaChestList[i].GetComponent<GachaChestItem>();
					if(m_GachaInfo.ChestInfoList[i].isOpen)
					{
						if(item != null)
						{
							item.PlayAnimation("GachaChestAniIdle");
						}
					}
					else 
					{
						if(item != null)
						{
							item.PlayAnimation("GachaChestIdleAways");
						}
					}
				}

				if(PlayerInfoGroup != null)
				{
					PlayerInfoGroup.SetActive(true);
					// With no unopened chest left, -1 makes ChooseChest return without change.
					ChooseChest(GetUnopenChestIndex());
				}
			}
			UpdateBuyButtons();
		}

		/// <summary>
		/// Returns the lowest index whose chest is not open, or -1 when all are open or the list is
		/// empty.
		/// </summary>
		private int GetUnopenChestIndex()
		{
			for(int i = 0; i < m_GachaInfo.ChestInfoList.Count; i++)
			{
				if(m_GachaInfo.ChestInfoList[i].isOpen == false)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// For example, three of five chests opened gives 2, which sizes the open-all price and
		/// ticket check.
		/// </summary>
		private int GetUnopenChestCount()
		{
			int num = 0;
			for(int i = 0; i < m_GachaInfo.ChestInfoList.Count; i++)
			{
				if(m_GachaInfo.ChestInfoList[i].isOpen == false)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Queues the chest atlas for loading. Once the scheduler finishes, it reads the atlas text
		/// and texture from the bundle and calls SetSprite to rebuild the chests. Does nothing
		/// without a GachaInfo.
		/// </summary>
		private void SetChest()
		{
			if (m_GachaInfo == null)
			{
				return;
			}
			ContentLoaderScheduler.Instance.AddLoadContent(m_GachaInfo.ChestAtlasID, (int)ContentType.CONTENT_TYPE_CHEST_UI, true);

			ContentLoaderScheduler.Instance.LoadGo(() =>
			{
				ContentResLoadManager.Instance.Load(m_GachaInfo.ChestAtlasID, (int)ContentType.CONTENT_TYPE_CHEST_UI, "texture.assetbundle",(resource)=>
				{
					m_atlasText = resource.GetData<string>(string.Empty);
					m_texture = resource.GetData<Texture2D>(string.Empty);
					SetSprite();
				});
			}, true);
		}

		/// <summary>
		/// Leaves this page and brings the player info panel back in.
		/// </summary>
		public void BackToStore()
		{
			PopLastPage ();

			if(m_PlayerInfoAnimator != null)
			{
				m_PlayerInfoAnimator.Play("IN");
			}
		}


		/// <summary>
		/// Waits 2 seconds right after a FinishGachaConfirm round change and 5 seconds otherwise.
		/// The flag is cleared so later calls wait the longer time.
		/// </summary>
		IEnumerator WaitForMascotEnter()
		{
			if(!m_IsNewTurn)
			{
				yield return new WaitForSeconds(5);
			}
			else
			{
				yield return new WaitForSeconds(2);
				m_IsNewTurn = false;
			}

			if(PlayerInfoGroup != null)
			{
				PlayerInfoGroup.SetActive(true);
				ChooseChest(GetUnopenChestIndex());
			}
		}

		/// <summary>
		/// Moves the ring onto chest i and shows confirm only if that chest is unopened. When every
		/// chest is open, it swaps in the finish layout. Out-of-range indices and any call after a
		/// give-up are ignored. ChooseChestIndex is stored even when the chest is already open.
		/// </summary>
		public void ChooseChest(int i)
		{
			if (m_GachaInfo == null || i < 0 || i >= m_GachaInfo.ChestInfoList.Count)
			{
				return;
			}

			if(isGiveUp == false)
			{
				if(ConfirmButton != null)
				{
					ConfirmButton.SetActive(!m_GachaInfo.ChestInfoList[i].isOpen);
				}
				if (SelectRing != null && i < GachaChestList.Count)
				{
					SelectRing.SetParent(GachaChestList[i].transform, false);
					SelectRing.SetAsFirstSibling();
					SelectRing.gameObject.SetActive(true);
				}

				// All chests open: hide give-up, save and back, show finish, and remove the
				// open-all button.
				if(OpenChestCount == m_GachaInfo.ChestInfoList.Count)
				{
					UpdateGiveUpButtons(false, true);
					if(ConfirmButton != null)
					{
						ConfirmButton.SetActive(false);
					}
					if(FinishButton != null)
					{
						FinishButton.SetActive(true);
					}
					if(m_AllBuyButton != null)
					{
						m_AllBuyButton.gameObject.SetActive(false);
					}
				}

				ChooseChestIndex = i;
			}
		}

		/// <summary>
		/// Chest indices sent in the current open request, in request order; reply items are
		/// matched to them by position.
		/// </summary>
		private List<uint> m_OpenChestIndexList = new List<uint>();
		private int m_OpenIndex = -1;
		/// <summary>
		/// Items returned for the current open request, cleared at each ConfirmToOpen.
		/// </summary>
		private List<BagItemSchema> m_OpenGachaItemList = new List<BagItemSchema>();
		/// <summary>
		/// Checks run in this order: all chests already open finishes the round; an out-of-schedule
		/// gacha expires; too few crystals with no usable ticket, or fewer tickets than chests,
		/// shows an error; a full bag offers an ad or an error. Only if every check passes is the
		/// request sent.
		/// </summary>
		public void ConfirmToOpen(bool openAll)
		{
			if (m_GachaInfo == null)
			{
				return;
			}

			m_OpenChestIndexList.Clear();
			m_OpenGachaItemList.Clear();
			
			if (openAll)
			{
				for (int i = 0; i < m_GachaInfo.ChestInfoList.Count; i++)
				{
					if (m_GachaInfo.ChestInfoList[i].isOpen == false)
					{
						m_OpenChestIndexList.Add((uint)i);
					}
				}
			}
			else
			{
				// A single open takes the current selection.
				m_OpenChestIndexList.Add((uint)ChooseChestIndex);
			}

            // Free bag slots, used below only as a condition for offering the bag-expanding ad.
            int num = (int)BagSystem.Instance.BagInfoObject.EquipmentBagCapacity - BagSystem.Instance.BagInfoObject.ItemCount;

            if (OpenChestCount == m_GachaInfo.ChestInfoList.Count)
			{
				FinishGachaConfirm();
			}
			else if(m_GachaInfo.IsScheduled && (!m_GachaInfo.IsInScheduled))
			{
				GachaExpired();
			}
			else if(BagSystem.Instance.Crystal < m_GachaInfo.Cost * m_OpenChestIndexList.Count && (m_GachaTicketInfo == null || m_GachaTicketInfo.Qty <= 0))
			{
				// Reached when crystals cannot cover Cost times the chest count and no ticket with
				// a positive count is held; for example Cost 100, three chests, 250 crystals and
				// no ticket.
				UIUtility.ShowOKPage("id_gacha_crystal_failded_title", "id_gacha_crystal_failded_content", null,MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
				AudioManager.Instance.PlaySoundByID((int)SoundEvents.SOUNDEVENTS.MESSAGE_BOX_ALERT_ERROR, 1.0f, false, false, null);
			}
			else if(m_GachaTicketInfo != null && m_GachaTicketInfo.Qty > 0
				&& m_GachaTicketInfo.Qty < m_OpenChestIndexList.Count)
			{
				// Tickets are held but too few for the batch: 2 tickets for 3 chests lands here
				// even if crystals would cover the cost.
				UIUtility.ShowOKPage("id_gacha_ticket_failed_title", "id_gacha_ticket_failed_content", null,MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
				AudioManager.Instance.PlaySoundByID((int)SoundEvents.SOUNDEVENTS.MESSAGE_BOX_ALERT_ERROR, 1.0f, false, false, null);
			}
            else if (BagSystem.Instance.IsBagFull())
            {
                if (!BagSystem.Instance.BagInfoObject.IsReachedBagLimitSize && AdvertisementSystem.Instance.IsAvailableToShowAdvertisement(AdvertisementSystem.AdvertisementType.ExpandBagSlots) && ((num + 4) > 0))
                {
                    UIUtility.ShowStoreYesNoPage("id_ad_bag_full_title", string.Empty,
                        "BagbuyContent",
                        MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                        () =>
                        {
                            AdvertisementSystem.Instance.ShowAdvertisement(AdvertisementSystem.AdvertisementType.ExpandBagSlots, () =>
                            {
                                // After the ad, the whole check chain reruns with the same openAll
                                // choice against the bag state at that time.
                                ConfirmToOpen(openAll);
                            }, string.Empty);
                        }, null,
                        SSLocalization.Instance.GetString("id_ad_bag_button_text"),
                        MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_ADVERTISEMENT,
                        OnExpandBagSlotMessageBoxCreatedCallback);
                }
                else
                {
                    UIUtility.ShowOKPage("id_bag_full_title", "id_bag_full_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
            }
		    else 
			{
                m_OpenIndex = ChooseChestIndex;

                if (SelectRing != null)
                {
                    SelectRing.gameObject.SetActive(false);
                }
                if (ConfirmButton != null)
                {
                    ConfirmButton.SetActive(false);
                }

				// Hides give-up, save and back while the request and animation run;
				// WaitForTopAnimation or a failure handler restores them.
				UpdateGiveUpButtons(false, true);

                AudioManager.Instance.PlaySoundByID((int)SoundEvents.SOUNDEVENTS.GACHA_SHOCKING_OPENING_BALLS_UP, 1.0f, false, false, null);

                if (TopChestAnimator != null)
                {
                    // A single-chest open plays the first shock animation, a batch the second.
                    TopChestAnimator.Play(m_OpenChestIndexList.Count <= 1 ? "TopLightBallShock" : "TopLightBallShock2");
                }
			
				if(m_GachaSoulAnimator != null)
				{
					m_GachaSoulAnimator.Play("GachaSoulTopAni");
				}


                if (openAll == false)
                {
					RequestGachaOpen tmp_req;
					// The held ticket's ID is sent whenever it has a positive count; otherwise 0
					// is sent.
					int tmp_ticketID = (m_GachaTicketInfo == null || m_GachaTicketInfo.Qty <= 0)?0:m_GachaTicketInfo.ID;
					tmp_req = new RequestGachaOpen (m_GachaInfo.GachaID, m_OpenChestIndexList [0], tmp_ticketID);

                    m_GachaOpenConnection = ServerConnection.CreateServerConnectionUI(tmp_req, null, false);

                    if (m_GachaOpenConnection != null)
                    {
                        // Kept alive after the reply so WaitForTopAnimation or
                        // ConnectionFailedDelegate can destroy it; the retry counter restarts for
                        // the timeout limit.
                        m_GachaOpenConnection.SetDestroySelf(false);
                        m_RetryCounter = 0;
                        m_GachaOpenConnection.ConnectionSucceededHandler = new ServerConnection.ConnectionSucceededDelegate(ConnectionSucceededDelegate);
                        m_GachaOpenConnection.ConnectionFailedHandler = new ServerConnection.ConnectionFailedDelegate(ConnectionFailedDelegate);
                        m_GachaOpenConnection.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate(CanConnectionFailedRetryDelegate);
                        m_GachaOpenConnection.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate(CanTimeOutRetryDelegate);
                        m_GachaOpenConnection.UpdateRetryConnectionMessageHandler = new ServerConnection.UpdateRetryConnectionMessageDelegate(UpdateRetryConnectionMessageDelegate);
                    }
                }
                else
                {
					RequestGachaOpenAll tmp_req;
					int tmp_ticketID = (m_GachaTicketInfo == null || m_GachaTicketInfo.Qty <= 0)?0:m_GachaTicketInfo.ID;
					// Sends the whole index list; the reply's item list is later paired with it by
					// position.
					tmp_req = new RequestGachaOpenAll (m_GachaInfo.GachaID, m_OpenChestIndexList, tmp_ticketID);

                    m_GachaOpenConnection = ServerConnection.CreateServerConnectionUI(tmp_req, null, false);

                    if (m_GachaOpenConnection != null)
                    {
                        m_GachaOpenConnection.SetDestroySelf(false);
                        m_RetryCounter = 0;
                        m_GachaOpenConnection.ConnectionSucceededHandler = new ServerConnection.ConnectionSucceededDelegate(ConnectionSucceededDelegate);
                        m_GachaOpenConnection.ConnectionFailedHandler = new ServerConnection.ConnectionFailedDelegate(ConnectionFailedDelegate);
                        m_GachaOpenConnection.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate(CanConnectionFailedRetryDelegate);
                        m_GachaOpenConnection.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate(CanTimeOutRetryDelegate);
                        m_GachaOpenConnection.UpdateRetryConnectionMessageHandler = new ServerConnection.UpdateRetryConnectionMessageDelegate(UpdateRetryConnectionMessageDelegate);
                    }
                }
			}
		}

        /// <summary>
        /// Fills the bag-full ad box with current capacity, capacity after one expansion, and the
        /// added slot count; e.g. capacity 50 with slot size 5 shows 50, 55 and +5.
        /// </summary>
        private void OnExpandBagSlotMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
            GameObject content = messageBoxComponent.GetContentGameObject();
            if (content != null)
            {
                TextModifyComponent modify = content.GetComponent<TextModifyComponent>();
                if (modify != null)
                {
                    modify.SetText(new string[] { BagSystem.Instance.CurrentBagCapacity.ToString(),
                                            (BagSystem.Instance.CurrentBagCapacity + BagSystem.Instance.BagInfoObject.BagSlotSize).ToString(),
                    "+" + BagSystem.Instance.BagInfoObject.BagSlotSize.ToString()});
                }
            }
        }
        
        /// <summary>
        /// Handles both single and open-all replies: refreshes the balance labels, collects the
        /// returned items and queues their content. Once loading finishes, it applies the items to
        /// chests and starts the opening animation chain.
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
		{
			if(group != null)
			{
				if(group.Contains<ReplyGachaOpenPacket>())
				{
					if(PlayerCrystal != null)
					{
						PlayerCrystal.text = BagSystem.Instance.Crystal.ToString();
					}
					if(PlayerGachaTicket != null && m_GachaTicketInfo != null)
					{
						PlayerGachaTicket.text = m_GachaTicketInfo.Qty.ToString();	
					}
					m_OpenGachaItemList.Add(group.ReplyPacket<ReplyGachaOpenPacket>().Data.Item);
					// The list was cleared in ConfirmToOpen, so index 0 is this reply's item.
					ContentLoaderScheduler.Instance.AddLoadContent(m_OpenGachaItemList[0].ItemID, m_OpenGachaItemList[0].ItemType, true);
				}
				else if(group.Contains<ReplyGachaOpenAllPacket>())
				{
					if(PlayerCrystal != null)
					{
						PlayerCrystal.text = BagSystem.Instance.Crystal.ToString();
					}
					if(PlayerGachaTicket != null && m_GachaTicketInfo != null)
					{
						PlayerGachaTicket.text = m_GachaTicketInfo.Qty.ToString();	
					}
					for(int i = 0; i < group.ReplyPacket<ReplyGachaOpenAllPacket>().Data.ItemList.Count; i++)
					{
						m_OpenGachaItemList.Add(group.ReplyPacket<ReplyGachaOpenAllPacket>().Data.ItemList[i]);
					}
					for(int i = 0; i < m_OpenGachaItemList.Count; i++)
					{
						ContentLoaderScheduler.Instance.AddLoadContent(m_OpenGachaItemList[i].ItemID, m_OpenGachaItemList[i].ItemType, true);
					}
				}
				// Runs after all queued item content has loaded, showing the opening-progress
				// loading text.
				ContentLoaderScheduler.Instance.LoadGo(() => 
				{
					
					if(GachaChestList == null)
					{
						return;
					}
					for(int i = 0; i < m_OpenGachaItemList.Count; i++)
					{
						// Item i belongs to the chest at m_OpenChestIndexList[i]; the reply list
						// is taken to follow request order.
						GachaChestItem tmp_item = GachaChestList[(int)m_OpenChestIndexList[i]].GetComponent<GachaChestItem>();
						m_GachaInfo.ChestInfoList[(int)m_OpenChestIndexList[i]].SetItem(m_OpenGachaItemList[i]);
						m_GachaInfo.ChestInfoList[(int)m_OpenChestIndexList[i]].SetOpen();
						if(tmp_item != null)
						{
							tmp_item.SetChest(m_GachaInfo.ChestInfoList[(int)m_OpenChestIndexList[i]], m_texture, m_atlasText);
						}
					}

					// The animation controller receives both lists in the same paired order.
					m_GachaAnimationController.StarAnimation(m_OpenChestIndexList, m_OpenGachaItemList);
					
					StartCoroutine(WaitForTopAnimation());
					
					if(ConfirmButton != null)
					{
						ConfirmButton.SetActive(false);
					}
					
					// WaitForTopAnimation yields at its first wait, so this increment lands before
					// that coroutine checks for a finished round.
					OpenChestCount += m_OpenChestIndexList.Count;
					
					// Cleared back to -1 on expiry, schedule errors and non-renew finishes.
					GachaSystem.Instance.ActiveGachaID = m_GachaInfo.GachaID;

					UpdateBuyButtons();
					LoadingPage.ForceEnableUI(false);
				}, true, "id_loading_progress_opening_gacha_chest");				
			}
		}

		/// <summary>
		/// Timeout retries used by the current connection; reset when each request is created.
		/// </summary>
		private int m_RetryCounter = 0;
		/// <summary>
		/// Open connection kept until its animation chain or failure handler destroys it.
		/// </summary>
		private ServerConnection m_GachaOpenConnection = null;
		/// <summary>
		/// An out-of-schedule error abandons the gacha and leaves the page. Any other error
		/// restores the pre-request buttons: give-up shown in a renew round or once a chest is
		/// open, back shown otherwise, and confirm re-enabled.
		/// </summary>
		private void ConnectionFailedDelegate(int errorID, string erroMessage)
		{
			if (errorID == (int)ErrorID.ERROR_CODE_QUEST_GACHA_NOT_IN_SCHEDULED)
			{
				GachaSystem.Instance.ActiveGachaID = -1;
				BackToStore();

				if(m_GachaOpenConnection != null)
				{
					Destroy(m_GachaOpenConnection.gameObject);
					m_GachaOpenConnection = null;
				}
				return;
			}

			if(m_GachaInfo != null)
			{
                if (m_GachaInfo.isRenew)
                {
                    UpdateGiveUpButtons(true);
                }
                else
                {
                    UpdateGiveUpButtons(!(OpenChestCount == 0));
                }
			}

			if(ConfirmButton != null)
			{
				ConfirmButton.SetActive(true);
			}

			if(m_GachaOpenConnection != null)
			{
				Destroy(m_GachaOpenConnection.gameObject);
				m_GachaOpenConnection = null;
			}
		}

		/// <summary>
		/// Errors with a positive ID are not retried; zero or negative IDs may be.
		/// </summary>
		private bool CanConnectionFailedRetryDelegate(int errorID)
		{
			if (errorID > 0 ) 
			{
				return false;
			}

			return true; 
		}

		/// <summary>
		/// Allows two timeout retries: the counter reaches 1 and 2 while returning true, and 3
		/// returns false.
		/// </summary>
		private bool CanTimeOutRetryDelegate()
		{
			m_RetryCounter++;
			return m_RetryCounter < 3;
		}

		/// <summary>
		/// Only the heading of the retry message box is replaced.
		/// </summary>
		private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
		{
			messageboxOption.heading = "id_gacha_open_failded_title";
		}

		/// <summary>
		/// An expired scheduled gacha is handled before any confirmation; during a tutorial the
		/// confirmation box is skipped.
		/// </summary>
		public void GiveUpGacha()
		{
			if(m_GachaInfo != null && m_GachaInfo.IsScheduled && (!m_GachaInfo.IsInScheduled))
			{
				GachaExpired();
				return;
			}

			if (UIPageManager.Instance.IsRunningTutorial)
			{
				OnGiveUpGacha();
			}
			else
			{
				UIUtility.ShowYesNoPage("id_gacha_stop_title", "id_gacha_stop_content", string.Empty,
					MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnGiveUpGacha, null, null);
			}
		}

		/// <summary>
		/// Hides confirm and all give-up/back buttons, then sends the give-up request. Unlike the
		/// open connection, this one is not stored or marked to survive its reply.
		/// </summary>
		void OnGiveUpGacha()
		{
			ConfirmButton.SetActive(false);

			UpdateGiveUpButtons(false, true);
			ServerConnection tmp_con = ServerConnection.CreateServerConnectionUI(new RequestGachaGiveUp(m_GachaInfo.GachaID), null, true);
            if (tmp_con != null)
			{
				m_RetryCounter = 0;
				tmp_con.ConnectionSucceededHandler = new ServerConnection.ConnectionSucceededDelegate(ConnectionGiveUpSucceededDelegate);
				tmp_con.ConnectionFailedHandler = new ServerConnection.ConnectionFailedDelegate(ConnectionGiveUpFailedDelegate);
				tmp_con.CanConnectionFailedRetryHandler = new ServerConnection.CanConnectionFailedRetryDelegate(CanConnectionFailedRetryDelegate);
				tmp_con.CanTimeOutRetryHandler = new ServerConnection.CanTimeOutRetryDelegate(CanTimeOutRetryDelegate);
				tmp_con.UpdateRetryConnectionMessageHandler = new ServerConnection.UpdateRetryConnectionMessageDelegate(UpdateRetryConnectionMessageDelegate);
			}
		}
		
		/// <summary>
		/// On a give-up reply, blocks further selection and queues content for every revealed
		/// chest. After loading, it fills and opens each listed chest, runs the give-up animation
		/// chain and clears the selection.
		/// </summary>
		void ConnectionGiveUpSucceededDelegate(ServerRepliedPacketGroup group)
		{
			if(group != null)
			{
				if(group.Contains<ReplyGachaGiveUp>())
				{
					isGiveUp = true;
					List<GachaCloseChestSchema> tmp_list = group.ReplyPacket<ReplyGachaGiveUp>().Data.GachaCloseChestList;
					for(int i = 0; i < tmp_list.Count; i++)
					{
						ContentLoaderScheduler.Instance.AddLoadContent(tmp_list[i].ItemID, tmp_list[i].ItemContentType, true);
					}
					// Captured before the loop below adds the revealed chests, so it holds only
					// chests the player opened.
					m_OpenedChestCountWhenGiveUp = OpenChestCount;
					ContentLoaderScheduler.Instance.LoadGo(() => 
					{
						AudioManager.Instance.PlaySoundByID((int)(SoundEvents.SOUNDEVENTS.Gacha_Giveup), 1.0f ,false, false, null);
						if(m_GachaInfo == null)
						{
							return;
						}
						for(int i = 0; i < tmp_list.Count; i++)
						{
							OpenChestCount ++;
							GachaCloseChestSchema tmp = tmp_list[i];
							// Entries outside the chest list are skipped; the view is updated only
							// when a chest object exists at that index.
							if(tmp.ChestIdx >= 0 && tmp.ChestIdx < m_GachaInfo.ChestInfoList.Count)
							{
								GachaInfo.ChestInfo t_info = m_GachaInfo.ChestInfoList[(int)tmp.ChestIdx];
								
								t_info.SetItem(tmp.ItemID, tmp.ItemContentType, tmp.ItemCount);
								t_info.SetOpen();
								
								if(tmp.ChestIdx < GachaChestList.Count)
								{
									GachaChestItem item = GachaChestList[(int)tmp.ChestIdx].GetComponent<GachaChestItem>();
									if(item != null)
									{
										item.ItemGet.SetActive(false);
										item.SetChest(t_info, m_texture, m_atlasText);
										item.PlayAnimation("GachaChestEquipAni");
									}					
								}
							}
						}
						StartCoroutine(WaitForGiveUpAnimation());
						if(ChooseChestIndex != -1)
						{
							if(SelectRing != null)
							{
								SelectRing.gameObject.SetActive(false);
							}
							ChooseChestIndex = -1;
						}
					}, true, "id_loading_progress_gaveup_gacha");
				}
			}
		}
		
		/// <summary>
		/// A schedule error leaves the page. Otherwise give-up and save return, back hides, and
		/// confirm reappears only if a valid, unopened chest is still selected.
		/// </summary>
		void ConnectionGiveUpFailedDelegate(int errorID, string erroMessage)
		{
			if (errorID == (int)ErrorID.ERROR_CODE_QUEST_GACHA_NOT_IN_SCHEDULED)
			{
				GachaSystem.Instance.ActiveGachaID = -1;
				BackToStore();
				return;
			}		
			
			UpdateGiveUpButtons(true);
			if(ConfirmButton != null)
			{
				ConfirmButton.SetActive(ChooseChestIndex >= 0 && ChooseChestIndex < m_GachaInfo.ChestInfoList.Count &&
				   !m_GachaInfo.ChestInfoList[ChooseChestIndex].isOpen );
			}
		}

		/// <summary>
		/// Moves to the next GachaInfo without touching the view or analytics; a later SetChest is
		/// needed to show it.
		/// </summary>
		public void ResetGachaInfo()
		{
			isGiveUp = false;
			var tmp = GachaSystem.Instance.NextGachaInfo;
			GachaSystem.Instance.UpdateGachaInfo (tmp);
			m_GachaInfo = tmp;
			GachaSystem.Instance.ActiveGachaID = -1;
		}

		/// <summary>
		/// Ends the round: disables UI input, reports the round, loads the next GachaInfo and plays
		/// the chests out. After 0.5 seconds, WaitForChangeChest queues the rebuild and re-enables
		/// input.
		/// </summary>
		public 	void FinishGachaConfirm()
		{
			UIPageManager.Instance.UIEventSystem.enabled = false;
			if(m_GachaInfo != null)
			{
				int gachaID = m_GachaInfo.GachaID;
				// Sends the give-up snapshot count, which is 0 when no give-up happened this
				// round, since it is cleared at every finish.
				AnalyticsManager.SendGachaFinishedEvent(gachaID.ToString(), m_OpenedChestCountWhenGiveUp, m_GachaInfo.isRenew);
			}
			m_OpenedChestCountWhenGiveUp = 0;
			isGiveUp = false;
			var tmp = GachaSystem.Instance.NextGachaInfo;
			GachaSystem.Instance.UpdateGachaInfo (tmp);
			m_GachaInfo = tmp;
			// A renew next round plays the 2.5-second special banner and keeps the gacha active;
			// otherwise the active gacha ID is cleared.
			if (tmp != null && tmp.isRenew )
			{
				StartCoroutine(PlaySpeicalRoundAnimation());
				UpdateGiveUpButtons(true);
			}
            else
            {
                GachaSystem.Instance.ActiveGachaID = -1;
				UpdateGiveUpButtons(false);
			}
			
			if(ConfirmButton != null)
			{
				ConfirmButton.SetActive(false);
			}
			
			if(FinishButton != null)
			{
				FinishButton.SetActive(false);
			}
			
			GachaChestItem[] items = m_GachaChestTarget.GetComponentsInChildren<GachaChestItem>();
			foreach(GachaChestItem item in items)
			{
				item.PlayAnimation("GachaChestAniOut");
			}	
			
			if(m_CompassAnimator != null)
			{
				m_CompassAnimator.Play("GiveupAniLoop");
			}
			
			if(OpenChestCount == 0 && SelectRing != null)
			{
				SelectRing.gameObject.SetActive(false);
			}
			
			// Makes the next WaitForMascotEnter wait 2 seconds instead of 5.
			m_IsNewTurn = true;
			StartCoroutine(WaitForChangeChest());
		}

		/// <summary>
		/// Shows the special round object for 2.5 seconds with music paused; nothing happens
		/// without the animator.
		/// </summary>
		private IEnumerator PlaySpeicalRoundAnimation()
		{
			if(m_SpicialRoundAnim != null)
			{
				m_SpicialRoundAnim.gameObject.SetActive(true);
				AudioManager.Instance.PauseMusic(true);
				yield return new WaitForSeconds(2.5f);
				m_SpicialRoundAnim.gameObject.SetActive(false);
				AudioManager.Instance.PauseMusic(false);
			}
		}

		/// <summary>
		/// Input disabled in FinishGachaConfirm is re-enabled here, after SetChest queues the next
		/// round's load and the event fires.
		/// </summary>
		IEnumerator WaitForChangeChest()
		{
			yield return new WaitForSeconds(0.5f);
			SetChest();
			if (HandleGiveupAnimationFinished != null)
			{
				HandleGiveupAnimationFinished();
			}
			UIPageManager.Instance.UIEventSystem.enabled = true;
		}

		/// <summary>
		/// Timeline for one open: after 0.2 s, chests start their equip animation 0.5 s apart. The
		/// soul closes after 0.5 s per item, and 0.5 s later the buttons return. For three items
		/// that is 0.2 + 1.5 + 0.5 = 2.2 s before input comes back.
		/// </summary>
		IEnumerator WaitForTopAnimation()
		{
			UIPageManager.Instance.UIEventSystem.enabled = false;
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(WaitForOpenChest());

			yield return new WaitForSeconds(0.5f* m_OpenGachaItemList.Count);

			if(m_GachaSoulAnimator != null)
			{
				m_GachaSoulAnimator.Play("GachaSoulTopAniclose");
			}

			yield return new WaitForSeconds(0.5f);

			UpdateGiveUpButtons(true);
			// Moves the ring to the next unopened chest; with none, -1 leaves the selection as is.
			ChooseChest(GetUnopenChestIndex());
						
			// Round finished: OpenChestCount resets to 0 and the finish button replaces give-up,
			// save and back.
			if(OpenChestCount == m_GachaInfo.ChestInfoList.Count)
			{
				OpenChestCount = 0;
				UpdateGiveUpButtons(false, true);
				if(ConfirmButton != null)
				{
					ConfirmButton.SetActive(false);
				}
				if(FinishButton != null)
				{
					FinishButton.SetActive(true);
				}
			}
			
			if (HandleOpenChestAnimationFinished != null)
			{
				HandleOpenChestAnimationFinished();
			}
			UIPageManager.Instance.UIEventSystem.enabled = true;

			// The connection kept alive by SetDestroySelf(false) is released only now, after the
			// animation.
			if(m_GachaOpenConnection != null)
			{
				Destroy(m_GachaOpenConnection.gameObject);
				m_GachaOpenConnection = null;
			}
		}
		
		/// <summary>
		/// Plays each requested chest's equip animation, half a second apart, in request order.
		/// </summary>
		public IEnumerator WaitForOpenChest()
		{
			for(int i = 0; i < m_OpenChestIndexList.Count; i++)
			{
				GachaChestItem item = GachaChestList[(int)m_OpenChestIndexList[i]].GetComponent<GachaChestItem>();
				if(item != null)
				{
					item.PlayAnimation("GachaChestEquipAni");
				}

				yield return new WaitForSeconds(0.5f);
			}
		}
		
		/// <summary>
		/// Blocks input for one second while the revealed chests animate, then shows finish, hides
		/// give-up, save and back, and raises the give-up-shown event.
		/// </summary>
		public IEnumerator WaitForGiveUpAnimation()
		{
			UIPageManager.Instance.UIEventSystem.enabled = false;
			yield return new WaitForSeconds(1.0f);

			if(FinishButton != null)
			{
				FinishButton.SetActive(true);
			}
			UpdateGiveUpButtons(false, true);
			UIPageManager.Instance.UIEventSystem.enabled = true;
			if (HandleShowGiveupChestsFinished != null)
			{
				HandleShowGiveupChestsFinished();
			}
		}

		/// <summary>
		/// Clears the active gacha; the return to the store happens only after the player
		/// acknowledges the message.
		/// </summary>
		private void GachaExpired()
		{
			GachaSystem.Instance.ActiveGachaID = -1;
			
			UIUtility.ShowOKPage("id_gacha_open_failded_title", "id_gacha_check_expired", () => 
			                     {
				BackToStore();
			}, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
		}

		/// <summary>
		/// Shows the single and open-all buttons and tints them white when crystals or tickets
		/// cover the price, gray otherwise. A held ticket replaces the crystal icon and price:
		/// single shows 1, all shows the unopened count.
		/// </summary>
		private void UpdateBuyButtons()
		{
			if (m_GachaInfo != null)
			{
				if(m_OneTimeBuyButton != null)
				{
					bool show = (m_GachaInfo.Cost >= 0 || m_GachaTicketInfo != null);
					m_OneTimeBuyButton.SetActive(show);

					if (show)
					{
                        Color tmp_color = Color.white;

                        if (BagSystem.Instance.Crystal >= m_GachaInfo.Cost || (m_GachaTicketInfo != null && m_GachaTicketInfo.Qty >= 1))
						{
                            tmp_color = Color.white;
                        }
						else
						{
                            tmp_color = Color.gray;
                        }

						if(CrystalBuyButtonImage != null)
						{
							CrystalBuyButtonImage.color = tmp_color;
						}

                        if (CrystalBuyButtonText != null)
                        {
                            CrystalBuyButtonText.color = tmp_color;
                        }

                        if (m_OneTimeBuyAmountText != null)
						{
							m_OneTimeBuyAmountText.color = tmp_color;
						}

						if (m_GachaTicketInfo != null && m_GachaTicketInfo.Qty > 0)
						{
							ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(m_GachaTicketInfo.GachaTicketContent.imageID), m_OneTimeBuyTokenImage, null);
							
							m_OneTimeBuyAmountText.text = 1.ToString();
						}
						else
						{
							m_OneTimeBuyTokenImage.sprite = SpriteManager.Instance.GetSprite(SpriteManager.CrystalSprite);
							m_OneTimeBuyAmountText.text = m_GachaInfo.Cost.ToString();
						}
						
					}
				}
				
				if(m_AllBuyButton != null)
				{
					int t_unopenNum = GetUnopenChestCount();

					// Unlike the single button, a Cost of 0 hides open-all unless a ticket exists.
					bool show = (m_GachaInfo.Cost > 0 || m_GachaTicketInfo != null);
					
					m_AllBuyButton.SetActive(show);
					
					if (show)
					{
                        Color tmp_color = Color.white;

						if (m_GachaTicketInfo != null && m_GachaTicketInfo.Qty > 0)
						{
							// With tickets, affordability compares ticket count with unopened
							// chests; e.g. 2 tickets and 3 unopened chests tint gray.
							tmp_color = (m_GachaTicketInfo.Qty >= t_unopenNum)?Color.white:Color.gray;
						}
						else
						{
                            // For example, Cost 100 with 3 unopened chests prices at 300, so 250
                            // crystals tints gray.
                            tmp_color = (BagSystem.Instance.Crystal >= (m_GachaInfo.Cost * t_unopenNum))?Color.white:Color.gray;
                        }

                        if (TicketBuyButtonImage != null)
                        {
                            TicketBuyButtonImage.color = tmp_color;
                        }

                        if (TicketBuyButtonText != null)
                        {
                            TicketBuyButtonText.color = tmp_color;
                        }

                        if (m_AllBuyAmountText != null)
						{
							m_AllBuyAmountText.color = tmp_color;
						}

						if(m_GachaTicketInfo != null && m_GachaTicketInfo.Qty > 0)
						{
							ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(m_GachaTicketInfo.GachaTicketContent.imageID), m_AllButTokenImage, null);
							m_AllBuyAmountText.text = t_unopenNum.ToString();
						}
						else
						{
							m_AllButTokenImage.sprite = SpriteManager.Instance.GetSprite(SpriteManager.CrystalSprite);
							m_AllBuyAmountText.text = (m_GachaInfo.Cost *t_unopenNum).ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// Give-up and save follow enabled. Back is the opposite of enabled by default and equal to
		/// it with isApplyAll, so (false, true) hides all three and (true) shows give-up and save
		/// with back hidden.
		/// </summary>
		private void UpdateGiveUpButtons(bool enabled, bool isApplyAll = false)
		{
			bool isBackButtonEnabled =  isApplyAll == false ? !enabled : enabled;
			
			if(GiveUpButton != null)
			{
				GiveUpButton.SetActive(enabled);
			}
			if(BackButton != null)
			{
				BackButton.SetActive(isBackButtonEnabled);
			}
			if(SaveProgressButton != null)
			{
				SaveProgressButton.SetActive(enabled);
			}
		}

		/// <summary>
		/// Plays the entry animation on every chest under the container, looked up by component
		/// rather than through GachaChestList.
		/// </summary>
		public void PlayChestItemIn()
		{
			GachaChestItem[] items = m_GachaChestTarget.GetComponentsInChildren<GachaChestItem>();
			foreach(GachaChestItem item in items)
			{
				item.PlayAnimation("GachaChestAni");
			}
		}

		/// <summary>
		/// Set by FinishGachaConfirm and cleared by WaitForMascotEnter; selects the shorter mascot
		/// wait.
		/// </summary>
		private bool m_IsNewTurn = false;
	}
}
