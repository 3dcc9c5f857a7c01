/*
 * Drives one sector's attack warning. Enable picks a mode. A monster attack starts the UpdateUI
 * coroutine, which counts down the duration, fades the sector image in and flashes the hit images
 * near the end. Hero attack and heal modes show a static tinted image instead. Disable stops the
 * coroutine and hides every part, and Start reparents the UI pieces into the image and text groups
 * before calling it, so the sector begins hidden. A separate broken-effect animation reports its
 * end through AnimatorDelegater into a stored callback, and the enabled flags of the premark and
 * skill components answer the selection queries.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 怪物攻击扇区图标显示
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SectorIndicatorComponent")]
    public class SectorComponent : MonoBehaviour
    {
        /// <summary>
        /// Tints for the three modes Enable selects; SetBrokenEffectColorByName reuses them for the
        /// broken effect.
        /// </summary>
        public Color MonsterAttackBuffColor = Color.red;
        public Color HeroAttackBuffColor = Color.blue;
        public Color HeroHealBuffColor = Color.green;

        /// <summary>
        /// Its enabled flag is the premark state read by IsPremarked, IsBeingSelected and IsDamage;
        /// PremarkSector writes it.
        /// </summary>
        [SerializeField]
        private PreMarkedSectorComponent m_PreMarkedSectorComponent;

        /// <summary>
        /// Only the enabled flags of these two skill components are read, by IsBeingSelected,
        /// IsDamage and IsAttack.
        /// </summary>
        [SerializeField]
        private SectorDamageSkillComponent m_DamageSkillComponent;
        [SerializeField]
        private SectorAttackSkillComponent m_AttackSkillComponent;

        /// <summary>
        /// Colour that the countdown and the hero modes apply to IntenseDamageImage; each mode sets
        /// it before its images are shown.
        /// </summary>
        private Color m_SectorColor = Color.red;

        public Text IndicatorText;
        public Text SectorIndex;
        public Image IntenseDamageImage;
        public Image WeakDamageImage;
        public Image IndicatorIcon;
        public Image HappenAttackImage;
        public Image HappenAttackImage_Grid;
        public Sprite PhysicalHitIcon;
        public Sprite PhysicalIntenseHitIcon;
        public GameObject BrokenEffectObject;
        private Animator m_SectorAnimator;
        public Animator BrokenAnimator;
        public AnimatorDelegateComponent AnimatorDelegater;

        /// <summary>
        /// Set by PlayBrokenEffect and invoked when the broken animation reports it has finished.
        /// </summary>
        protected Action m_EffectCallback;

        //存储IntenseDamageImage和WeakDamageImage 的GameObject 
        private int m_Index = 0;
        /// <summary>
        /// Cached GameObjects of the UI parts, filled lazily by the getters below.
        /// </summary>
        private GameObject m_IntenseDamageImageGameObject;
        private GameObject m_WeakDamageImageGameObject;
        private GameObject m_IndicatorTextGameObject;
        private GameObject m_IndicatorIconGameObject;
        private GameObject m_HappenAttackImageGameObject;
        private GameObject m_HappenAttackImage_GridGameObject;
        public GameObject ImageUIGroup;
        public GameObject TextUIGroup;

        /// <summary>
        /// Countdown length and progress in seconds; OnMonsterAttackType resets both and UpdateUI
        /// advances the elapsed time.
        /// </summary>
        private float m_Duration;
        private float m_ElapsedTime;
        /// <summary>
        /// Non-null while a countdown runs, which keeps a second UpdateUI from starting.
        /// </summary>
        private Coroutine m_UpdateRoutine;

        /// <summary>
        /// Length in seconds of the final window in which the happen-attack images are shown and
        /// fade.
        /// </summary>
        [SerializeField]
        private float m_StartShowAttack = 0.3f;

        /// <summary>
        /// Nothing in this class sets it to true, so the countdown text stays disabled and its
        /// GameObject inactive.
        /// </summary>
        private bool m_IsShowIndicatorText = false;
        public int Index
        {
            get
            {
                return m_Index;
            }
            set
            {
                // Setting the index writes it into the SectorIndex label but hides that label each
                // time.
                m_Index = value;
                if (null != SectorIndex)
                {
                    SectorIndex.text = m_Index.ToString();
                    SectorIndex.gameObject.SetActive(false);
                }
            }
        }
        private GameObject IntenseDamageImageGameObject
        {
            get
            {
                // Resolved on first use and cached; stays null when IntenseDamageImage isn't
                // assigned.
                if (null == m_IntenseDamageImageGameObject && null != IntenseDamageImage)
                {
                    m_IntenseDamageImageGameObject = IntenseDamageImage.gameObject;
                }
                return m_IntenseDamageImageGameObject;
            }
        }

        private GameObject WeakDamageImageGameObject
        {
            get
            {
                if (null == m_WeakDamageImageGameObject && null != WeakDamageImage)
                {
                    m_WeakDamageImageGameObject = WeakDamageImage.gameObject;
                }
                return m_WeakDamageImageGameObject;
            }
        }

        private GameObject IndicatorTextGameObject
        {
            get
            {
                if (null == m_IndicatorTextGameObject && null != IndicatorText)
                {
                    m_IndicatorTextGameObject = IndicatorText.gameObject;
                }
                return m_IndicatorTextGameObject;
            }
        }
        
        private GameObject IndicatorIconGameObject
        {
            get
            {
                if (null == m_IndicatorIconGameObject && null != IndicatorIcon)
                {
                    m_IndicatorIconGameObject = IndicatorIcon.gameObject;
                }
                return m_IndicatorIconGameObject;
            }
        }

        private GameObject HappenAttackImageGameObject
        {
            get
            {
                if (null == m_HappenAttackImageGameObject && null != HappenAttackImage)
                {
                    m_HappenAttackImageGameObject = HappenAttackImage.gameObject;
                }
                return m_HappenAttackImageGameObject;
            }
        }

        private GameObject HappenAttackImage_GridGameObject
        {
            get
            {
                if (null == m_HappenAttackImage_GridGameObject && null != HappenAttackImage_Grid)
                {
                    m_HappenAttackImage_GridGameObject = HappenAttackImage_Grid.gameObject;
                }
                return m_HappenAttackImage_GridGameObject;
            }
        }

        /// <summary>
        /// Write-only. True shows the intense image and the intense hit icon, false shows the weak
        /// image and the plain hit icon; this setter never shows both images together.
        /// </summary>
        public bool IsIntenseDamage
        {
            set
            {
                if (null != IntenseDamageImageGameObject)
                {
                    IntenseDamageImageGameObject.SetActive(value);
                }
                if (null != WeakDamageImageGameObject)
                {
                    WeakDamageImageGameObject.SetActive(!value);
                }
                if (null != IndicatorIcon)
                {
                    IndicatorIcon.sprite = !value ? PhysicalHitIcon : PhysicalIntenseHitIcon;
                }
            }
        }

        public bool IsPlayingSectorAnimation
        {
            // True while layer 0's current state is still within its first pass (normalizedTime
            // below 1); false when there is no Animator.
            get { return m_SectorAnimator != null && m_SectorAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f; }
        }

        void Start()
        {
            // World rotation of the sector, read before anything is reparented.
            Vector3 euler = gameObject.transform.eulerAngles;
            if (null != TextUIGroup && null != IndicatorIcon)
            {
                // The negated world angles become the icon's local angles, and SetParent with
                // worldPositionStays true keeps the resulting world pose under TextUIGroup.
                IndicatorIcon.transform.localEulerAngles = -euler;
                IndicatorIcon.transform.SetParent(TextUIGroup.transform, true);
            }
            if (null != ImageUIGroup && null != IntenseDamageImage)
            {
                IntenseDamageImage.transform.SetParent(ImageUIGroup.transform, true);
            }
            if (null != ImageUIGroup && null != WeakDamageImage)
            {
                WeakDamageImage.transform.SetParent(ImageUIGroup.transform, true);
            }
            if (null != ImageUIGroup && null != HappenAttackImage)
            {
                HappenAttackImage.transform.SetParent(ImageUIGroup.transform, true);
            }
            if (null != ImageUIGroup && null != HappenAttackImage_Grid)
            {
                HappenAttackImage_Grid.transform.SetParent(ImageUIGroup.transform, true);
            }
            if (null != TextUIGroup && null != IndicatorText)
            {
                IndicatorText.transform.localEulerAngles = -euler;
                IndicatorText.transform.SetParent(TextUIGroup.transform, true);
                // Follows m_IsShowIndicatorText, which is false here, so the Text component starts
                // disabled.
                IndicatorText.enabled = m_IsShowIndicatorText;
            }
            if (null != TextUIGroup && null != SectorIndex)
            {
                SectorIndex.transform.SetParent(TextUIGroup.transform, true);
            }
            if (BrokenEffectObject != null)
            {
                BrokenEffectObject.SetActive(false);
            }
            if (AnimatorDelegater != null)
            {
                // Routes the broken animation's finish event to OnAnimationFinishedCallback.
                AnimatorDelegater.AnimationFinishedEventHandler = OnAnimationFinishedCallback;
            }
            m_SectorAnimator = gameObject.GetComponent<Animator>();
            // Clearing the premark and calling Disable last leaves the sector hidden and unmarked
            // until Enable is called.
            PremarkSector(false, null);
            Disable();
        }

        /// <summary>
        /// 启用怪物攻击警示扇形，并设置持续时间
        /// </summary>
        public void Enable(float newDuration, bool isIntenseHit = true, int type = 0)
        {
            // Type 1 is hero attack, 2 is hero heal, and any other value is a monster attack; only
            // the monster case uses newDuration and isIntenseHit.
            switch (type)
            {
                case 1:
                    OnHeroAttackType();
                    break;
                case 2:
                    OnHeroHealType();
                    break;
                default:
                    OnMonsterAttackType(newDuration, isIntenseHit);
                    break;
            }
        }

        private void OnMonsterAttackType(float newDuration, bool isIntenseHit = true)
        {
            m_SectorColor = MonsterAttackBuffColor;
            m_Duration = newDuration;
            m_ElapsedTime = 0;

            // A repeat call while the countdown runs only resets the duration and elapsed time.
            // The running coroutine then restarts its count with the new duration but keeps the
            // intense or weak choice it made when it started.
            if (null == m_UpdateRoutine)
            {
                m_UpdateRoutine = StartCoroutine(UpdateUI(isIntenseHit));
            }
            if (null != m_SectorAnimator)
            {
                // Restarts the sector animation from its first frame on layer 0.
                m_SectorAnimator.Play("SectorAnimation", 0, 0f);
            }
            SectorAlpha = 0.0f;
        }

        private void OnHeroAttackType()
        {
            // Disable stops any running countdown and hides every part first, so only the tinted
            // intense image is left showing.
            Disable();
            m_SectorColor = HeroAttackBuffColor;
            IndicatorTextGameObject.SetActive(false);
            IndicatorIconGameObject.SetActive(false);
            IntenseDamageImageGameObject.SetActive(true);
            Color tmpColor = m_SectorColor;
            // Fixed half alpha; the hero modes don't fade.
            tmpColor.a = 0.5f;
            IntenseDamageImage.color = tmpColor;
        }

        private void OnHeroHealType()
        {
            Disable();
            m_SectorColor = HeroHealBuffColor;
            IndicatorTextGameObject.SetActive(false);
            IndicatorIconGameObject.SetActive(false);
            IntenseDamageImageGameObject.SetActive(true);
            Color tmpColor = m_SectorColor;
            tmpColor.a = 0.5f;
            IntenseDamageImage.color = tmpColor;
        }

        /// <summary>
        /// 停用扇区指示器
        /// </summary>
        public void Disable()
        {
            if (null != m_UpdateRoutine)
            {
                // Stopping the coroutine and nulling the handle lets the next monster attack start
                // a fresh countdown.
                StopCoroutine(m_UpdateRoutine);
                m_UpdateRoutine = null;
            }

            IntenseDamageImageGameObject.SetActive(false);
            WeakDamageImageGameObject.SetActive(false);
            IndicatorTextGameObject.SetActive(false);
            IndicatorIconGameObject.SetActive(false);
            if (null != HappenAttackImageGameObject)
            {
                HappenAttackImageGameObject.SetActive(false);
            }
            if (null != HappenAttackImage_GridGameObject)
            {
                HappenAttackImage_GridGameObject.SetActive(false);
            }
            // Also clears the premark, leaving the sector hidden and unmarked.
            PremarkSector(false, null);
        }

        public float SectorAlpha = 1.0f;
        public float IconScale = 1.0f;
        public float TextScale = 1.0f;

        public float m_MinAlpha = 0.1f;
        public float m_MaxAlpha = 0.67f;

        IEnumerator UpdateUI(bool isIntenseHit)
        {
            // Set once per coroutine run, so it picks between the intense and weak images for the
            // whole countdown.
            IsIntenseDamage = isIntenseHit;
            IndicatorTextGameObject.SetActive(m_IsShowIndicatorText);
            IndicatorIconGameObject.SetActive(true);
            IndicatorText.text = Mathf.CeilToInt(m_Duration).ToString();
            SectorAlpha = 0.0f;
            // The scales start at zero and are written to the text and icon every frame; unless
            // other code or an animation changes these public fields, both stay at scale zero.
            TextScale = 0.0f;
            IconScale = 0.0f;

            // The comparison is inclusive, so the last pass sees a remaining time of zero or just
            // above it.
            while (m_ElapsedTime <= m_Duration)
            {
                // Remaining seconds, rounded up: with a 3 s duration and 1.2 s elapsed, 1.8 shows
                // as 2.
                IndicatorText.text = Mathf.CeilToInt(m_Duration-m_ElapsedTime).ToString();
                // The sector fades in linearly from m_MinAlpha to m_MaxAlpha; with the defaults
                // and halfway through, alpha is 0.1 + 0.57 × 0.5 = 0.385. The intense image takes
                // the mode colour, while the weak image keeps its own RGB and only gets the alpha.
                float alpha = Mathf.Lerp(m_MinAlpha, m_MaxAlpha, m_ElapsedTime / m_Duration);
                Color tmpColor = m_SectorColor;
                tmpColor.a = alpha;
                IntenseDamageImage.color = tmpColor;
                tmpColor = WeakDamageImage.color;
                tmpColor.a = alpha;
                WeakDamageImage.color = tmpColor;
                float Delta = m_Duration - m_ElapsedTime;
                // Inside the final window the hit images are activated and their alpha falls as
                // the remaining time shrinks. With the 0.3 s default and 0.15 s left, t = 0.5
                // gives 0.385, and alpha reaches m_MinAlpha at zero.
                if (Delta < m_StartShowAttack)
                {
                    float attack_alpha = Mathf.Lerp(m_MinAlpha, m_MaxAlpha, Delta / m_StartShowAttack);
                    if (null != HappenAttackImage)
                    {
						if (!HappenAttackImage.IsActive())
						{
							HappenAttackImageGameObject.SetActive(true);
						}
                        tmpColor = HappenAttackImage.color;
                        tmpColor.a = attack_alpha;
                        HappenAttackImage.color = tmpColor;
                    }
                    if (null != HappenAttackImage_Grid)
                    { 
						if (!HappenAttackImage_Grid.IsActive())
						{
							HappenAttackImage_GridGameObject.SetActive(true);
						}
                        tmpColor = HappenAttackImage_Grid.color;
                        tmpColor.a = attack_alpha;
                        HappenAttackImage_Grid.color = tmpColor;
                    }
                }
                IndicatorText.transform.localScale = new Vector3(TextScale, TextScale);
                IndicatorIcon.transform.localScale = new Vector3(IconScale, IconScale);

                // Elapsed time grows by the skill delta time from GamePlaySettings rather than the
                // frame time, and the loop yields once per frame.
                m_ElapsedTime += GamePlaySettings.Instance.GetSkillDeltaTime();
                yield return new WaitForEndOfFrame();
            }
            // Nothing is hidden after the loop; the images stay shown until Disable or another
            // Enable call.
            IndicatorText.text = "0";

            yield return new WaitForEndOfFrame();
            // Cleared one frame after finishing so that a later Enable starts a new coroutine.
            m_UpdateRoutine = null;
        }

        public void PlayBrokenEffect(string effectName, Action callback)
        {
            // Clearing first means a callback from an earlier call can't fire when this effect
            // can't play because the object or the animator is missing.
            m_EffectCallback = null;
            if (BrokenEffectObject != null && BrokenAnimator != null)
            {
                BrokenEffectObject.SetActive(true);
                SetBrokenEffectColorByName(effectName);
                m_EffectCallback = callback;
                // Restarts the explosion animation from its start; its finish reaches
                // OnAnimationFinishedCallback through AnimatorDelegater.
                BrokenAnimator.Play("ExpAni", 0, 0f);
            }
        }

        public void OnAnimationFinishedCallback()
        {
            // The callback isn't cleared after it runs, so each later finish event calls it again
            // until PlayBrokenEffect replaces it.
            if (null != m_EffectCallback)
            {
                m_EffectCallback();
            }
        }
        #region PreMarkSector
        protected void SetBrokenEffectColorByName(string effectName)
        {
            // Names are matched exactly and case-sensitively. Attack and Heal pick the hero
            // colours, and any other non-empty name keeps the monster colour. A null or empty name
            // leaves the images uncoloured.
            Color spriteColor = MonsterAttackBuffColor;
            if (!string.IsNullOrEmpty(effectName) && BrokenEffectObject != null)
            {
                if (effectName.Equals("Attack"))
                {
                    spriteColor = HeroAttackBuffColor;
                }
                else if (effectName.Equals("Heal"))
                {
                    spriteColor = HeroHealBuffColor;
                }
                // Without includeInactive only active Image children are tinted, which is why
                // PlayBrokenEffect activates BrokenEffectObject before calling this.
                var images = BrokenEffectObject.GetComponentsInChildren<Image>();
                foreach (var imageItem in images)
                {
                    imageItem.color = spriteColor;
                }
            }
        }

        /// <summary>
        /// Enables or disables the premark component and sets its caster; Start and Disable pass
        /// false and null.
        /// </summary>
        public void PremarkSector(bool mark, CharacterComponent caster)
        {
            if (m_PreMarkedSectorComponent != null)
            {
                m_PreMarkedSectorComponent.enabled = mark;
                m_PreMarkedSectorComponent.Caster = caster;
            }
        }

        public bool IsPremarked()
        {
            return null != m_PreMarkedSectorComponent && m_PreMarkedSectorComponent.enabled;
        }

        public bool IsBeingSelected()
        {
            // True if any of the premark, damage skill or attack skill components is enabled;
            // IsDamage leaves out the attack skill and IsAttack checks only that one.
            return (null != m_PreMarkedSectorComponent && m_PreMarkedSectorComponent.enabled)
                || (null != m_DamageSkillComponent && m_DamageSkillComponent.enabled)
                || (null != m_AttackSkillComponent && m_AttackSkillComponent.enabled);
        }

        public bool IsDamage()
        {
            return (null != m_PreMarkedSectorComponent && m_PreMarkedSectorComponent.enabled)
                || (null != m_DamageSkillComponent && m_DamageSkillComponent.enabled);
        }

        public bool IsAttack()
        {
            return  null != m_AttackSkillComponent && m_AttackSkillComponent.enabled;
        }
        #endregion
    }
}
