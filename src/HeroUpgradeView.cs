/*
 * Drives a hero rank-up screen. SetUpInfo fills in a preview of the hero at the next rank: level 1
 * stats, star count, max level, an empty exp bar and the next leader skill still to unlock. It
 * also marks each stat that rises compared with the current rank at its max level. SetCostButton
 * shows the current rank's gold and hero-copy costs and picks one of two button backgrounds.
 * ConfirmUpgrade repeats those checks, then sends an upgrade request whose success handler spawns
 * a result effect that closes the view through CancelUpgrade. SetUpInfo must run first, since
 * NowHeroRank is captured there and read later by FillInParameter and the success handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class HeroUpgradeView : BaseHeroDetailView
    {
        [SerializeField]
        private Text HeroLv;

        [SerializeField]
        private Text HeroMaxLv;

        /// <summary>
        /// Any value set in the Inspector is overwritten by SetUpInfo with the hero's rank at setup
        /// time; the stat preview and the result effect use this copy, not m_HeroInfo.Rank.
        /// </summary>
        [SerializeField]
        private int NowHeroRank;

        [SerializeField]
        private Slider ExpBar;

        [SerializeField]
        private Text ExpText;

        [SerializeField]
        private Text UpgradeCost;

        [SerializeField]
        private Text HeroCountText;

        /// <summary>
        /// SetCostButton keeps exactly one of these two backgrounds active when both are assigned.
        /// </summary>
        [SerializeField]
        private GameObject m_CanUpgradeButtonBackGround;

        [SerializeField]
        private GameObject m_NoUpgradeButtonBackGround;

        /// <summary>
        /// Indicator objects that SetCompare turns on only for stats that are strictly higher after
        /// the rank-up.
        /// </summary>
        [SerializeField]
        private GameObject CompareHp;

        [SerializeField]
        private GameObject CompareDef;

        [SerializeField]
        private GameObject CompareAtk;

        [SerializeField]
        private GameObject CompareAp;

        [SerializeField]
        private GameObject CompareCritRate;

        [SerializeField]
        private GameObject CompareCritDmg;

        /// <summary>
        /// Prefab cloned under "MessageBoxCanvas" after a successful upgrade reply.
        /// </summary>
        [SerializeField]
        private GameObject HeroTemplate;

        /// <summary>
        /// Prefab cloned by ShowTextOut only when no TextPopEffectComponent already exists in the
        /// scene.
        /// </summary>
        [SerializeField]
        private TextPopEffectComponent TextOut;

        [SerializeField]
        private GameObject ActiveSkillIcon;

        [SerializeField]
        private GameObject LeaderSkillIcon;

        /// <summary>
        /// Reparented under the highest lit rank star each time SetUpInfo runs.
        /// </summary>
        [SerializeField]
        private Transform m_StarAnim;

        private FunctionBar m_FunctionBarController;

        /// <summary>
        /// Raised first by CancelUpgrade, before the pop text is destroyed and the view is hidden.
        /// </summary>
        public event System.Action CancelUpgradeHandler;

        public override void SetUpInfo()
        {
            if (m_HeroInfo == null)
                return;

            base.SetUpInfo();

            // Looked up again on every setup, so the cancel callback is bound to whichever
            // FunctionBar is in the scene now.
            m_FunctionBarController = FindObjectOfType<FunctionBar>();

            SetFunctionBar();

            // Must be set before SetCompare and FillInParameter run below, since both read it.
            NowHeroRank = m_HeroInfo.Rank;
            ConfigContent tContent = ContentManager.Instance.ConfigContent;

            // Rank > 0 is needed because SetCostButton and SetCompare index rankList[Rank - 1];
            // Rank < rankList.Count covers rankList[Rank] here and in SetCompare.
            if (tContent != null
                && m_HeroInfo.Rank < m_HeroInfo.ClassList.Count
                && m_HeroInfo.Rank > 0 && m_HeroInfo.Rank < tContent.rankList.Count)
            {

                // Index Rank is the next rank's entry, while SetCostButton reads the current rank
                // at Rank - 1; only its maxLv is shown.
                ConfigContent.RankData tRankData = tContent.rankList[m_HeroInfo.Rank];

                // Fills the cost labels and button state first, then the stat colours and
                // indicators.
                SetCostButton();
                SetCompare();
                
                for (int i = 0; i < HeroRankStar.Count; i++)
                {
                    // Lights Rank + 1 stars: with Rank 2, stars 0, 1 and 2 are active and the rest
                    // are hidden.
                    HeroRankStar[i].SetActive(i < m_HeroInfo.Rank + 1);
                }

                if (m_StarAnim != null)
                {
                    // Passing false keeps the animation's local offset, so it sits on the star at
                    // index Rank, the last one lit.
                    m_StarAnim.SetParent(HeroRankStar[m_HeroInfo.Rank].transform, false);
                }

                if (HeroLv != null && HeroMaxLv != null && tRankData != null)
                {
                    // A hero that has just ranked up starts at level 1, so the current level label
                    // is fixed.
                    HeroLv.text = "1";                    
                    HeroMaxLv.text = tRankData.maxLv.ToString ();
                }

                if (m_ClassInfo != null
                    && HeroHp != null && HeroDef != null &&  HeroAtk != null &&  HeroAp != null)
                {
                    // Stats are level 1 at rank NowHeroRank + 1, the same values FillInParameter
                    // feeds into skill descriptions.
                    HeroHp.text = m_ClassInfo.GetHPByLevel(1, this.NowHeroRank + 1).ToString();
                    HeroDef.text = m_ClassInfo.GetDefenseByLevel(1, this.NowHeroRank + 1).ToString();
                    HeroAtk.text = m_ClassInfo.GetAttackByLevel(1, this.NowHeroRank + 1).ToString();
                    HeroAp.text = m_ClassInfo.GetAbilityPointByLevel(1, this.NowHeroRank + 1).ToString();
                }

                float tExp = 0.0f;
                // The bar's span is the difference between GetHeroLvExp for levels 2 and 1 at the
                // next rank; for example, 300 and 100 give a text of "0/200" and a bar value of 0.
                float tNextExp = TeamSystem.Instance.GetHeroLvExp(2, m_HeroInfo.Rank + 1) - TeamSystem.Instance.GetHeroLvExp(1, m_HeroInfo.Rank + 1);
                
                // Avoids dividing by a zero or near-zero span.
                if (tNextExp > 0.001f)
                {
                    ExpBar.value = tExp / tNextExp;
                }
                else
                {
                    ExpBar.value = 0.0f;
                }
                
                ExpText.text = tExp + "/" + tNextExp;
    
              
                if (LeaderSkillDescription != null && LeaderLockText != null)
                {
                    // Scans from the next rank up to ClassList.Count inclusive; the first rank
                    // whose class content has a leader passive supplies the description and the
                    // unlock rank number. If none has one, both texts keep their previous values.
                    for (int i = m_HeroInfo.Rank + 1; i <= m_HeroInfo.ClassList.Count; ++i)
                    {
                        HeroClassContent leaderData = null;
                        if (m_HeroInfo.TryGetClassContentByRank(i, out leaderData))
                        {
                            if (leaderData.leaderPassive > 0)
                            {
                                // Fills the $ placeholders first so the parsed description uses
                                // the next-rank level 1 stats.
                                FillInParameter();
                                LeaderSkillDescription.text = DescriptionParser.ParseDescription(ContentLocaleTable.GetSkillDesc(leaderData.leaderPassive), m_HeroParameters);
                                LeaderLockText.text = string.Format(SSLocalization.Instance.GetString("id_hero_skill_lock"), i);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the placeholder values from next-rank level 1 stats, raising HP, ATK and AP to at
        /// least 1 and DEF to at least 0. Equipment entries get the fixed values 1 or 0, and each
        /// $MAX value copies its base stat.
        /// </summary>
        protected override void FillInParameter()
        {
            if (m_ClassInfo == null)
            {
                return;
            }

            m_HeroParameters["$HP"] = Mathf.Max(m_ClassInfo.GetHPByLevel(1, this.NowHeroRank + 1), 1);
            m_HeroParameters["$DEF"] = Mathf.Max(m_ClassInfo.GetDefenseByLevel(1, this.NowHeroRank + 1), 0);
            m_HeroParameters["$ATK"] = Mathf.Max(m_ClassInfo.GetAttackByLevel(1, this.NowHeroRank + 1), 1);
            m_HeroParameters["$AP"] = Mathf.Max(m_ClassInfo.GetAbilityPointByLevel(1, this.NowHeroRank + 1), 1);
            m_HeroParameters["$EQHP"] = 1;
            m_HeroParameters["$EQDEF"] = 0;
            m_HeroParameters["$EQATK"] = 1;
            m_HeroParameters["$EQAP"] = 1;
            m_HeroParameters["$MAXHP"] = m_HeroParameters["$HP"];
            m_HeroParameters["$MAXDEF"] = m_HeroParameters["$DEF"];
            m_HeroParameters["$MAXATK"] = m_HeroParameters["$ATK"];
            m_HeroParameters["$MAXAP"] = m_HeroParameters["$AP"];
        }

        /// <summary>
        /// Binds the FunctionBar's button at index 0 to CancelUpgrade; if no FunctionBar was found,
        /// nothing is bound.
        /// </summary>
        void SetFunctionBar()
        {
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.SetButtonCallbackByIndex(0, this.CancelUpgrade);
            }
        }

        /// <summary>
        /// Compares the current rank at its max level with the next rank at level 1. A stat that
        /// would be strictly higher gets its indicator and the green-tinted colour; otherwise the
        /// indicator is hidden and the default colour restored. An early return leaves the previous
        /// indicator states unchanged.
        /// </summary>
        void SetCompare()
        {
            
            if (m_HeroInfo == null)
                return;


            ConfigContent tContent = (ConfigContent)ContentManager.Instance.GetConfigContent();
            if (tContent == null || m_HeroInfo.Rank >= tContent.rankList.Count)
                return;

            Color normalColor = new Color32(255, 244, 182, 255);
            Color upgradeColor = new Color32(63, 231, 42, 255);

            HeroClassContent tNowClassContent = null;
            HeroClassContent tNextClassContent = null;
            
            // Index Rank - 1 is the current rank and Rank the next; SetUpInfo only calls this when
            // Rank > 0, and the guard above covers the upper index.
            ConfigContent.RankData rankData = tContent.rankList[m_HeroInfo.Rank - 1];
            ConfigContent.RankData nextRankData = tContent.rankList[m_HeroInfo.Rank];

            if (!m_HeroInfo.TryGetClassContentByRank(m_HeroInfo.Rank, out tNowClassContent)
                || !m_HeroInfo.TryGetClassContentByRank(m_HeroInfo.Rank + 1, out tNextClassContent)
                || rankData == null || nextRankData == null)
            {
                return;
            }

            if (ActiveSkillIcon != null && LeaderSkillIcon != null)
            {
                // Each icon appears only when the skill id differs between the current and next
                // rank's class content.
                ActiveSkillIcon.SetActive(tNowClassContent.activeSkill != tNextClassContent.activeSkill);
                LeaderSkillIcon.SetActive(tNowClassContent.leaderPassive != tNextClassContent.leaderPassive);
            }

            if (CompareHp != null && HeroHp != null)
            {
                // For example, current-rank HP at rankData.maxLv is weighed against next-rank HP
                // at level 1; the indicator shows only if the level 1 value is larger.
                if (Formula.ComputeHeroHP(tNowClassContent.hp, rankData.maxLv, this.NowHeroRank) < Formula.ComputeHeroHP(tNextClassContent.hp, 1, this.NowHeroRank + 1))
                {
                    CompareHp.SetActive(true);
                    HeroHp.color = upgradeColor;
                }
                else
                {
                    CompareHp.SetActive(false);
                    HeroHp.color = normalColor;
                }
            }

            if (CompareDef != null && HeroDef != null)
            {
                if (Formula.ComputeHeroDefense(tNowClassContent.def, rankData.maxLv, this.NowHeroRank) < Formula.ComputeHeroDefense(tNextClassContent.def, 1, this.NowHeroRank + 1))
                {
                    CompareDef.SetActive(true);
                    HeroDef.color = upgradeColor;
                }
                else
                {
                    CompareDef.SetActive(false);
                    HeroDef.color = normalColor;
                }
            }


            if (CompareAtk != null && HeroAtk != null)
            {
                if (Formula.ComputeHeroAttack(tNowClassContent.atk, rankData.maxLv, this.NowHeroRank) < Formula.ComputeHeroAttack(tNextClassContent.atk, 1, this.NowHeroRank + 1))
                {
                    CompareAtk.SetActive(true);
                    HeroAtk.color = upgradeColor;
                }
                else
                {
                    CompareAtk.SetActive(false);
                    HeroAtk.color = normalColor;
                }
            }

            if (CompareAp != null && HeroAp != null)
            {
                if (Formula.ComputeHeroAbilityPoint(tNowClassContent.ap, rankData.maxLv, this.NowHeroRank) < Formula.ComputeHeroAbilityPoint(tNextClassContent.ap, 1, this.NowHeroRank + 1))
                {
                    CompareAp.SetActive(true);
                    HeroAp.color = upgradeColor;
                }
                else
                {
                    CompareAp.SetActive(false);
                    HeroAp.color = normalColor;
                }
            }

            if(CompareCritRate != null && HeroCritRate != null)
            {
                // Crit rate and crit damage compare the raw class content values, with no level
                // formula.
                if(tNowClassContent.criticalRate < tNextClassContent.criticalRate)
                {
                    CompareCritRate.SetActive(true);
                    HeroCritRate.color = upgradeColor;
                }
                else
                {
                    CompareCritRate.SetActive(false);
                    HeroCritRate.color = normalColor;
                }
            }

            if(CompareCritDmg != null && HeroCritDmg != null)
            {
                if(tNowClassContent.criticalDamage < tNextClassContent.criticalDamage)
                {
                    CompareCritDmg.SetActive(true);
                    HeroCritDmg.color = upgradeColor;
                }
                else
                {
                    CompareCritDmg.SetActive(false);
                    HeroCritDmg.color = normalColor;
                }
            }
        }

        /// <summary>
        /// Uses the current rank's cost entry (index Rank - 1), hence the guard allowing Rank up to
        /// rankList.Count. Costs the player cannot meet turn red.
        /// </summary>
        void SetCostButton()
        {
            ConfigContent tContent = (ConfigContent)ContentManager.Instance.GetConfigContent();

            if (m_HeroInfo == null || tContent == null || tContent.rankList == null || m_HeroInfo.Rank <= 0 ||  m_HeroInfo.Rank > tContent.rankList.Count)
            {
                return;
            }
            
            ConfigContent.RankData tRankData = tContent.rankList[m_HeroInfo.Rank - 1];

            if (tRankData == null)
            {
                return;
            }

            if (UpgradeCost != null)
            {
                UpgradeCost.text = tRankData.costGold.ToString();
                UpgradeCost.color = BagSystem.Instance.Gold >= tRankData.costGold ? Color.white : Color.red;
            }

            
            if (HeroCountText != null)
            {
                // Shows owned copies over required copies, for example "3/5" in red when 3 are
                // owned and 5 are needed.
                HeroCountText.text = string.Format("{0}/{1}", m_HeroInfo.Count, tRankData.costHero);
                HeroCountText.color = m_HeroInfo.Count >= tRankData.costHero ? Color.white : Color.red;  
            }

            if (m_CanUpgradeButtonBackGround != null && m_NoUpgradeButtonBackGround != null)
            {

                // Enabled only when copies and gold are sufficient and the hero sits exactly at
                // the current rank's max level.
                bool canUpgrade = (m_HeroInfo.Count >= tRankData.costHero)
                    && (BagSystem.Instance.Gold >= tRankData.costGold)
                    && (m_HeroInfo.Level == tRankData.maxLv);

                m_CanUpgradeButtonBackGround.SetActive(canUpgrade);
                m_NoUpgradeButtonBackGround.SetActive(!canUpgrade);
            }
        }
        
        /// <summary>
        /// Checks hero copies, then level, then gold; the first unmet one shows its message and
        /// plays sound 1024. Only when all pass does it play sound 1027 and send the request.
        /// </summary>
        public void ConfirmUpgrade()
        {
            ConfigContent tContent = (ConfigContent)ContentManager.Instance.GetConfigContent();

            if (m_HeroInfo == null || tContent == null || tContent.rankList == null || m_HeroInfo.Rank <= 0 ||  m_HeroInfo.Rank > tContent.rankList.Count)
            {
                return;
            }

            ConfigContent.RankData tRankData = tContent.rankList[m_HeroInfo.Rank - 1];

            if (tRankData == null)
            {
                return;
            }

            if (m_HeroInfo.Count < tRankData.costHero)
            {
                ShowTextOut(SSLocalization.Instance.GetString("id_text_out_nohero"));
                AudioManager.Instance.PlaySoundByID(1024, 1.0f, false);
                return;
            }

            if (m_HeroInfo.Level < tRankData.maxLv)
            {
                ShowTextOut(SSLocalization.Instance.GetString("id_text_out_noexp"));
                AudioManager.Instance.PlaySoundByID(1024, 1.0f, false);
                return;
            }

            if (BagSystem.Instance.Gold < tRankData.costGold)
            {
                ShowTextOut(SSLocalization.Instance.GetString("id_text_out_nomoney"));
                AudioManager.Instance.PlaySoundByID(1024, 1.0f, false);
                return;
            }
            
            AudioManager.Instance.PlaySoundByID(1027, 1.0f, false);        
            
            // The request identifies the hero by ItemID; handlers are attached only when a
            // connection object comes back.
            ServerConnection tServerCn = ServerConnection.CreateServerConnectionUI(new RequestTeamHeroUpgrade(m_HeroInfo.ItemID), null, true);
            
            if (tServerCn)
            {
                // Reset for each request, so every upgrade attempt gets its own allowance of
                // timeout retries.
                m_RetryCounter = 0;
                tServerCn.ConnectionSucceededHandler = ConnectionSucceededDelegate;
                tServerCn.CanConnectionFailedRetryHandler     = CanConnectionFailedRetryDelegate;
                tServerCn.CanTimeOutRetryHandler              = CanTimeOutRetryDelegate;
                tServerCn.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
            }
        }

        /// <summary>
        /// Reuses any TextPopEffectComponent already in the scene so only one message shows at a
        /// time. Otherwise it clones TextOut under this view, 50 units above its centre.
        /// </summary>
        private void ShowTextOut(string text)
        {
            TextPopEffectComponent toPop = FindObjectOfType<TextPopEffectComponent>();

            if (toPop == null)
            {
                toPop = Object.Instantiate(TextOut);
                if (toPop != null)
                {
                    toPop.transform.SetParent(this.transform, false);
                    toPop.transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
                }
            }
            if (toPop != null)
            {
                toPop.SetText(text);
            }
        }

        /// <summary>
        /// Serves as the FunctionBar callback and the result button action; it notifies listeners,
        /// removes any pop text, then hides this view.
        /// </summary>
        public void CancelUpgrade()
        {
            if (CancelUpgradeHandler != null)
            {
                CancelUpgradeHandler();
            }
            
            TextPopEffectComponent toPop = UnityEngine.Object.FindObjectOfType<TextPopEffectComponent>();
            
            if (toPop != null)
            {
                Destroy(toPop.gameObject);
            }
            
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only a non-null reply shows the result. Without a GameObject named "MessageBoxCanvas",
        /// nothing is spawned. The effect is initialised with the class content for NowHeroRank and
        /// NowHeroRank + 1, as captured at setup.
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            
            if (group != null)
            {

                GameObject goMsgBox = GameObject.Find("MessageBoxCanvas");

                if (goMsgBox == null)
                {
                    return;
                }

                GameObject heroItem = Object.Instantiate(HeroTemplate);

                if (heroItem != null)
                {
                    heroItem.transform.SetParent(goMsgBox.transform, false);

                    HeroUpgradeEffectComponent heComponent = heroItem.GetComponent<HeroUpgradeEffectComponent>();
                    
                    if (heComponent != null && m_HeroInfo != null)
                    {
                        HeroClassContent heroContent = null;
                        HeroClassContent nextHeroContent = null;
                        
                        if (m_HeroInfo.TryGetClassContentByRank(NowHeroRank, out heroContent) 
                            && m_HeroInfo.TryGetClassContentByRank(NowHeroRank + 1, out nextHeroContent))
                        {
                            heComponent.Init(m_HeroInfo.Name, NowHeroRank, heroContent, nextHeroContent);
                        }
                    }

                    // The close button is expected on the first child of the clone's first child;
                    // clicking it closes this view and destroys the effect.
                    if (heroItem.transform.childCount > 0 && heroItem.transform.GetChild(0).childCount > 0)
                    {
                        Button tBtn = (Button)heroItem.transform.GetChild(0).GetChild(0).GetComponent<Button>();
                        if (tBtn != null)
                        {
                            tBtn.onClick.AddListener(() => {
                                CancelUpgrade();
                                Destroy(heroItem);
                            });
                        }
                    }
                }

            }
        }
        
        /// <summary>
        /// A failed connection is retried only for error ids of zero or below.
        /// </summary>
        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            return errorID <= 0;
        }

        /// <summary>
        /// Counts timeout retries for the current request; ConfirmUpgrade resets it.
        /// </summary>
        int m_RetryCounter = 0;
        
        /// <summary>
        /// Starting from 0, returns true on the first and second timeouts and false on the third,
        /// allowing at most two retries.
        /// </summary>
        private bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter++;
            return m_RetryCounter < 3;
        }
        
        
        private void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {

            // Changes only the heading of the retry message box; its other options keep the values
            // passed in.
            messageboxOption.heading = "UpgradeFail";

        }
    }
}
