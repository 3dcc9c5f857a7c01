/*
 * Shows a hero's portrait, class icon, rank stars, stats, skill point cost and skill descriptions,
 * and switches between the active skill and leader passive panels. InitHeroInfo stores the hero
 * and class data and calls SetUpInfo. SetUpInfo fills the bound UI elements and loads a looping
 * Spine skill effect under the hero skill object. It then calls the subclass's FillInParameter
 * before parsing the descriptions with m_HeroParameters. SetSpinSortingLayer only affects effects
 * whose load completes after it is called. SwitchSkillDescription flips the two panels and raises
 * SkillDescriptionSwitchHandler.
 */
#pragma warning disable
namespace GalriVo.Inverse
{
    using System;
    using System.Collections.Generic;
    using Spine.Unity;
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class BaseHeroDetailView : MonoBehaviour
    {
        /// <summary>
        /// Resource id passed to ContentManager to look up the Spine resource name of the skill
        /// effect.
        /// </summary>
        private const int m_SkillHitSpineID = 0x38;
        [SerializeField]
        private List<Image> m_FrameImageList = new List<Image>();
        /// <summary>
        /// Skill effect from the latest completed load. SetUpInfo destroys its GameObject before
        /// starting a new load, so repeated calls do not stack effects.
        /// </summary>
        private SkeletonAnimation m_SkillAnimation;
        [SerializeField]
        private Image HeroImage;
        [SerializeField]
        private Image ClassImage;
        [SerializeField]
        private Text HeroName;
        public Text HeroHp;
        public Text HeroDef;
        public Text HeroAtk;
        public Text HeroAp;
        public Text HeroCritRate;
        public Text HeroCritDmg;
        [SerializeField]
        private GameObject HeroSkillObject;
        [SerializeField]
        private GameObject LeaderSkillObject;
        [SerializeField]
        private Text HeroSkillSp;
        public Text HeroSkillDescription;
        public Text LeaderSkillDescription;
        [SerializeField]
        private GameObject HeroSkillGlow;
        [SerializeField]
        private GameObject LeaderSkillGlow;
        [SerializeField]
        private GameObject LeaderButtonLockIcon;
        [SerializeField]
        private GameObject LeaderLockImage;
        public Text LeaderLockText;
        /// <summary>
        /// SetUpInfo indexes entries 0 to 4 without a count check, so five entries are expected.
        /// </summary>
        public List<GameObject> HeroRankStar = new List<GameObject>();
        /// <summary>
        /// Filled by subclasses in FillInParameter and passed to DescriptionParser to fill
        /// placeholders in skill descriptions.
        /// </summary>
        protected Dictionary<string, float> m_HeroParameters = new Dictionary<string, float>();
        protected HeroInfo m_HeroInfo;
        protected HeroClassInfo m_ClassInfo;
        /// <summary>
        /// Sorting layer given to the skill effect's renderer when its load completes. It is
        /// changed through SetSpinSortingLayer.
        /// </summary>
        private string m_SortingLayer = "Defult";

        /// <summary>
        /// Raised at the end of every SwitchSkillDescription call with the requested type,
        /// including values outside the enum.
        /// </summary>
        public event Action<SkillDescriptionType> SkillDescriptionSwitchHandler;

        protected BaseHeroDetailView()
        {
        }

        /// <summary>
        /// Called by SetUpInfo after stats are shown and before descriptions are parsed, so
        /// overrides populate m_HeroParameters here.
        /// </summary>
        protected abstract void FillInParameter();

        public void InitHeroInfo(HeroInfo heroInfo, HeroClassInfo classInfo)
        {
            m_HeroInfo = heroInfo;
            m_ClassInfo = classInfo;
            SetUpInfo();
        }

        /// <summary>
        /// Passed to ShowOKPage so the directions message box switches to the super-large frame
        /// once it is created.
        /// </summary>
        private void OnDirectionsCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_SUPERLARGER);
        }

        public void SetSpinSortingLayer(string layer)
        {
            m_SortingLayer = layer;
        }

        public virtual void SetUpInfo()
        {
            // Both objects are required; without either one nothing on the view changes.
            if (m_HeroInfo == null || m_ClassInfo == null)
            {
                return;
            }

            if (m_SkillAnimation != null)
            {
                Destroy(m_SkillAnimation.gameObject);
            }

            if (HeroSkillObject != null)
            {
                string spineResourceName = ContentManager.Instance.GetSpineResourceName(m_SkillHitSpineID);
                if (ContentManager.Instance.IsResourceExists(spineResourceName))
                {
                    // The callback runs after the resource loads and reads m_ClassInfo and
                    // m_SortingLayer at that moment, not when Load was called.
                    ContentResLoadManager.Instance.Load(spineResourceName, new Action<ContentResource>(resource =>
                    {
                        GameObject prefab = resource.GetData<GameObject>(string.Empty);
                        if (prefab == null)
                        {
                            return;
                        }

                        GameObject skillEffect = Instantiate<GameObject>(prefab);
                        if (skillEffect == null)
                        {
                            return;
                        }

                        string animationName = m_ClassInfo.Content.activeSkillSpineAnimation;
                        skillEffect.transform.SetParent(HeroSkillObject.transform);
                        skillEffect.transform.localPosition = new Vector3(204f, -34f, 0f);
                        skillEffect.transform.localScale = new Vector3(80f, 80f, 80f);

                        // The callback assigns the field, which is what the next SetUpInfo call
                        // destroys.
                        m_SkillAnimation = skillEffect.GetComponent<SkeletonAnimation>();
                        if (m_SkillAnimation != null)
                        {
                            m_SkillAnimation.loop = true;
                            m_SkillAnimation.AnimationName = animationName;
                        }

                        MeshRenderer meshRenderer = skillEffect.GetComponent<MeshRenderer>();
                        if (meshRenderer != null)
                        {
                            meshRenderer.sortingOrder = 3;
                            meshRenderer.sortingLayerName = m_SortingLayer;
                            Shader addColorShader = Resources.Load<Shader>("Shaders/AddColor");
                            for (int i = 0; i < meshRenderer.sharedMaterials.Length; i++)
                            {
                                meshRenderer.sharedMaterials[i].shader = addColorShader;
                            }
                        }
                    }));
                }
            }

            // A class with no leader passive data shows both the lock icon and the lock image.
            bool leaderLocked = m_ClassInfo.LeaderPassiveInfo == null;
            if (LeaderButtonLockIcon != null && LeaderLockImage != null)
            {
                LeaderButtonLockIcon.SetActive(leaderLocked);
                LeaderLockImage.SetActive(leaderLocked);
            }

            if (HeroImage != null && ClassImage != null)
            {
                ContentResLoadManager.Instance.LoadImage(m_ClassInfo.FullImageName, HeroImage, null);
                ContentResLoadManager.Instance.LoadImage(m_ClassInfo.ItemImageName, ClassImage, null);
            }

            // Star i is lit when i is below Rank. For Rank 3, stars 0, 1 and 2 show and stars 3
            // and 4 hide.
            for (int star = 0; star < 5; star++)
            {
                HeroRankStar[star].SetActive(star < m_HeroInfo.Rank);
            }

            // Stats are written only when every stat text is bound. HP, defence, attack and
            // ability points depend on both level and rank.
            if (HeroName != null && HeroHp != null && HeroDef != null && HeroAtk != null && HeroAp != null && HeroCritRate != null && HeroCritDmg != null)
            {
                HeroName.text = m_HeroInfo.Name;
                HeroHp.text = m_ClassInfo.GetHPByLevel(m_HeroInfo.Level, m_HeroInfo.Rank).ToString();
                HeroDef.text = m_ClassInfo.GetDefenseByLevel(m_HeroInfo.Level, m_HeroInfo.Rank).ToString();
                HeroAtk.text = m_ClassInfo.GetAttackByLevel(m_HeroInfo.Level, m_HeroInfo.Rank).ToString();
                HeroAp.text = m_ClassInfo.GetAbilityPointByLevel(m_HeroInfo.Level, m_HeroInfo.Rank).ToString();
                // Rich text: a CriticalRate of 0.15 shows as 15 followed by a smaller % sign.
                HeroCritRate.text = string.Format("{0}<size=22>%</size>", m_ClassInfo.CriticalRate * 100f);
                HeroCritDmg.text = string.Format("{0}<size=22>%</size>", m_ClassInfo.CriticalDamageTimes * 100f);
            }

            if (HeroSkillSp != null)
            {
                // Integer division, so a MaxSkillPoint of 120 shows 2 and 150 shows 3.
                HeroSkillSp.text = (m_ClassInfo.MaxSkillPoint / 50).ToString();
            }

            // Must run before the descriptions below, which read the parameters it fills.
            FillInParameter();

            if (HeroSkillDescription != null)
            {
                if (m_ClassInfo.ActiveSkillInfo != null)
                {
                    HeroSkillDescription.text = DescriptionParser.ParseDescription(m_ClassInfo.ActiveSkillInfo.Description, m_HeroParameters);
                }
                else
                {
                    HeroSkillDescription.text = string.Empty;
                }
            }

            // Finds the first rank, from the current one up to the class count, whose content has
            // a leader passive. It shows that skill's text and the rank where it unlocks. For
            // example, at Rank 2 with the first leader passive at rank 4, the lock text is
            // formatted with 4. If none is found, both texts keep their previous values.
            for (int rank = m_HeroInfo.Rank; rank <= m_HeroInfo.ClassList.Count; rank++)
            {
                HeroClassContent rankContent = null;
                if (m_HeroInfo.TryGetClassContentByRank(rank, out rankContent) && rankContent.leaderPassive > 0)
                {
                    if (LeaderSkillDescription != null && LeaderLockText != null)
                    {
                        LeaderSkillDescription.text = DescriptionParser.ParseDescription(ContentLocaleTable.GetSkillDesc(rankContent.leaderPassive), m_HeroParameters);
                        LeaderLockText.text = string.Format(SSLocalization.Instance.GetString("id_hero_skill_lock"), rank);
                    }
                    break;
                }
            }

            HeroClassContent currentContent = null;
            // The frame colour comes from the first basic class of the current rank's class
            // content.
            if (m_HeroInfo.TryGetClassContentByRank(m_HeroInfo.Rank, out currentContent) && currentContent != null)
            {
                Color frameColor = SpriteManager.Instance.GetClassFrameColorFromClassType(currentContent.basicClassList[0]);
                for (int i = 0; i < m_FrameImageList.Count; i++)
                {
                    if (m_FrameImageList[i] != null)
                    {
                        m_FrameImageList[i].color = frameColor;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a message box with the directions content and a close button. The callback then
        /// enlarges its frame.
        /// </summary>
        public void ShowDirections()
        {
            UIUtility.ShowOKPage("id_hero_directions_title", string.Empty, "DirectionsContent", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, new Action<MessageBoxComponent>(OnDirectionsCreatedCallback), "id_close", new string[0]);
        }

        public void SwitchSkillDescription(SkillDescriptionType skillType)
        {
            // Unknown values log an error and keep false, so the leader panel is shown.
            bool showActiveSkill = false;
            if (skillType == SkillDescriptionType.ActiveSkill)
            {
                showActiveSkill = true;
            }
            else if (skillType == SkillDescriptionType.LeaderPassiveSkill)
            {
                showActiveSkill = false;
            }
            else
            {
                Debug.LogError("Skill type name error in switch button. (Please use HeroSkill or LeaderSkill.)");
            }

            if (HeroSkillObject != null)
            {
                HeroSkillObject.SetActive(showActiveSkill);
            }
            if (HeroSkillGlow != null)
            {
                HeroSkillGlow.SetActive(showActiveSkill);
            }
            if (LeaderSkillObject != null)
            {
                LeaderSkillObject.SetActive(!showActiveSkill);
            }
            if (LeaderSkillGlow != null)
            {
                LeaderSkillGlow.SetActive(!showActiveSkill);
            }

            // The delegate is copied to a local before the null check, so an unsubscribe cannot
            // clear it between the check and the call.
            Action<SkillDescriptionType> handler = SkillDescriptionSwitchHandler;
            if (handler != null)
            {
                handler(skillType);
            }
        }

        /// <summary>
        /// Casts the integer to the enum: 1 shows the active skill, 2 the leader passive, and any
        /// other value takes the error branch.
        /// </summary>
        public void SwitchSkillDescription(int skillType)
        {
            SwitchSkillDescription((SkillDescriptionType) skillType);
        }

        public enum SkillDescriptionType
        {
            ActiveSkill = 1,
            LeaderPassiveSkill = 2
        }
    }
}
