/*
 * A list entry for one stage on a StagePage. Init stores the stage ID, level data and owning page,
 * and routes button clicks back to that page. InitLayout then uses that state to fill in the
 * localized name, costs, recommended rank and level, and stage time, and to pick a banner
 * background. SetDifficultyBar either shows the difficulty selector or shows the recommendation
 * and cost widgets. It reads FeeText back, so it should run after InitLayout, and InitLayout
 * itself needs Init to have run first.
 */
using System;
using System.Collections.Generic;
using GalriVo;
using UiEffect;
using UnityEngine;
using UnityEngine.UI;
using static GalriVo.Inverse.WorldContent.World.Map.Chapter;


namespace GalriVo.Inverse
{
    public class StageItem : MonoBehaviour
    {
        [SerializeField]
        protected Text LevelName;

        [SerializeField]
        protected Text TimeText;

        public Button StageButton;
        
        [SerializeField]
        protected UiEffect.GradientColor StageBackgroundColor;
        
        [SerializeField]
        protected Image StageBackgroundLine;

        [SerializeField]
        protected GameObject IsNewStage;

        [SerializeField]
        protected Animator ItemAnimator;

        [SerializeField]
        protected GameObject Fee;

        [SerializeField]
        protected GameObject Stamina;

        [SerializeField]
        protected GameObject Time;

        [SerializeField]
        protected GameObject Recommend;

        [SerializeField] protected Transform DifficultyHandle;

        [SerializeField]
        protected GameObject DifficultyBar;

        /// <summary>
        /// Entry i stands for difficulty i + 1, so clearList values and finallevel are both 1-based
        /// against this list.
        /// </summary>
        [SerializeField]
        protected List<Image> DifficultyNum = new List<Image>(); 
        
        [SerializeField] protected GameObject m_NormalBackGround;
        [SerializeField] protected GameObject m_BossBackGround;
        [SerializeField] protected GameObject m_CustomBackGround;
        [SerializeField] protected Image m_CustomBackgroundImage;
        
        /// <summary>
        /// Tint for difficulty numbers that are unlocked but not yet cleared. Cleared and locked
        /// entries are drawn white.
        /// </summary>
        [SerializeField]
        protected Color UnlockSpriteColor = new Color32(74,214,214,255);

        public Text StaminaText;

        public Text FeeText;

        [SerializeField]
        private Text m_RecommendRankText;
        
        [SerializeField]
        private Text m_RecommendLevelText;
        
        private Level m_LevelContent;

        public Level LevelContent
        {
            get { return m_LevelContent; }
        }

        private string m_LevelID;

        public string LevelID
        {
            get { return m_LevelID; }
            set { m_LevelID = value; }
        }

        /// <summary>
        /// Returns an empty string when no LevelName text is assigned, so callers never get null.
        /// </summary>
        public string LevelNameString
        {
            get
            {
                if(LevelName != null)
                    return LevelName.text;
                return string.Empty;
            }
        }

        private StagePage m_StagePage;

        /// <summary>
        /// Listeners are removed before the new one is added, so calling Init again on the same
        /// item leaves a single click handler. The handler reads m_StagePage when the click
        /// happens, so it reports to the latest parent.
        /// </summary>
        public virtual void Init(string stageID, Level levelContent, StagePage parent)
        {
            LevelID = stageID;

            m_StagePage = parent;
            m_LevelContent = levelContent;
            
            if(StageButton != null)
            {
                var helper = StageButton.GetComponent<UIButtonHelper>();
                if(helper != null)
                {
                    helper.RemoveAllListeners();
                    helper.AddListener(() =>
                    {
                        m_StagePage.OnClickStageItem(this);
                    });
                }
            }
        }
        
        public void InitLayout(int finallevel, Level.Stage unclearStage)
        {
            if (IsNewStage != null)
            {
                IsNewStage.SetActive(IsNew());
            }

            // The name is set only when the ID has at least four dash-separated parts. For
            // example, "1-2-3-4" calls GetLevelName(1,2,3,4), and any parts after the fourth are
            // ignored. Int32.Parse throws if one of the first four parts is not an integer.
            string[] levelIDTemp = LevelID.Split('-');

            if (LevelName != null && levelIDTemp.Length> 3)
            {
                LevelName.text = ContentLocaleTable.GetLevelName(Int32.Parse(levelIDTemp[0]),Int32.Parse(levelIDTemp[1]),Int32.Parse(levelIDTemp[2]),Int32.Parse(levelIDTemp[3]));
            }
            
            string levelDifficultyId = LevelContent.formulaPrefix ;

            int staminaCost, currencyCost, timeCost;

            // Costs depend on the uncleared stage, the chosen difficulty and the level's
            // formulaPrefix. The time cost is computed but not displayed here.
            LevelSystem.GetCost(unclearStage, finallevel, levelDifficultyId, out staminaCost, out currencyCost, out timeCost);

            if (StaminaText != null)
            {
                StaminaText.text = staminaCost.ToString();
            }

            if (FeeText != null)
            {
                FeeText.text = currencyCost.ToString();
            }

            if (m_RecommendRankText != null && m_RecommendLevelText != null)
            {
                m_RecommendRankText.text = unclearStage.recommendedRank.ToString();
                m_RecommendLevelText.text = unclearStage.recommendedLevel.ToString();
            }
            
            // A negative stage time means the stage has no time of its own, so the world-wide
            // default is used instead.
            float time = unclearStage.stageTime;

            if (time < 0f)
            {
                time = Inverse.ContentManager.Instance.GetWorldContent().stageTime;
            }
            
            if(TimeText != null)
                TimeText.text = String.Format("{0:D2}:{1:D2}",(int)(time/60f),(int)(time%60f));

            InitBackground();
        }
        
        public void SetDifficultyBar(List<int> clearList, int UnlockLevel, int finallevel)
        {
            // More than one unlocked difficulty switches the item to the difficulty bar and hides
            // the recommendation and cost widgets. Otherwise the reverse applies.
            if (UnlockLevel > 1)
            {
                if (DifficultyBar != null && Recommend != null)
                {
                    DifficultyBar.SetActive(true);
                    Recommend.SetActive(false);
                }

                for (int i = 0; i < DifficultyNum.Count; i++)
                {
                    if (DifficultyNum[i] != null)
                    {
                        if (clearList.Contains(i+1))
                        {
                            DifficultyNum[i].sprite = SpriteManager.Instance.GetClearedStageNumberSprite(i);
                            DifficultyNum[i].color = Color.white;
                        }
                        else
                        {
                            DifficultyNum[i].sprite = SpriteManager.Instance.GetUnclearedStageNumberSprite(i);
                            DifficultyNum[i].color = UnlockSpriteColor;
                        }
                        
                        // This check runs after the cleared check, so it overrides it. With
                        // UnlockLevel 3, indices 3 and above (difficulties 4 and up) get
                        // GetUnlockedStageNumberSprite in white, whatever clearList contains.
                        if (i + 1 > UnlockLevel)
                        {
                            DifficultyNum[i].sprite = SpriteManager.Instance.GetUnlockedStageNumberSprite(i);
                            DifficultyNum[i].color = Color.white;
                        }
                    }
                }
                
                // finallevel must be between 1 and DifficultyNum.Count, or the index throws. The
                // handle takes that entry's x position at a fixed y of 28.7.
                if (DifficultyHandle != null && DifficultyNum[finallevel - 1] != null)
                {
                    DifficultyHandle.localPosition = new Vector3(DifficultyNum[finallevel - 1].transform.localPosition.x, 28.7f, 0);
                }
                
                // The three cost widgets are toggled only when all three are assigned. If one is
                // missing, none of them change.
                if (Fee != null && Stamina != null && Time != null)
                {
                    Fee.SetActive(false);
                    Stamina.SetActive(false);
                    Time.SetActive(false);
                }
            }
            else
            {
                if (DifficultyBar != null && Recommend != null)
                {
                    DifficultyBar.SetActive(false);
                    Recommend.SetActive(true);
                }
                
                if (Fee != null && Stamina != null && Time != null)
                {
                    Fee.SetActive(true);
                    Stamina.SetActive(true);
                    Time.SetActive(true);
                }

                // Parses the fee text that InitLayout wrote, so InitLayout must run first. The fee
                // widget is hidden when the cost is zero.
                if (FeeText != null && Int32.Parse(FeeText.text) == 0 && Fee != null)
                {
                    Fee.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Plays the named state immediately, and does nothing when no animator is assigned.
        /// </summary>
        public void PlayAnimator(string state)
        {
            if (ItemAnimator != null)
            {
                ItemAnimator.Play(state);
            }
        }
        
        /// <summary>
        /// The base item always reports itself valid. Subclasses can override this.
        /// </summary>
        public virtual bool IsItemValid()
        {
            return true;
        }
        
        /// <summary>
        /// True only when a status exists for this ID, the ID is the current progress ID, and no
        /// difficulty has been cleared. If no status is recorded, the result is false.
        /// </summary>
        protected virtual bool IsNew()
        {
            LevelSystem.LevelStatus progress;

            if (LevelSystem.Instance.TryGetLevelStatus(LevelID, out progress))
            {
                return (LevelID == LevelSystem.Instance.m_CurrentProgressID && progress.ClearedDifficulties.Count ==0);
            }

            return false;
        }

        /// <summary>
        /// bannerStyle 1, 2 and 3 select the normal, boss and custom backgrounds, and any other
        /// value hides all three. The custom image is requested whenever its Image is assigned,
        /// even when the style is not 3. The request is skipped if GetImageName returns null.
        /// </summary>
        protected void InitBackground()
        {
            if(m_LevelContent != null)
            {
                if(m_NormalBackGround != null)
                {
                    m_NormalBackGround.SetActive(m_LevelContent.bannerStyle == 1);
                }
                if(m_BossBackGround != null)
                {
                    m_BossBackGround.SetActive(m_LevelContent.bannerStyle == 2);
                }
                if(m_CustomBackGround != null)
                {
                    m_CustomBackGround.SetActive(m_LevelContent.bannerStyle == 3);
                    if(m_CustomBackgroundImage != null)
                    {
                        string imageName = ContentManager.Instance.GetImageName(LevelContent.bannerImage);
                        if(imageName != null)
                        {
                            ContentResLoadManager.Instance.LoadImage(imageName, m_CustomBackgroundImage, null);
                        }
                    }
                }
            }
        }
    }
}
