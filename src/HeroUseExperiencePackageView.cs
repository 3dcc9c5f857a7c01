/*
 * Lets the player choose how many of each of three experience packages to use on a hero, previews
 * the resulting level and stats, sends the use request to the server, and then animates the
 * experience bar from the old total up to the hero's current experience. SetUpInfo wires the
 * function bar and calls Reset, which reads owned quantities and the baseline stats. The quantity
 * handlers change m_ExpCountArray through SetExpPackCount, then call UpdateResultExp to refresh
 * the preview. After a successful request, Update drives the catch-up frame by frame and
 * PlayLevelUpFinalAnimation ends it; m_CurrentAnimationState blocks every input handler until
 * then.
 */
using GameUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class HeroUseExperiencePackageView : BaseHeroDetailView
	{
		[SerializeField] 
		private Text m_HeroLevelText;

		[SerializeField] 
		private Text m_HeroMaxLevelText;

		[SerializeField] 
		private Slider m_ExpBar;

		[SerializeField] 
		private Text m_ExpText;

		[SerializeField] 
		private Text m_ExpMaxText;

		[SerializeField] 
		private GameObject m_CompareLevel;

		[SerializeField] 
		private GameObject m_CompareHp;

		[SerializeField] 
		private GameObject m_CompareDef;

		[SerializeField] 
		private GameObject m_CompareAtk;

		[SerializeField] 
		private GameObject m_CompareAp;

		[SerializeField] 
		private GameObject m_SelectionMark;
		
		[SerializeField]
		private Transform[] m_ExpPackTransforms;

		[SerializeField] 
		private Text[] m_ExpPackUseCountText;

		[SerializeField] 
		private Text[] m_ExpPackTotalText;

		[SerializeField] 
		private Text m_CurrentUseCountText;
		
		/// <summary>
		/// Experience points the catch-up animation advances per second of game time.
		/// </summary>
		[SerializeField]
		private float m_ExpIncreaseSpeed = 100f;
		
		/// <summary>
		/// Experience covered by one loop of the bar effect; zero makes the whole catch-up a single
		/// loop.
		/// </summary>
		[SerializeField]
		private uint m_ExpAnimationUnit = 200;

		[SerializeField] 
		private Animator m_LevelUpAnimation;
		
		[SerializeField]
		private Animator m_ExpBarAnimation;

		[SerializeField]
		private RewardItemDetail m_RewardItemDetail;
		
		private Action m_CancelAction;
		
		public event Action CancelActionHandler
		{
			add { m_CancelAction = (Action) Delegate.Combine(m_CancelAction, value); }
			remove { m_CancelAction = (Action) Delegate.Remove(m_CancelAction, value); }
		}
		
		private FunctionBar m_FunctionBarController;

		/// <summary>
		/// Hero experience plus the experience from all selected packages, as previewed before
		/// confirming.
		/// </summary>
		private uint m_ResultExp;
		
		/// <summary>
		/// Thresholds for the displayed level and the next one; both UpdateResultExp and
		/// UpdateStatsForAnimation write them, so they hold whichever ran last.
		/// </summary>
		private float m_ExpForResultLevel;
		
		private float m_ExpForNextLevel;
		
		private int m_ResultLevel;

		/// <summary>
		/// Stats at the hero's level as of the last Reset; the preview compares against these to
		/// decide on green highlighting.
		/// </summary>
		private int m_CurrentHP;
		
		private int m_CurrentDefense;
		
		private int m_CurrentAttack;
		
		private int m_CurrentAbilityPoint;
		
		private int m_CurrentSelectedPackageIndex;

		/// <summary>
		/// One request entry per package id, built once and reused; ConfirmUsePackage overwrites
		/// each Qty in the same order as m_sExperiencePackageID.
		/// </summary>
		private List<ConsumptiveItemSchema> m_ExpItemList;
		
		/// <summary>
		/// Parallel to m_sExperiencePackageID: bag info per package (null when the bag lookup
		/// returns null) and the count chosen for it.
		/// </summary>
		private ConsumptiveItemInfo[] m_ExpInfoArray = new ConsumptiveItemInfo[m_sExperiencePackageID.Length];
		
		private int[] m_ExpCountArray = new int[m_sExperiencePackageID.Length];

		private uint m_TotalIncreasedExp;

		/// <summary>
		/// Experience and level currently shown by the animation; they start at the values saved in
		/// ConfirmUsePackage and climb toward m_HeroInfo.Experience.
		/// </summary>
		private uint m_AnimationExp;
		
		/// <summary>
		/// Carries the fractional part of each frame's increment, so slow speeds still accumulate.
		/// </summary>
		private float m_AnimationExpFraction;
		
		private int m_AnimationLevel;
		
		private float m_ExpAnimationRepeatCount = 1;

		private AnimationState m_CurrentAnimationState = AnimationState.NotInAnimation;
		
		private static readonly int[] m_sExperiencePackageID = new[]
		{
			1,
			2,
			3
		};
		
		private enum AnimationState
		{
			NotInAnimation,
			LevelUpAnimation,
			FinalAnimation
		}
		
		public override void SetUpInfo()
		{
			if (m_HeroInfo == null)
			{
				return;
			}
			
			base.SetUpInfo();

			// The function bar is found in the scene rather than serialized; when none exists, the
			// confirm button is never toggled.
			m_FunctionBarController = FindObjectOfType<FunctionBar>();
			SetFunctionBar();

			if (m_HeroMaxLevelText != null)
			{
				m_HeroMaxLevelText.text = m_HeroInfo.MaxLevel.ToString();
			}
			
			Reset();
		}

		private void Reset()
		{
			m_CurrentHP = m_ClassInfo.GetHPByLevel(m_HeroInfo.Level, m_HeroInfo.Rank);
			m_CurrentDefense = m_ClassInfo.GetDefenseByLevel(m_HeroInfo.Level, m_HeroInfo.Rank);
			m_CurrentAttack = m_ClassInfo.GetAttackByLevel(m_HeroInfo.Level, m_HeroInfo.Rank);
			m_CurrentAbilityPoint = m_ClassInfo.GetAbilityPointByLevel(m_HeroInfo.Level, m_HeroInfo.Rank);
			
			// Rereads owned quantities and zeroes each chosen count, which also clears the
			// selection after a confirm. A package whose bag lookup returns null keeps its
			// previous count, but UpdateResultExp ignores it.
			for (int i = 0; i < m_sExperiencePackageID.Length; i++)
			{
				m_ExpInfoArray[i] = BagSystem.Instance.BagInfoObject.GetExperienceItemInfoByID(m_sExperiencePackageID[i]);
				if (m_ExpInfoArray[i] != null)
				{
					SetExpPackCount(i, 0);
					if (m_ExpPackTotalText != null && i < m_ExpPackTotalText.Length && m_ExpPackTotalText[i] != null)
					{
						m_ExpPackTotalText[i].text = m_ExpInfoArray[i].Quantity.ToString();
					}
				}
			}

			if (m_ExpItemList == null)
			{
				m_ExpItemList = new List<ConsumptiveItemSchema>();
			
				for (int i = 0; i < m_sExperiencePackageID.Length; i++)
				{
					ConsumptiveItemSchema item = new ConsumptiveItemSchema();
					item.ID = m_sExperiencePackageID[i];
					item.Qty = 0;
					m_ExpItemList.Add(item);
				}
			}
			
			UpdateCurrentCount();
			UpdateResultExp();
		}

		private void SetFunctionBar()
		{
			if (m_FunctionBarController != null)
			{
				m_FunctionBarController.SetTwoButtonLayout();

				// Button 0 goes back and button 1 confirms; UpdateResultExp enables button 1 only
				// while some package in the bag has a positive count.
				m_FunctionBarController.SetButtonCallbackByIndex(0, Back);
				m_FunctionBarController.SetButtonByIndex(1, "id_confirm", SpriteManager.FunctionBarConfirmSprite, 
					SpriteManager.FunctionBarConfirmGraySprite, ConfirmUsePackage);
			}
		}

		protected override void FillInParameter()
		{
		}

		private void UpdateStats()
		{
			if (m_HeroInfo == null)
			{
				return;
			}

			Color32 white = new Color32(0xFF, 0xF4, 0xB6, 0xFF);
			Color32 green = new Color32(0x5B, 0xC9, 0x65, 0xFF);

			if (m_CompareLevel != null && m_HeroLevelText != null)
			{
				m_HeroLevelText.text = m_ResultLevel.ToString();
				if (m_ResultLevel > m_HeroInfo.Level)
				{
					m_CompareLevel.SetActive(true);
					m_HeroLevelText.color = green;
				}
				else
				{
					m_CompareLevel.SetActive(false);
					m_HeroLevelText.color = white;
				}
			}

			if (m_ExpBar != null && m_ExpText != null && m_ExpMaxText != null)
			{
				if (m_ResultLevel == m_HeroInfo.MaxLevel)
				{
					m_ExpText.gameObject.SetActive(false);
					m_ExpMaxText.gameObject.SetActive(true);
					
					m_ExpBar.value = 1;
				}
				else
				{
					m_ExpText.gameObject.SetActive(true);
					m_ExpMaxText.gameObject.SetActive(false);
					
					// The bar shows progress within the result level. For example, 350 exp between
					// thresholds 300 and 400 gives 50/100 and a value of 0.5. A span of 0.01 or
					// less shows an empty bar instead of dividing.
					float exp = m_ResultExp - m_ExpForResultLevel;
					float maxExp = m_ExpForNextLevel - m_ExpForResultLevel;
					if (maxExp > 0.01f)
					{
						m_ExpBar.value = exp / maxExp;
					}
					else
					{
						m_ExpBar.value = 0;
					}
					
					m_ExpText.text = exp + "/" + Mathf.RoundToInt(maxExp);
				}
			}

			if (m_CompareHp != null && HeroHp != null)
			{
				int maxHP = m_ClassInfo.GetHPByLevel(m_ResultLevel, m_HeroInfo.Rank);
				HeroHp.text = maxHP.ToString();
				if (maxHP > m_CurrentHP)
				{
					m_CompareHp.SetActive(true);
					HeroHp.color = green;
				}
				else
				{
					m_CompareHp.SetActive(false);
					HeroHp.color = white;
				}
			}

			if (m_CompareDef != null && HeroDef != null)
			{
				int def = m_ClassInfo.GetDefenseByLevel(m_ResultLevel, m_HeroInfo.Rank);
				HeroDef.text = def.ToString();
				if (def > m_CurrentDefense)
				{
					m_CompareDef.SetActive(true);
					HeroDef.color = green;
				}
				else
				{
					m_CompareDef.SetActive(false);
					HeroDef.color = white;
				}
			}

			if (m_CompareAtk != null && HeroAtk != null)
			{
				int atk = m_ClassInfo.GetAttackByLevel(m_ResultLevel, m_HeroInfo.Rank);
				HeroAtk.text = atk.ToString();
				if (atk > m_CurrentAttack)
				{
					m_CompareAtk.SetActive(true);
					HeroAtk.color = green;
				}
				else
				{
					m_CompareAtk.SetActive(false);
					HeroAtk.color = white;
				}
			}

			if (m_CompareAp != null && HeroAp != null)
			{
				int ap = m_ClassInfo.GetAbilityPointByLevel(m_ResultLevel, m_HeroInfo.Rank);
				HeroAp.text = ap.ToString();
				if (ap > m_CurrentAbilityPoint)
				{
					m_CompareAp.SetActive(true);
					HeroAp.color = green;
				}
				else
				{
					m_CompareAp.SetActive(false);
					HeroAp.color = white;
				}
			}
		}

		private void UpdateResultExp()
		{
			bool canUsePackage = false;
			
			m_ResultExp = m_HeroInfo.Experience;
			for (int i = 0; i < m_ExpInfoArray.Length; i++)
			{
				if (m_ExpInfoArray[i] != null && m_ExpCountArray[i] > 0)
				{
					// Each selected package adds its count times its ItemValue.
					m_ResultExp += (uint)(m_ExpCountArray[i] * m_ExpInfoArray[i].ItemValue);
					canUsePackage = true;
				}
			}

			m_ResultLevel = -1;
			// The first level whose threshold exceeds the total sets the result one level below
			// it. For example, at level 5 with 350 exp, thresholds of 300 for level 5 and 400 for
			// level 6 give level 5. If no threshold up to MaxLevel is exceeded, the result is
			// MaxLevel.
			for (int i = m_HeroInfo.Level; i <= m_HeroInfo.MaxLevel; i++)
			{
				float requireExp = TeamSystem.Instance.GetHeroLvExp(i, m_HeroInfo.Rank);
				if (m_ResultExp < requireExp)
				{
					m_ResultLevel = i - 1;
					m_ExpForNextLevel = requireExp;
					break;
				}

				m_ExpForResultLevel = requireExp;
			}

			if (m_ResultLevel < 0)
			{
				m_ResultLevel = m_HeroInfo.MaxLevel;
			}

			UpdateStats();

			if (m_FunctionBarController != null)
			{
				m_FunctionBarController.SetInteractableByIndex(1, canUsePackage);
			}
		}

		private void SetExpPackCount(int index, int count)
		{
			if (index < 0 || index >= m_sExperiencePackageID.Length)
			{
				return;
			}
			
			// Counts below 0, counts above the owned quantity, and packages missing from the bag
			// are ignored without feedback; this is how Increase and Decrease stop at their
			// limits.
			if (count < 0 || m_ExpInfoArray[index] == null || count > m_ExpInfoArray[index].Quantity)
			{
				return;
			}
			
			m_ExpCountArray[index] = count;

			if (m_ExpPackUseCountText != null && index < m_ExpPackUseCountText.Length && m_ExpPackUseCountText[index] != null)
			{
				m_ExpPackUseCountText[index].text = count.ToString();
			}
		}

		private void UpdateCurrentCount()
		{
			// Copies the selected package's count label text, so it depends on SetExpPackCount
			// having written that label.
			if (m_CurrentUseCountText != null && m_CurrentSelectedPackageIndex < m_ExpPackUseCountText.Length && m_ExpPackUseCountText[m_CurrentSelectedPackageIndex] != null)
			{
				m_CurrentUseCountText.text = m_ExpPackUseCountText[m_CurrentSelectedPackageIndex].text;
			}
		}

		public void ConfirmUsePackage()
		{
			if (IsPlayingAnimation())
			{
				return;
			}
			
			if (m_ExpItemList == null)
			{
				return;
			}

			for (int i = 0; i < m_ExpItemList.Count; i++)
			{
				// Counts are copied into the reused request list by index, matching
				// m_sExperiencePackageID.
				m_ExpItemList[i].Qty = m_ExpCountArray[i];
			}

			// Saved before the request so the animation starts from the pre-use totals and runs up
			// to whatever m_HeroInfo.Experience holds when the success handler fires.
			m_AnimationExp = m_HeroInfo.Experience;
			m_AnimationLevel = m_HeroInfo.Level;
			
			ServerConnection connection = ServerConnection.CreateServerConnectionUI(
				new RequestUseExperiencePackage(m_HeroInfo.ItemID, m_ExpItemList), null, true);
			if (null != connection)
			{
				var retry_counter = 0;
				// Connection failures are retried only for error ids of zero or below. Timeouts
				// are retried twice, since the captured counter reaches 3 on the third timeout.
				connection.CanConnectionFailedRetryHandler = (int errorID) => errorID <= 0;
				connection.CanTimeOutRetryHandler = () => ++retry_counter < 3;
				connection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) =>
				{
					PlayLevelUpAnimation();
				};
			}
		}

		public void Back()
		{
			if (IsPlayingAnimation())
			{
				return;
			}
			
			// The cancel callback fires once and is then cleared, so listeners must subscribe
			// again before the next Back.
			if (m_CancelAction != null)
			{
				m_CancelAction();
				m_CancelAction = null;
			}
			
			gameObject.SetActive(false);
		}

		public void SelectPackage(int index)
		{
			if (IsPlayingAnimation())
			{
				return;
			}
			
			if (index != m_CurrentSelectedPackageIndex && index >= 0 && index < m_sExperiencePackageID.Length)
			{
				m_CurrentSelectedPackageIndex = index;

				if (m_SelectionMark != null && m_ExpPackTransforms != null && index < m_ExpPackTransforms.Length && m_ExpPackTransforms[index] != null)
				{
					// Reparenting with worldPositionStays set to false keeps the mark's local
					// offset under each package slot.
					m_SelectionMark.transform.SetParent(m_ExpPackTransforms[index], false);
				}
				
				UpdateCurrentCount();
			}
		}

		public void IncreaseQuantity()
		{
			// Adding stops once the preview reaches MaxLevel, though the last package added may
			// overshoot the experience needed.
			if (IsPlayingAnimation() || m_ResultLevel == m_HeroInfo.MaxLevel)
			{
				return;
			}
			
			SetExpPackCount(m_CurrentSelectedPackageIndex, m_ExpCountArray[m_CurrentSelectedPackageIndex] + 1);
			UpdateCurrentCount();
			UpdateResultExp();
		}

		public void DecreaseQuantity()
		{
			if (IsPlayingAnimation())
			{
				return;
			}
			
			SetExpPackCount(m_CurrentSelectedPackageIndex, m_ExpCountArray[m_CurrentSelectedPackageIndex] - 1);
			UpdateCurrentCount();
			UpdateResultExp();
		}

		public void AutoCalculate()
		{
			if (IsPlayingAnimation())
			{
				return;
			}
			
			// Experience still missing to reach the MaxLevel threshold; when it is zero or less,
			// nothing changes.
			int lack = Mathf.RoundToInt(TeamSystem.Instance.GetHeroLvExp(m_HeroInfo.MaxLevel, m_HeroInfo.Rank)) - (int)m_HeroInfo.Experience;
			if (lack <= 0)
			{
				return;
			}
			
			// Greedy pass from the last package to the first. Each package takes as many whole
			// units as fit in the remaining lack, capped by its quantity; packages that cannot be
			// used are set to 0.
			for (int i = m_sExperiencePackageID.Length - 1; i >= 0; i--)
			{
				ConsumptiveItemInfo item = m_ExpInfoArray[i];
				if (lack > 0 && item != null && item.ItemValue > 0)
				{
					int count = lack / item.ItemValue;
					count = Mathf.Min(count, item.Quantity);
						
					SetExpPackCount(i, count);

					lack -= count * item.ItemValue;
				}
				else
				{
					SetExpPackCount(i, 0);
				}
			}

			// If an exact fill was impossible, one more unit of the lowest-index package with
			// spare quantity is added, overshooting the need. Lower-index packages are then
			// removed while they fit in the overshoot. For example, with values 100 and 500,
			// quantities 1 and 2, and a lack of 650: the greedy pass picks one of each, leaving
			// 50. The extra 500 makes the lack -450, and trimming drops the 100, ending at 1000.
			if (lack > 0)
			{
				int selectedIndex = -1;
				for (int i = 0; i < m_sExperiencePackageID.Length; i++)
				{
					ConsumptiveItemInfo item = m_ExpInfoArray[i];
					if (item != null && item.ItemValue > 0 && item.Quantity > m_ExpCountArray[i])
					{
						SetExpPackCount(i, m_ExpCountArray[i] + 1);

						lack -= item.ItemValue;
						selectedIndex = i;
						break;
					}
				}

				if (selectedIndex > 0)
				{
					for (int i = selectedIndex - 1; i >= 0; i--)
					{
						if (lack >= 0)
						{
							break;
						}
						
						ConsumptiveItemInfo item = m_ExpInfoArray[i];
						if (item != null && item.ItemValue > 0)
						{
							int count = Mathf.Min(-lack / item.ItemValue, m_ExpCountArray[i]);
							SetExpPackCount(i, m_ExpCountArray[i] - count);

							lack += count * item.ItemValue;
						}
					}
				}
			}
			
			UpdateCurrentCount();
			UpdateResultExp();
		}

		private void Update()
		{
			if (m_CurrentAnimationState == AnimationState.LevelUpAnimation)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// A click skips ahead by jumping straight to the target experience.
					m_AnimationExp = m_HeroInfo.Experience;
				}
				// At speed 100 with a 0.016 s frame, 1.6 is added: 1 point advances and 0.6
				// carries over.
				m_AnimationExpFraction += m_ExpIncreaseSpeed * Time.deltaTime;
				uint step = (uint)m_AnimationExpFraction;
				m_AnimationExpFraction -= step;
				m_AnimationExp += step;
				if (m_AnimationExp >= m_HeroInfo.Experience)
				{
					m_AnimationExp = m_HeroInfo.Experience;
				}
					
				UpdateStatsForAnimation();
				
				if (m_AnimationExp >= m_HeroInfo.Experience)
				{
					// StartCoroutine runs the coroutine up to its first yield at once, switching
					// the state to FinalAnimation so this branch is not entered again on the next
					// frame.
					StartCoroutine(PlayLevelUpFinalAnimation());
				}
			}
		}

		private void PlayLevelUpAnimation()
		{
			m_CurrentAnimationState = AnimationState.LevelUpAnimation;
			
			if (m_ExpBar != null && m_ExpBar.handleRect != null)
			{
				m_ExpBar.handleRect.gameObject.SetActive(true);
			}
			
			m_TotalIncreasedExp = m_HeroInfo.Experience - m_AnimationExp;
			// Integer division plus one; for example, 450 gained with a unit of 200 gives 3 loops
			// of the bar effect.
			m_ExpAnimationRepeatCount = m_ExpAnimationUnit <= 0 ? 1 : m_TotalIncreasedExp / m_ExpAnimationUnit + 1;
			
			// Reset rebases the preview and zeroes the chosen counts; UpdateStatsForAnimation then
			// overwrites the display with the animated values.
			Reset();
			UpdateStatsForAnimation();
		}

		private void UpdateStatsForAnimation()
		{
			if (m_HeroInfo == null)
			{
				return;
			}
			
			// Fraction of the gain already shown, from 0 to 1; when there is no gain, the
			// animation shows as complete.
			uint curExp = m_TotalIncreasedExp - (m_HeroInfo.Experience - m_AnimationExp);
			float playPos = m_TotalIncreasedExp <= 0 ? 1 : (float)curExp / m_TotalIncreasedExp;
			
			int resultLevel = -1;
			// Same threshold search as UpdateResultExp, but started from the animated level so the
			// level only moves upward.
			for (int i = m_AnimationLevel; i <= m_HeroInfo.MaxLevel; i++)
			{
				float requireExp = TeamSystem.Instance.GetHeroLvExp(i, m_HeroInfo.Rank);
				if (m_AnimationExp < requireExp)
				{
					resultLevel = i - 1;
					m_ExpForNextLevel = requireExp;
					break;
				}

				m_ExpForResultLevel = requireExp;
			}

			if (resultLevel < 0)
			{
				resultLevel = m_HeroInfo.MaxLevel;
			}

			// Crossing a level restarts the level-up effect from the beginning and commits the new
			// level.
			if (m_AnimationLevel < resultLevel)
			{
				if (m_LevelUpAnimation != null)
				{
					m_LevelUpAnimation.gameObject.SetActive(true);
					m_LevelUpAnimation.Play("HeroEXPLvevelUpAni", -1, 0);
				}
				
				m_AnimationLevel = resultLevel;
			}

			if (m_HeroLevelText != null)
			{
				m_HeroLevelText.text = m_AnimationLevel.ToString();
			}

			if (m_ExpBar != null && m_ExpText != null && m_ExpMaxText != null)
			{
				if (m_AnimationLevel == m_HeroInfo.MaxLevel)
				{
					m_ExpText.gameObject.SetActive(false);
					m_ExpMaxText.gameObject.SetActive(true);
					
					m_ExpBar.value = 1;
				}
				else
				{
					m_ExpText.gameObject.SetActive(true);
					m_ExpMaxText.gameObject.SetActive(false);
					
					float exp = m_AnimationExp - m_ExpForResultLevel;
					float maxExp = m_ExpForNextLevel - m_ExpForResultLevel;
					if (maxExp > 0.01f)
					{
						m_ExpBar.value = exp / maxExp;
					}
					else
					{
						m_ExpBar.value = 0;
					}
					
					m_ExpText.text = exp + "/" + Mathf.RoundToInt(maxExp);
				}
			}

			if (HeroHp != null)
			{
				int maxHP = m_ClassInfo.GetHPByLevel(m_AnimationLevel, m_HeroInfo.Rank);
				HeroHp.text = maxHP.ToString();
			}

			if (HeroDef != null)
			{
				int def = m_ClassInfo.GetDefenseByLevel(m_AnimationLevel, m_HeroInfo.Rank);
				HeroDef.text = def.ToString();
			}

			if (HeroAtk != null)
			{
				int atk = m_ClassInfo.GetAttackByLevel(m_AnimationLevel, m_HeroInfo.Rank);
				HeroAtk.text = atk.ToString();
			}

			if (m_CompareAp != null && HeroAp != null)
			{
				int ap = m_ClassInfo.GetAbilityPointByLevel(m_AnimationLevel, m_HeroInfo.Rank);
				HeroAp.text = ap.ToString();
			}

			if (m_ExpBarAnimation != null)
			{
				// Loops the bar effect m_ExpAnimationRepeatCount times over the catch-up; for
				// example, with 3 loops at halfway progress, 1.5 wraps to a normalized time of
				// 0.5.
				m_ExpBarAnimation.Play("HeroInfoUpXPAni", 0, (playPos * m_ExpAnimationRepeatCount) % 1.0f);
			}
		}

		private IEnumerator PlayLevelUpFinalAnimation()
		{
			m_CurrentAnimationState = AnimationState.FinalAnimation;
			
			// Pins the bar effect to its end, then waits a second before hiding the level-up
			// effect and unlocking input.
			if (m_ExpBar != null && m_ExpBar.handleRect != null)
			{
				m_ExpBar.handleRect.gameObject.SetActive(false);
			}
			
			if (m_ExpBarAnimation != null)
			{
				m_ExpBarAnimation.Play("HeroInfoUpXPAni", 0, 1.0f);
			}

			yield return new WaitForSeconds(1.0f);
			
			if (m_LevelUpAnimation != null)
			{
				m_LevelUpAnimation.gameObject.SetActive(false);
			}
			
			m_CurrentAnimationState = AnimationState.NotInAnimation;
		}

		private bool IsPlayingAnimation()
		{
			if (m_CurrentAnimationState != AnimationState.NotInAnimation)
			{
				return true;
			}
			
			// Input also stays blocked while the level-up effect is active and its current layer 0
			// state has not reached its end.
			if (m_LevelUpAnimation != null && m_LevelUpAnimation.gameObject.activeSelf)
			{
				if (m_LevelUpAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
				{
					return true;
				}
			}

			return false;
		}

		public void ShowExpPackageDetail(int index)
		{
			if (m_RewardItemDetail != null)
			{
				// Shows the detail popup for the package id at the given slot.
				m_RewardItemDetail.ShowRewardItemDetail(7, m_sExperiencePackageID[index]);
			}
		}
	}
}
