/*
 * Builds the daily bonus page, its reward pop-up and two notification icons for a Unity menu.
 * BonusView runs the page. On enable it subscribes to event-bonus changes and fills a grid of
 * BonusItem cells from BonusSystem's extra bonus list. Then, once per second of server time while
 * the map page is current, it polls the regular bonus count to refresh the buttons, timer text and
 * box graying. ClaimBonus asks BonusSystem for the rewards, prefetches their content, and opens a
 * message box whose content carries a BonusRewardView. That view sorts the reward groups into
 * sections and plays the daily box animations one second apart. BonusNotificationComponent and
 * CollectionRewardNotificationComponent toggle icons from the same systems' events or polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo
{
	namespace Inverse
	{  
		#region [ - M11: Daily Bonus - ]
		/// <summary>
		/// Bonus item in bonus item dispaly panel.
		/// </summary>
		public class BonusItem : MonoBehaviour
		{
			// Prevent serialization warning.
			[SerializeField]
			private Image m_ItemImage;

			// Prevent serialization warning.
			[SerializeField]
			private Text m_ItemQtyText;

			// Prevent serialization warning.
			[SerializeField]
			private Text m_ItemCountDownText;

			//M12 Free Pack
			// Prevent serialization warning.
			[SerializeField]
			private Text m_LastTimesText;

			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_CountDownEffect;

			// Prevent serialization warning.
			[SerializeField]
			private Button m_ItemButton;

			// Prevent serialization warning.
			[SerializeField]
			private Image m_BackgroundImage;

			// Prevent serialization warning.
			[SerializeField]
			private Sprite m_HeroBGSprite;

			// Prevent serialization warning.
			[SerializeField]
			private Sprite m_ItemBGSprite;

			// Prevent serialization warning.
			[SerializeField]
			private Sprite m_CrystalSprite;

			// Prevent serialization warning.
			[SerializeField]
			private Sprite m_CoinSprite;

			[SerializeField]
			private GameObject m_RankStarBackground;

			// Prevent serialization warning.
			[SerializeField]
			private GameObject[] m_RankStarImages;

			// Prevent serialization warning.
			[SerializeField]
			private Sprite[] StarRankSprite;


			/// <summary>
			/// Gets event trigered when item is clicked.
			/// 1st param: Reward item type;
			/// 2nd param: Reward item ID.
			/// </summary>
			public event Action<int, int> ItemClickHandler;

			


			/// <summary>
			/// Inits the item.
			/// </summary>
			/// <param name="bonusInfo">Bonus info.</param>
			public void InitItem(BonusInfo bonusInfo)
			{
				// A null bonus leaves the cell exactly as it was, including any click subscribers
				// from an earlier init, because the return comes before the event is cleared.
				if (bonusInfo == null)
				{
					return;
				}

				// Cells are reused across refreshes, and UpdatePageUI subscribes again after every
				// init; clearing here keeps a click from opening the detail page once per past
				// refresh.
				ItemClickHandler = null;

				// Update visuals.
				if (CommonUtility.CheckListItemValid(bonusInfo.RewardInfoList, 0))
				{
					// Only the first reward of the bonus drives the icon, background, click
					// payload and quantity; any further entries are ignored.
					RewardInfo rewardInfo = bonusInfo.RewardInfoList[0];
                    switch (rewardInfo.RewardTypeObject)
					{
					case RewardInfo.RewardType.Equipment:
						{
							ItemContent itemContent = ContentManager.Instance.GetItemContent(rewardInfo.ID);
							// Star values pack a rank class and a star position, five stars per
							// class: star 7 gives (7-1)/5 = 1, the second background sprite.
							int rankClass = (itemContent.star - 1) / 5;
							// Star 7 gives (7-1)%5 = 1, so the second star object lights. Star 0
							// gives -1, because C# keeps the sign of the dividend, so no star
							// object lights.
							int star = (itemContent.star - 1) % 5;

							// Set image.
							ContentResLoadManager.Instance.LoadImage(
								ContentManager.Instance.GetImageName(itemContent.iconImage),
								m_ItemImage,
								null);

							// Set background.
							if (StarRankSprite != null && rankClass < StarRankSprite.Length)
							{
								// With no sprite for the class, the background keeps whatever
								// sprite it had before.
								m_BackgroundImage.sprite = StarRankSprite[rankClass];
							}

							// Set starts.
							if (m_RankStarImages != null)
							{
								for (int i = 0; i < m_RankStarImages.Length; ++i)
								{
									if (m_RankStarImages[i] != null)
									{
										// Only the star object whose index equals the star
										// position stays active; all the others are hidden.
										m_RankStarImages[i].SetActive(star == i);
									}
								}
							}
						}
						break;
					// Hero class rewards use the hero background and load the class icon by the
					// reward ID directly.
					case RewardInfo.RewardType.HeroClass:
						{
							// Set background.
							m_BackgroundImage.sprite = m_HeroBGSprite;

							// Set hero class image.
							ContentResLoadManager.Instance.LoadImage(
								ContentManager.Instance.GetHeroClassIconImageName(rewardInfo.ID),
								m_ItemImage,
								null);
						}
						break;
					case RewardInfo.RewardType.Crystal:
						{
							// Set background.
							m_BackgroundImage.sprite = m_ItemBGSprite;

							// Set crystal image.
							m_ItemImage.sprite = m_CrystalSprite;
						}
						break;
					case RewardInfo.RewardType.GachaTicket:
						{
							// Set background.
							m_BackgroundImage.sprite = m_ItemBGSprite;

							StoreContent.GachaTicket gachaTicketContent = BagSystem.Instance.GetGachaTicketContent(rewardInfo.ID);

							// Set crystal image.
							ContentResLoadManager.Instance.LoadImage(
								ContentManager.Instance.GetImageName(gachaTicketContent.imageID),
								m_ItemImage,
								null);
						}
						break;
					case RewardInfo.RewardType.Hero:
						{
							// The cached hero info supplies the player's rank for this hero, which
							// picks the class icon below.
							HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(rewardInfo.ID);
							
							HeroContent heroContent = ContentManager.Instance.GetHeroContent(rewardInfo.ID);

							// Rank is one-based into the class list: rank 1 uses classList[0].
							if (heroInfo != null && heroContent!=null && heroContent.classList!=null && heroContent.classList.Count>0)
							{

								// Set background.
								m_BackgroundImage.sprite = m_HeroBGSprite;

								// Set crystal image.
								ContentResLoadManager.Instance.LoadImage(
									ContentManager.Instance.GetHeroClassIconImageName(heroContent.classList[heroInfo.Rank - 1]),
									m_ItemImage,
									null);
							}
							else
							{
								// The cell hides itself when the hero is not cached or has no
								// classes. UpdatePageUI activates reused cells before init, so the
								// cell can reappear on a later refresh.
								gameObject.SetActive(false);
							}
						}
						break;
					case RewardInfo.RewardType.Coins:
						{
							// Set background.
							m_BackgroundImage.sprite = m_ItemBGSprite;

							// Set coins image.
							m_ItemImage.sprite = m_CoinSprite;
						}
						break;
					case RewardInfo.RewardType.Experience:
						{
							// Set background.
							m_BackgroundImage.sprite = m_ItemBGSprite;

							// Experience and stamina items are looked up in the bag. If no item is
							// found, the image keeps its previous sprite and only the background
							// changes.
							ConsumptiveItemInfo itemInfo = BagSystem.Instance.BagInfoObject.GetExperienceItemInfoByID(rewardInfo.ID);

							if (itemInfo != null)
							{
								// Set experience image.
								ContentResLoadManager.Instance.LoadImage(
									itemInfo.ImageName,
									m_ItemImage,
									null);
							}
						}
						break;
					case RewardInfo.RewardType.Stamina:
						{
							// Set background.
							m_BackgroundImage.sprite = m_ItemBGSprite;

							ConsumptiveItemInfo itemInfo = BagSystem.Instance.BagInfoObject.GetStaminaItemInfoByID(rewardInfo.ID);

							if (itemInfo != null)
							{
								// Set stamina image.
								ContentResLoadManager.Instance.LoadImage(
									itemInfo.ImageName,
									m_ItemImage,
									null);
							}
						}
						break;
					// Other reward types leave both the background and the item image unchanged.
					default:
						{
							// EMpty for now.
						}
						break;
					}

					// Register click event.
					if (m_ItemButton != null)
					{
                        // Removing old listeners keeps one listener per init, since the same
                        // button survives across refreshes.
                        m_ItemButton.onClick.RemoveAllListeners();
						m_ItemButton.onClick.AddListener(() =>
							{
								// The handler is read when the click happens, not when the
								// listener is added, so subscriptions made after InitItem returns
								// are still reached.
								if (ItemClickHandler != null)
								{
								// The payload is the reward type enum cast to int plus the reward
								// ID, matching the two event parameters.
								ItemClickHandler((int)(rewardInfo.RewardTypeObject), rewardInfo.ID);
								}
							});
					}
				}

				// Update quantity.
				if (m_ItemQtyText != null && CommonUtility.CheckListItemValid(bonusInfo.RewardInfoList, 0))
				{
					// A quantity of 3 shows as "x3".
					m_ItemQtyText.text = string.Format("x{0}", bonusInfo.RewardInfoList[0].Quantity);
				}

				// Update countdowns..
				// Get current bonus counter.
				int currentBonusCount;
				string nextBonusTimeStamp;
				// Only the available box count is used here; the timestamp is ignored.
				BonusSystem.Instance.GetRegularBonusState(out currentBonusCount, out nextBonusTimeStamp);

				if (m_ItemCountDownText != null)
				{
					// Countdown is compared with the boxes currently available. Countdown 2 with 2
					// boxes gives 0, so the cell shows the claim-now text. Countdown 3 with 1 box
					// shows the turn text formatted with 3, the raw countdown rather than the
					// difference.
					if (bonusInfo.Countdown - currentBonusCount <= 0)
					{
						m_ItemCountDownText.text = SSLocalization.Instance.GetString("id_bonuts_item_getitnow");
					}
					else
					{
						m_ItemCountDownText.text = string.Format(SSLocalization.Instance.GetString("id_bonus_item_turn"), bonusInfo.Countdown);
					}
				}

				// Free Pack
				if (m_LastTimesText != null && m_ItemCountDownText != null)
				{
					// Bonuses with a fixed claim count show how many claims remain.
					if (bonusInfo.HasFixClaimCount == true)
					{
						m_LastTimesText.gameObject.SetActive(true);
						m_LastTimesText.text = string.Format(SSLocalization.Instance.GetString("id_bonus_item_last"), bonusInfo.RemainingClaimCount);	

						// A limited bonus whose countdown is zero hides its countdown label; the
						// same case is grayed out below.
						if(bonusInfo.Countdown == 0)
							m_ItemCountDownText.gameObject.SetActive(false);
						else
							m_ItemCountDownText.gameObject.SetActive(true);
					}
					else
					{
						m_LastTimesText.gameObject.SetActive(false);
						m_ItemCountDownText.gameObject.SetActive(true);
					}

				}

				if (m_ItemImage != null && m_CountDownEffect != null)
				{
					// Reused cells get the normal material back explicitly, so gray from an
					// earlier init does not linger.
					m_ItemImage.material = bonusInfo.HasFixClaimCount == true && bonusInfo.Countdown == 0 ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial();
					// The effect shows when the bonus is claimable now, except for the grayed,
					// limited, zero-countdown case. For example, Countdown 0 without a claim limit
					// and with 0 boxes still shows it.
					m_CountDownEffect.SetActive(bonusInfo.Countdown - currentBonusCount <= 0 && !(bonusInfo.HasFixClaimCount == true && bonusInfo.Countdown == 0));

				}

			}
		}
		
		
		/// <summary>
		/// Gray out component related to daily bonus icon.
		/// </summary>
		public class BonusNotificationComponent : MonoBehaviour 
		{
			// Prevent serialization warning.
			[SerializeField]
			private Image m_Icon;
			
			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_EventIconObject;
			
			// Prevent serialization warning.
			[SerializeField]
			private Text m_NextBonusTimeText;
			
			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_IconEffect;

			// Next update time.
			private DateTime m_NextUpdateTime;

			// Gray out amount.
			private float m_GrayOutAmount = 0.5f;
		
			
			
			// Use this for initialization
			private void Start() 
			{
				// refresh time.
				m_NextUpdateTime = ServerTimeSystem.CurrentServerTime;
				
				// Add event handler for event bonus notification.
				BonusSystem.Instance.NotifyEventBonusChangedHandler += HandleEventBonusChangedNotification;
				// Start sets m_NextUpdateTime to the current time, so the first Update refreshes
				// at once; the icon's initial state comes from HasNewEvent.
				BonusSystem.Instance.NotifyEventBonusSeenHandler += HandleEventBonusSeenNotification;
				
				// Init event icon state.
				EnableEventIcon(BonusSystem.Instance.HasNewEvent);
			}
			
			
			/// <summary>
			/// Unsubscribing is skipped while the application quits, so BonusSystem.Instance is not
			/// reached during shutdown.
			/// </summary>
			private void OnDestroy()
			{
				if (ManagerList.IsQuitting == false)
				{
					BonusSystem.Instance.NotifyEventBonusChangedHandler -= HandleEventBonusChangedNotification;
					BonusSystem.Instance.NotifyEventBonusSeenHandler -= HandleEventBonusSeenNotification;
				}
			}
			
			
			// Update is called once per frame
			private void Update() 
			{
				// Check update time.
				if (ServerTimeSystem.CurrentServerTime < m_NextUpdateTime)
				{
					// Polling is throttled to once per second of server time.
					return;
				}
				
				// Only in page.
				if (UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.MapPage) == false)
				{
					// The next update time is only moved forward after this check, so returning to
					// the map page refreshes on the first frame there.
					return;
				}
				
				// Next update time.
				m_NextUpdateTime = ServerTimeSystem.CurrentServerTime.AddSeconds(1);
				
				// Get current bonus counter.
				int currentBonusCount;
				string nextBonusTimeStamp;
				// The icon grays out when no regular box is available, and the timer text shows
				// the timestamp as it is returned.
				BonusSystem.Instance.GetRegularBonusState(out currentBonusCount, out nextBonusTimeStamp);
				
				// Check gray out icon.
				GrayOutIcon(currentBonusCount == 0);
				
				// Next time text.
				if (m_NextBonusTimeText != null)
				{
					m_NextBonusTimeText.text = nextBonusTimeStamp;
				}
			}
			
			
			/// <summary>
			/// Seeing the event bonus only hides the badge; it does not re-read HasNewEvent.
			/// </summary>
			private void HandleEventBonusSeenNotification()
			{
				// Disable event icon.
				EnableEventIcon(false);
			}
			
			
			/// <summary>
			/// The previous event info is not used; the badge follows HasNewEvent as it is now.
			/// </summary>
			private void HandleEventBonusChangedNotification(BonusSystem.EventBonusInfo previousInfo)
			{
				// Enable icon if needed.
				EnableEventIcon(BonusSystem.Instance.HasNewEvent);
			}
			
			
			private void EnableEventIcon(bool enable)
			{
				if (m_EventIconObject != null)
				{
					m_EventIconObject.SetActive(enable);
				}
			}
			
			/// <summary>
			/// m_GrayOutAmount caches the last applied state as 1 or 0. Its starting value of 0.5
			/// matches neither, so the first call always applies a material, and later calls with
			/// the same state do nothing.
			/// </summary>
			protected void GrayOutIcon(bool isGrayOut)
			{
				var grayOutAmount = isGrayOut ? 1f : 0f;
				// An exact float comparison works here because the field only ever holds 0.5, 0 or
				// 1.
				if (!m_GrayOutAmount.Equals(grayOutAmount))
				{
					var grayOutMaterial = isGrayOut ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial();
					if (m_Icon != null)
					{
						m_Icon.material = grayOutMaterial;
					}
					if (m_IconEffect != null)
					{
						// The glow effect shows only while the icon is not grayed.
						m_IconEffect.SetActive(!isGrayOut);
					}
					m_GrayOutAmount = grayOutAmount;
				}
			}
		}
		
		
		/// <summary>
		/// Bonus reward display view.
		/// </summary>
		public class BonusRewardView : MonoBehaviour
		{
			// Prevent serialization warning.
			[SerializeField]
			private StoreRewardItem m_RewardItemTemplate;

			// Prevent serialization warning.
			[SerializeField]
			private Transform m_ExtraRewardTarget;

			// Prevent serialization warning.
			[SerializeField]
			private Transform m_EventRewardTarget;

			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_RewardScrollObj;

			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_EventOverTextObj;

			// Prevent serialization warning.
			[SerializeField]
			private Text m_EventOverText;

			// Prevent serialization warning.
			[SerializeField]
			private StoreRewardItem[] m_DailyRewardBox = new StoreRewardItem[2];

			/// <summary>
			/// PlayAnimator reads the same index from this list and from m_RewardItemList, pairing
			/// each animator with the daily box added alongside it.
			/// </summary>
			private List<Animator> m_AnimatorList = new List<Animator>();

			private List<StoreRewardItem> m_RewardItemList = new List<StoreRewardItem>();

			/// <summary>
			/// Holds the reward count of the daily group (ID -1); it is the number of box
			/// animations PlayAnimator plays.
			/// </summary>
			private int m_BoxCount;

			/// <summary>
			/// Counts PlayAnimator calls; it starts at 0 and is never reset.
			/// </summary>
			private int animatorCounter;

			/// <summary>
			/// Inits the reward.
			/// </summary>
			/// <param name="rewardSchema">Reward shcema.</param>
			public void Init(ReplyBonusChestRewardSchema rewardSchema, BonusSystem.EventBonusInfo claimEventBonusInfo)
			{
				// Update event term over text.
				if (m_EventOverTextObj != null)
				{
					if (claimEventBonusInfo != null)
					{
						// The notice shows when the event the claim was made under is no longer
						// the current event, either because none is running or because a different
						// ID is.
						m_EventOverTextObj.SetActive(BonusSystem.Instance.CurrentEventBonus == null || claimEventBonusInfo.ID != BonusSystem.Instance.CurrentEventBonus.ID);
						m_EventOverText.text = string.Format(SSLocalization.Instance.GetString("id_bonus_event_end"), claimEventBonusInfo.Name);
					}
					else
					{
						m_EventOverTextObj.SetActive(false);
					}
				}


                
				// Check valid reference.
				if (m_ExtraRewardTarget != null && m_EventRewardTarget != null)
				{
					for (int i = 0; i < rewardSchema.RewardGroupList.Count; ++i)
					{
						if (CommonUtility.CheckListItemValid(rewardSchema.RewardGroupList, i))
						{
							BonusRewardGroupSchema groupSchema = rewardSchema.RewardGroupList[i];
							// Group IDs pick the destination: -1 fills the fixed daily boxes, 0
							// goes to the extra rewards section, and positive IDs go to the event
							// rewards section.
							if (groupSchema.ID == -1)
							{
								for (int n = 0; n < m_DailyRewardBox.Length; n++)
								{
									if ( m_DailyRewardBox.Length > n && m_DailyRewardBox[n] != null)
									{
										// This is reassigned on each box iteration, but it is
										// always the daily group's reward count.
										m_BoxCount = groupSchema.RewardList.Count;
										// Boxes beyond the group's rewards are hidden: with 1
										// reward and 2 boxes, box 0 shows and box 1 hides.
										if (n < m_BoxCount && CommonUtility.CheckListItemValid(groupSchema.RewardList, n))
										{
											m_DailyRewardBox[n].gameObject.SetActive(true);
											m_DailyRewardBox[n].Init(CreatItem(groupSchema.RewardList[n]), false);
											m_RewardItemList.Add(m_DailyRewardBox[n]);
											// Each shown box adds one reward item and one
											// animator, keeping the two lists at matching indexes.
											m_AnimatorList.Add(m_DailyRewardBox[n].GetComponent<Animator>());
										}
										else
										{
											m_DailyRewardBox[n].gameObject.SetActive(false);
										}
									}
								}
							}
							else if (groupSchema.ID == 0)
							{
								for (int k = 0; k < groupSchema.RewardList.Count; ++k)
								{
									if (CommonUtility.CheckListItemValid(groupSchema.RewardList, k))
                                    {
                                        
                                        // Extra and event rewards are new copies of the template,
                                        // one per valid reward, and are also added to
                                        // m_RewardItemList.
                                        var rewardItem = UnityEngine.Object.Instantiate(m_RewardItemTemplate);
                                        m_RewardItemList.Add(rewardItem);
										// Passing false keeps the copy's local layout values
										// instead of its world position under the new parent.
										rewardItem.transform.SetParent(m_ExtraRewardTarget,false);					
										rewardItem.Init(CreatItem(groupSchema.RewardList[k]),false);
									}
								}
							}
							else if (groupSchema.ID > 0)
							{
								for (int l = 0; l < groupSchema.RewardList.Count; ++l)
								{
									if (CommonUtility.CheckListItemValid(groupSchema.RewardList, l))
									{
                                        var rewardItem = UnityEngine.Object.Instantiate(m_RewardItemTemplate);
                                        m_RewardItemList.Add(rewardItem);
										rewardItem.transform.SetParent(m_EventRewardTarget,false);					
										rewardItem.Init(CreatItem(groupSchema.RewardList[l]),false);
									}
                                }
                            }
                        }
                    }

					// Update scroll visibility.
                    if (m_EventRewardTarget != null && m_EventRewardTarget != null && m_RewardScrollObj != null)
					{
						// A section's parent panel is shown only when its target has at least one
						// child.
						m_ExtraRewardTarget.parent.gameObject.SetActive(m_ExtraRewardTarget.childCount > 0);
						m_EventRewardTarget.parent.gameObject.SetActive(m_EventRewardTarget.childCount > 0);

						// The scroll area shows if either section is visible.
						m_RewardScrollObj.SetActive(m_ExtraRewardTarget.parent.gameObject.activeSelf || m_EventRewardTarget.parent.gameObject.activeSelf);
					}
				}
                
                // Starts the box animation chain; when no daily group was given, m_BoxCount stays
                // 0 and the call only advances the counter.
                PlayAnimator();
			}

			/// <summary>
			/// replyConsumptiveItemSchema creat view item
			/// </summary>
			/// <returns>The item.</returns>
			/// <param name="rewards">Reward schema.</param>
			private RewardItem CreatItem(RewardSchema rewards)
			{
				// Each source below overwrites the previous one, so the last non-empty source
				// wins: crystal 50 and gold 100 yield gold 100. With no source at all, a default
				// RewardItem is returned.
				RewardItem rewardItem = new RewardItem();
				if (rewards != null)
				{
					if (rewards.Crystal > 0)
					{
						rewardItem.type = NetServerInterface.WebContentType.CurrencyForCrystal;
						rewardItem.qty = (int)rewards.Crystal;
					}
					if (rewards.Gold > 0)
					{
						rewardItem.type = NetServerInterface.WebContentType.CurrencyForGold;
						rewardItem.qty = (int)rewards.Gold;
					}
					// Within the ticket and consumptive lists every entry is written in turn, so
					// only the last entry remains.
					if (rewards.GachaTickets.Count > 0)
					{
						for (int i = 0; i < rewards.GachaTickets.Count; i++)
						{
							GachaTicketSchema replyTicketSchema = rewards.GachaTickets[i];
							rewardItem.type = NetServerInterface.WebContentType.GachaTicket;
							rewardItem.id = replyTicketSchema.ID;
							rewardItem.qty = replyTicketSchema.Qty;
						}
					}
                    if(rewards.ConsumptiveItems.Count > 0)
					{
						for (int i = 0; i < rewards.ConsumptiveItems.Count; i++)
						{
							ReplyConsumptiveItemSchema replyConsumptiveItemSchema = rewards.ConsumptiveItems[i];
							rewardItem.type = replyConsumptiveItemSchema.Type;
							rewardItem.id = replyConsumptiveItemSchema.ID;
							rewardItem.qty = replyConsumptiveItemSchema.Qty;
						}
					}
                    // A bag reward takes priority over every earlier source; only its first entry
                    // is used, with its content type mapped to a reward type by StoreSystem.
                    if (rewards.RewardList.Count > 0 && CommonUtility.CheckListItemValid<BagItemSchema>(rewards.RewardList, 0))
                    {
                        BagItemSchema rewardBagItem = rewards.RewardList[0];
                        rewardItem.type = StoreSystem.Instance.GetRewardTypeFromContentType(rewardBagItem.ItemType);                            
                        rewardItem.id = rewardBagItem.ItemID;
                        rewardItem.qty = (int)rewardBagItem.Count;
                    }
				}
				return rewardItem;
			}

            /// <summary>
            /// Plays the animator.
            /// </summary>
            private void PlayAnimator()
            {
         
                // With m_BoxCount 2, box 0 plays now and box 1 plays one second later; the third
                // call finds 2 < 2 false, starts no coroutine and ends the chain.
                if(animatorCounter < m_BoxCount)
                {
                    // Hero ring rewards use the hero variant of the box animation; every other
                    // type uses the plain one.
                    string animation = m_RewardItemList[animatorCounter].RewardItem.type != NetServerInterface.WebContentType.HeroRing ? "DailyTwoBoxAni" : "DailyTwoBoxHeroAni";
                    m_AnimatorList[animatorCounter].Play(animation);       
                    StartCoroutine(WaitToPlayNext(1));
                }
                animatorCounter++;
            }
            /// <summary>
            /// Waits, then plays the next box. Unity stops a MonoBehaviour's coroutines when its
            /// GameObject is deactivated or destroyed, which also ends the chain.
            /// </summary>
            private IEnumerator WaitToPlayNext(float waitSecond)
            {
                yield return new WaitForSeconds(waitSecond);
                PlayAnimator();
            }
		}
		
		
		/// <summary>
		/// Bonus view.
		/// </summary>
		public class BonusView : MonoBehaviour
		{
			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_MainScroll;
			
			// Prevent serialization warning.
			[SerializeField]
			private RectTransform m_LayoutPanel;
			
			// Prevent serialization warning.
			[SerializeField]
			private Text m_TimeText;

			// Prevent serialization warning.
			[SerializeField]
			private BonusItem m_BonusItemTemplete;

			// Prevent serialization warning.
			[SerializeField]
			private Transform m_BonusItemTempleteTarget;

			// Prevent serialization warning.
			[SerializeField]
			private EventBonusView m_EventBonusObject;

			// Next update time for time stamp.
			private DateTime m_NextUpdateTime;

			// Prevent serialization warning.
			[SerializeField]
			private Button m_ClaimButton;

			// Prevent serialization warning.
			[SerializeField]
			private Button m_CloseButton;

			// Prevent serialization warning.
			[SerializeField]
			private RewardItemDetail m_RewardItemDetail;

			// If over counter.
			private int m_CurrenBoxCount;

			// Prevent serialization warning.
			[SerializeField]
			private Image[] m_DailyBonusBoxImage = new Image[2];

			// Track claim.
			private bool m_IsClaiming;

			// Claim date info.
			private BonusSystem.EventBonusInfo m_ClaimEvent;
			
			
			/// <summary>
			/// Each enable adds exactly one subscription, and OnDisable removes it, so the page
			/// never holds duplicate handlers.
			/// </summary>
			private void OnEnable()
			{
				// Add event handler for notification.
				BonusSystem.Instance.NotifyEventBonusChangedHandler += HandleEventBonusChangedNotification;

				// Update UI.
				UpdatePageUI();
			}
			
			
			private void OnDisable()
			{
				// Remove handler for notification.
				BonusSystem.Instance.NotifyEventBonusChangedHandler -= HandleEventBonusChangedNotification;
			}
			
			
			/// <summary>
			/// Polling mirrors the notification icon: once per server second, and only while the
			/// map page is current. UpdatePageUI resets the timer, so a rebuild is followed by an
			/// immediate poll.
			/// </summary>
			private void Update()
			{
				// Check if need to update.
				if (ServerTimeSystem.CurrentServerTime < m_NextUpdateTime)
				{
					return;
				}
				
				// Only in page.
				if (UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.MapPage) == false)
				{
					return;
				}
				
				
				// Next update time.
				m_NextUpdateTime = ServerTimeSystem.CurrentServerTime.AddSeconds(1);
				
				// Get current bonus counter.
				int currentBonusCount;
				string nextBonusTimeStamp;
				BonusSystem.Instance.GetRegularBonusState(out currentBonusCount, out nextBonusTimeStamp);

				// Refresh if needed.
				if (m_CurrenBoxCount < currentBonusCount)
				{
					// The grid is rebuilt only when the available count grows, for example from 1
					// to 2 as a new box arrives.
					m_CurrenBoxCount = currentBonusCount;
					UpdatePageUI();
				}
				else
				{
					// A drop, such as after a claim, is only recorded; the claim flow rebuilds the
					// page itself when its dialog closes.
					m_CurrenBoxCount = currentBonusCount;
				}

				// Update time stamp.
				if (m_TimeText != null)
				{
                    
					// With two or more boxes available, no timer is shown.
					if (currentBonusCount >= 2)
					{
						m_TimeText.text = string.Empty;
					}
					else
					{
						m_TimeText.text = string.Format(SSLocalization.Instance.GetString("id_bonus_time"), nextBonusTimeStamp);
                        
					}
				}

				// Gray out unavailable boxes.
                
				for (int i = 0; i < m_DailyBonusBoxImage.Length; ++i)
				{
					if (m_DailyBonusBoxImage[i] != null)
					{
						// Box i is grayed when i is at or past the available count: a count of 1
						// leaves box 0 normal and grays box 1.
						m_DailyBonusBoxImage[i].material = i >= currentBonusCount ? UISharedMaterial.GrayOutMaterial() : UISharedMaterial.NoneGrayOutMaterial();
					}
				}

				// Update page.
				if (m_ClaimButton != null && m_CloseButton != null)
				{
					// The claim button shows while any box is available; otherwise only the close
					// button shows.
					m_ClaimButton.gameObject.SetActive(currentBonusCount > 0);
					m_CloseButton.gameObject.SetActive(currentBonusCount <= 0);
				}
			}
			

			/// <summary>
			/// Updates UI based on daily bonus info.
			/// </summary>
			public void UpdatePageUI()
			{
				// Update flag.
				m_IsClaiming = false;
				
				// Update show time.
				BonusSystem.Instance.UpdateBonusShownTime();

				// Refresh update time.
				m_NextUpdateTime = ServerTimeSystem.CurrentServerTime;

				// Init templates.
				var bonusItemTemplates = m_BonusItemTempleteTarget.GetComponentsInChildren<BonusItem>(true);

				// Existing cells are found with inactive ones included and are reused by index;
				// indexes past them get new instances, which later refreshes then find as
				// children. An invalid entry leaves the cell at its index untouched.
				for (int i = 0; i < BonusSystem.Instance.ExtraBonusList.Count; ++i)
				{
					if (CommonUtility.CheckListItemValid(BonusSystem.Instance.ExtraBonusList, i))
					{
						if (i < bonusItemTemplates.Length)
						{
							// Active first, so an item that InitItem hides stays hidden.
							bonusItemTemplates[i].gameObject.SetActive(true);

							// Process init.
							bonusItemTemplates[i].InitItem(BonusSystem.Instance.ExtraBonusList[i]);

							// Add click handler.
							if (m_RewardItemDetail != null)
							{
								// The subscription comes after InitItem because InitItem clears
								// the event.
								bonusItemTemplates[i].ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
							}
						}
						else
						{
							// Add new if needed.
							var bonusTemplete = UnityEngine.Object.Instantiate(m_BonusItemTemplete);
							bonusTemplete.transform.SetParent(m_BonusItemTempleteTarget, false);
							bonusTemplete.InitItem(BonusSystem.Instance.ExtraBonusList[i]);

							// Add click handler.
							if (m_RewardItemDetail != null)
							{
								bonusTemplete.ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
							}
						}
					}
				}

				// Deactive remained templates.
				for (int i = BonusSystem.Instance.ExtraBonusList.Count; i < bonusItemTemplates.Length; ++i)
				{
					// Cells past the list count are hidden: with 3 bonuses and 5 cells, cells 3
					// and 4 hide.
					bonusItemTemplates[i].gameObject.SetActive(false);
				}

				if (BonusSystem.Instance.CurrentEventBonus != null)
				{
					if (m_EventBonusObject != null)
					{
						m_EventBonusObject.gameObject.SetActive(true);
						m_EventBonusObject.InitEventBonus(BonusSystem.Instance.CurrentEventBonus);
					}

					// Update layout.
					if (m_LayoutPanel != null)
					{
						// The panel is taller while an event bonus is shown (1136 against 850), so
						// there is room for the event section.
						m_LayoutPanel.sizeDelta = new Vector2(852,1136);
					}
				}
				else
				{
					// Hide event icon.
					if (m_EventBonusObject != null)
					{
						m_EventBonusObject.gameObject.SetActive(false);
					}

					// Update layout.
					if (m_LayoutPanel != null)
					{
						m_LayoutPanel.sizeDelta = new Vector2(852,850);
					}
				}
			}


			/// <summary>
			/// Claims the bonus.
			/// </summary>
			public void ClaimBonus()
			{
				// Set flags.
				m_IsClaiming = true;
				// The flag mutes event start and end pop-ups during the claim; only UpdatePageUI
				// clears it. The captured event lets the reward view tell whether that event has
				// since ended.
				m_ClaimEvent = BonusSystem.Instance.CurrentEventBonus;

				// Check bag.
				if (BagSystem.Instance.IsBagFull())
				{
					// A full bag blocks the claim, and dismissing the message closes the bonus
					// page.
					UIUtility.ShowOKPage("id_bag_full_title", 
						"id_bag_full_content",
						String.Empty,
						() =>
						{
							SetBonusPageActive(false);
						});
				}
				else
				{
					// Claim bonus.
					BonusSystem.Instance.ClaimBonus(
						(data) =>
						{
							// Process display.
							if (data != null)
							{
								// Prefetch content.
								for (int i = 0; i < data.RewardGroupList.Count; ++i)
								{
									// Every bag item in every reward of every group is queued for
									// loading before the reward dialog opens.
									if (CommonUtility.CheckListItemValid(data.RewardGroupList, i))
									{
										for (int n = 0; n < data.RewardGroupList[i].RewardList.Count; ++n)
										{
											if (CommonUtility.CheckListItemValid(data.RewardGroupList[i].RewardList, n))
											{
												for (int j = 0; j < data.RewardGroupList[i].RewardList[n].RewardList.Count; ++j)
												{
													if (CommonUtility.CheckListItemValid(data.RewardGroupList[i].RewardList[n].RewardList, j))
													{
														ContentLoaderScheduler.Instance.AddLoadContent(
															data.RewardGroupList[i].RewardList[n].RewardList[j].ItemID,
															data.RewardGroupList[i].RewardList[n].RewardList[j].ItemType, true);
													}
												}
											}
										}
									}
								}

								
								// The dialog is built in the loader's completion callback, so the
								// reward view has its content ready when it appears.
								ContentLoaderScheduler.Instance.LoadGo(
									() =>
									{

										
							// Notify Information.
							UIUtility.ShowOKPage(
								"id_bonus_reward_title",
								String.Empty,
								"GiftBoxContent",
													 UpdatePageUI,
								MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD,
								(messagebox) =>
								{
									// The "GiftBoxContent" content is expected to carry a
									// BonusRewardView, which is given the claim reply and the
									// event captured at claim time. Dismissing the dialog runs
									// UpdatePageUI.
									messagebox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
									GameObject content = messagebox.GetContentGameObject();
									var rewardView = content.GetComponent<BonusRewardView>();
									rewardView.Init(data, m_ClaimEvent);
								},
								"id_ok",
								new string[] {});

									}, true, "id_loading_progress_bonus_item");

							}
						});
				}
			}
			
			
			/// <summary>
			/// The bonus page and the main scroll are shown alternately, never both.
			/// </summary>
			public void SetBonusPageActive(bool active)
			{
				gameObject.SetActive(active);
				
				// Update main scroll.
				if (m_MainScroll != null)
				{
					m_MainScroll.SetActive(! active);
				}
			}
			
			
			/// <summary>
			/// A null previous event means an event has started; otherwise the previous one has
			/// ended. Either dialog rebuilds the page when it closes.
			/// </summary>
			private void HandleEventBonusChangedNotification(BonusSystem.EventBonusInfo previousInfo)
			{
				// Process notification only if not in claiming.
				if (m_IsClaiming == false)
				{
					// Notify as needed.
					if (previousInfo == null)
					{
						// Notify on start.
						UIUtility.ShowOKPage(
							"id_bonus_event_start_title",
							string.Format(SSLocalization.Instance.GetString("id_bonus_event_start"), BonusSystem.Instance.CurrentEventBonus.Name),
							String.Empty,
							UpdatePageUI,
							MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
					}
					else
					{
						// Notify on end.
						UIUtility.ShowOKPage(
							"id_bonus_event_end_title",
							string.Format(SSLocalization.Instance.GetString("id_bonus_event_end"), previousInfo.Name),
							String.Empty,
							UpdatePageUI,
							MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
					}
				}
			}
		}

		#endregion
		
		#region [ - M11: Quest - ]
		/// <summary>
		/// Notification icon for unclaimed collection rewards.
		/// </summary>
		public class CollectionRewardNotificationComponent : MonoBehaviour 
		{
			// Prevent serialization warning.
			[SerializeField]
			private GameObject m_IconObject;
		
			
			
			// Use this for initialization
			private void Start() 
			{
				// Init state.
				UpdateIcon();
				
				// Add event.
				CollectionSystem.Instance.NotifyUpdateHandler += UpdateIcon;
			}
			
			
			/// <summary>
			/// Subscribed in Start after an initial refresh; unsubscribing is skipped while the
			/// application quits.
			/// </summary>
			private void OnDestroy()
			{
				// Remove event.
				if (ManagerList.IsQuitting == false)
				{
					CollectionSystem.Instance.NotifyUpdateHandler -= UpdateIcon;
				}
			}
			
			// Update is called once per frame
			private void Update() 
			{
			
			}
			
			
			private void UpdateIcon()
			{
				if (m_IconObject != null)
				{
					// The icon follows HasUnclaimedReward each time CollectionSystem raises its
					// update event.
					m_IconObject.SetActive(CollectionSystem.Instance.HasUnclaimedReward);
				}
			}
		}
		#endregion
	}
}
