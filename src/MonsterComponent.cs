/*
 * Runs one enemy in a battle. SetupMonster stores a MonsterInfo and RebuildMonster derives HP and
 * skill-point maxima from level formulas, which are cached the first time a level exists, then
 * hands skill setup to a MonsterSkillPoolComponent. That component also supplies the ATB, casting
 * and attack timings, with fallbacks when it is absent. Animation requests go to a
 * SpineAnimationController that is found lazily; its move and bounding-box events turn the
 * collider and target mark off and back on. After death, Suspend, Inactivate, ReActivate and
 * ResetMonster move the monster through its states and set flags in the PlayMaker FSM named
 * "Monster". SetupUI runs in Start and does nothing unless SetupMonster has already supplied the
 * info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity.Modules;
using Spine.Unity;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Guarantees that Awake finds an ATBPropertyComponent, because CurrentATBValue reads and
    /// writes it without a null check.
    /// </summary>
    [RequireComponent(typeof(ATBPropertyComponent))]
    [AddComponentMenu("Inverse/GamePlay/MonsterComponent")]
    public class MonsterComponent : CharacterComponent
    {
        private SkeletonUtilityEyeConstraint m_EyeRoot;

        /// <summary>
        /// World-space Y heights for the UI container, chosen in AdjustUIPosition by UIPositionType
        /// 0, 1 and 2. Type 3 uses the monster's own Y instead.
        /// </summary>
        private const float m_UIPositionYType0 = 1.43f;
        private const float m_UIPosiitonYType1 = 2.53f;
        private const float m_UIPosiitonYType2 = 4.13f;

        /// <summary>
        /// Null until SetupMonster assigns it. IsValid, DefaultSkillInfo, the skill lists and
        /// SetupUI all depend on it, and RebuildMonster returns false while it is null.
        /// </summary>
        protected MonsterInfo m_ClonedMonsterInfo;

        ATBPropertyComponent m_ATBComponent;
        [SerializeField]
        GameObject m_UIContainer;
        [SerializeField]
        GameObject m_TargetMark;
        [SerializeField]
        GameObject m_UIGroup;
        [SerializeField]
        GameObject m_CastingEffect;

        [SerializeField]
        GameObject m_HPUIGroup = null;

        [SerializeField]
        GameObject m_ATBUIGroup = null;

        [SerializeField]
        GameObject m_SkillIcon = null;

        /// <summary>
        /// Created by InitCastingEffect. RunAnimation shows it only while the "Cast" animation
        /// plays.
        /// </summary>
        GameObject m_CastingEffectInstance;

        private SpineAnimationController m_SpineAnimationController = null;

        /// <summary>
        /// Searches the children, including inactive ones, on first access and subscribes the three
        /// handlers once, at the moment a controller is found. If none is found, the search repeats
        /// on every access until one appears.
        /// </summary>
        private SpineAnimationController SpineAnimationController
        {
            get
            {
                if (null == m_SpineAnimationController)
                {
                    m_SpineAnimationController = CachedGameObject.GetComponentInChildren<SpineAnimationController>(true);
                    if (m_SpineAnimationController != null)
                    {
                        m_SpineAnimationController.MoveStartEventHandler += MoveStartHandler;
                        m_SpineAnimationController.MoveEndEventHandler += MoveEndHandler;
                        m_SpineAnimationController.ResetBoundingBoxHandler += ResetBoundingBoxHandler;
                    }
                }

                return m_SpineAnimationController;
            }
        }

        /// <summary>
        /// Returns 0 when no animation controller exists yet.
        /// </summary>
        public float CastingAnimationMixDuration
        {
            get
            {
                if (SpineAnimationController != null)
                {
                    return SpineAnimationController.CastingAnimationMixDuration;
                }

                return 0.0f;
            }
        }

        /// <summary>
        /// Has no null check and relies on RequireComponent and Awake having cached the ATB
        /// component.
        /// </summary>
        public float CurrentATBValue
        {
            get
            {
                return m_ATBComponent.Value;
            }
            set
            {
                m_ATBComponent.Value = value;
            }
        }

        private MonsterSkillPoolComponent m_MonsterSkillPoolComponent = null;
        private SpineBoundsComponent m_SpineBoundsComponent = null;
        private PlayMakerFSM m_MonsterFSM = null;
        private MeshRenderer m_MeshRenderer = null;
        private MaterialPropertyBlock m_MaterialBlock = null;
        private SpineTargetPointComponent m_TargetPoint = null;

        /// <summary>
        /// m_IsMoving makes repeated move-start or move-end events act only once. m_IsTargeted is
        /// flipped by MarkAsTarget and reapplied to the mark after each move.
        /// </summary>
        bool m_IsMoving = false;
        bool m_IsTargeted = false;

        // Properties
        public int ID
        {
            get
            {
                return m_ClonedMonsterInfo.ID;
            }
        }
        /// <summary>
        /// Turns false once SpawnDropEffect or ReActivate sets Dropped, even while DropChestCount
        /// is still positive.
        /// </summary>
        public bool HasDrop
        {
            get
            {
                return DropChestCount > 0 && !Dropped;
            }
        }

        public int DropChestCount = 0;
        public bool IsDropGold = false;

        /// <summary>
        /// Negative pool values clamp to 0, so a CurrentATB of -1.2 gives 0. Without a skill pool
        /// the value defaults to 5 seconds, as do CastingTime and AttackTime below.
        /// </summary>
        public float ATBTime
        {
            get
            {
                return m_MonsterSkillPoolComponent != null ? Mathf.Max(0.0f, m_MonsterSkillPoolComponent.CurrentATB) : 5.0f;
            }
        }

        public float CastingTime
        {
            get
            {
                return m_MonsterSkillPoolComponent != null ? Mathf.Max(0.0f, m_MonsterSkillPoolComponent.CurrentCastingTime) : 5.0f;
            }
        }

        public float AttackTime
        {
            get
            {
                return m_MonsterSkillPoolComponent != null ? Mathf.Max(0.0f, m_MonsterSkillPoolComponent.CurrentAttackTime) : 5.0f;
            }
        }

        /// <summary>
        /// Unlike the timings above, this value is not clamped, and it defaults to 0.3 when there
        /// is no pool.
        /// </summary>
        public float AttackAnimaitonDuration
        {
            get
            {
                return m_MonsterSkillPoolComponent != null ? m_MonsterSkillPoolComponent.AttackAnimaitonDuration : 0.3f;
            }
        }

        /// <summary>
        /// The global override lets monsters act in any state. Otherwise the game must be running,
        /// past the first player input and not ATB-paused, and this monster must be alive and have
        /// entered the scene.
        /// </summary>
        public bool CanPerformAction
        {
            get
            {
                return GamePlaySettings.Instance.CanMonsterAttackInAllCondition ||
                    (!GamePlaySettings.Instance.IsGameOver &&
                     !GamePlaySettings.Instance.IsWaitPlayerFirstInput &&
                     CurrentHP > 0 &&
                     !GamePlaySettings.Instance.IsMonsterATBPaused &&
                     IsEnteredScene);
            }
        }

        /// <summary>
        /// These three flags default to true when there is no skill pool, so a monster without a
        /// pool plays idle, casting and attack animations.
        /// </summary>
        public bool IsPlayIdleAnimation
        {
            get
            {
                return m_MonsterSkillPoolComponent == null || m_MonsterSkillPoolComponent.IsPlayIdleAnimation;
            }
        }

        public bool IsPlayCastingAnimation
        {
            get
            {
                return m_MonsterSkillPoolComponent == null || m_MonsterSkillPoolComponent.IsPlayCastingAnimation;
            }
        }

        public bool IsPlayAttackAnimation
        {
            get
            {
                return m_MonsterSkillPoolComponent == null || m_MonsterSkillPoolComponent.IsPlayAttackAnimation;
            }
        }

        public bool CanCastDefaultPatternSkill = true;
        public bool IsEnteredScene
        {
            get;
            set;
        }

        public bool NotRevived = true;

        public bool IsReadyForEnter = false;
        public bool IsSpineAnimationControllerReady = false;

        public bool Dropped = false;

        public bool IsDieAnimationFinished = false;
        protected GameObject m_DieEffect = null;

        /// <summary>
        /// Inspector settings. UIPositionType picks the UI height, ShouldClearWaveWhenDead makes
        /// Suspend kill the whole team, DeadEffectName names the effect that Suspend spawns, and
        /// IsShowHP and IsShowATB are read by SetupUI.
        /// </summary>
        public int UIPositionType;
        public bool ShouldClearWaveWhenDead;
        public string DeadEffectName;
        public bool IsShowHP;
        public bool IsShowATB;

        /// <summary>
        /// A drop waits both for the die-animation flag and for the death particle, if any, to
        /// finish.
        /// </summary>
        public bool IsReadyForDrop
        {
            get
            {
                return IsDieAnimationFinished && IsDeadEffectFinished();
            }
        }

        public CustomSkillInfo DefaultSkillInfo
        {
            get
            {
                return m_ClonedMonsterInfo != null ? m_ClonedMonsterInfo.DefaultSkillInfo : null;
            }
        }

        public override bool IsValid
        {
            get
            {
                return m_ClonedMonsterInfo != null ? true : false;
            }
        }

        public List<CustomSkillInfo> NormalSkillInfoList
        {
            get
            {
                return m_ClonedMonsterInfo != null ? m_ClonedMonsterInfo.NormalSkillInfoList : null;
            }
        }

        public List<CustomSkillInfo> SpecialSkillInfoList
        {
            get
            {
                return m_ClonedMonsterInfo != null ? m_ClonedMonsterInfo.SpecialSkillInfoList : null;
            }
        }

        public List<CustomSkillInfo> DeathSkillInfoList
        {
            get
            {
                return m_ClonedMonsterInfo != null ? m_ClonedMonsterInfo.DeathSkillInfoList : null;
            }
        }

        [SerializeField]
        protected int m_AttackPoint;
        [SerializeField]
        protected int m_Experience;
        [SerializeField]
        protected int m_Coin;

        [SerializeField]
        protected GameObject m_DropTemplate;

        /// <summary>
        /// Caches the ATB and energy components after the base setup. The energy component may be
        /// missing, and every later use checks it for null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_ATBComponent = CachedGameObject.GetComponent<ATBPropertyComponent>();
            m_SkillPointComponent = CachedGameObject.GetComponent<MonsterEnergyPointPropertyComponent>();
        }

        /// <summary>
        /// Leaves the team registry alone while the application is quitting or the gameplay scene
        /// is being exited, so the team is only updated when a monster is destroyed during normal
        /// play.
        /// </summary>
        private void OnDestroy()
        {
            if (!ManagerList.IsQuitting && !GamePlaySettings.IsExitingGamePlayScene)
            {
                MonsterTeamComponent.Current.RemoveMonsterReference(this);
            }
        }
        
        /// <summary>
        /// Runs base setup, marks the character as a monster and applies UI visibility and height.
        /// It then keeps the PlayMaker FSM named "Monster"; if several share that name, the last
        /// one wins.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            m_IsHero = false;

            SetupUI();
            AdjustUIPosition();

            var playmakerFSMs = CachedGameObject.GetComponents<PlayMakerFSM>();
            if (playmakerFSMs != null)
            {
                for(int i = 0, count = playmakerFSMs.Length; i < count; ++i)
                {
                    if (playmakerFSMs[i].FsmName == "Monster")
                    {
                        m_MonsterFSM = playmakerFSMs[i];
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is no die effect or it lacks a RecyclableParticleComponent, so a
        /// missing effect never blocks the drop.
        /// </summary>
        protected bool IsDeadEffectFinished()
        {
            if (m_DieEffect != null)
            {
                var recyclableParticleComponent = m_DieEffect.GetComponent<RecyclableParticleComponent>();
                if (recyclableParticleComponent != null)
                {
                    return recyclableParticleComponent.IsFinished();
                }
            }
            return true;
        }

        // Public Functions
        public void InitCastingEffect(SkeletonRenderer spine)
        {
            // The effect is built only when the prefab, the "Monster" child and the skeleton all
            // exist and the skeleton has the "SpearA2" bone. It then follows that bone at a (-50,
            // -60) offset and starts hidden under the "Monster" child.
            var spriteRoot = CachedTransform.Find("Monster");
            if (null != m_CastingEffect && null != spriteRoot && null != spine)
            {
                string castingEffectBone = "SpearA2";

                if (SpineBoneBinderComponent.ContainsBone(spine, castingEffectBone))
                {
                    m_CastingEffectInstance = GameObject.Instantiate(m_CastingEffect) as GameObject;
                    SpineBoneBinderComponent component = m_CastingEffectInstance.AddComponent(typeof(SpineBoneBinderComponent)) as SpineBoneBinderComponent;
                    component.SpineObject = spine;
                    component.PositionOffset = new Vector2(-50.0f, -60.0f);
                    component.BindingBoneName = castingEffectBone;
                    m_CastingEffectInstance.SetActive(false);
                    m_CastingEffectInstance.transform.SetParent(spriteRoot);
                }
            }
        }

        /// <summary>
        /// Returns 0 when the ATB component is missing, and GetCurrentHPRatio does the same when
        /// the HP component is missing.
        /// </summary>
        public float GetCurrentATBRatio()
        {
            if (null != m_ATBComponent)
            {
                return m_ATBComponent.Ratio;
            }

            return 0.0f;
        }

        public float GetCurrentHPRatio()
        {
            if (null != m_HPComponent)
            {
                return m_HPComponent.HPRatio;
            }

            return 0.0f;
        }

        /// <summary>
        /// Does nothing before monster info is set. The skill icon is shown when either bar is
        /// visible.
        /// </summary>
        private void SetupUI()
        {
            if (m_ClonedMonsterInfo != null)
            {
                if (m_HPUIGroup != null)
                {
                    m_HPUIGroup.SetActive(IsShowHP);
                }

                if (m_ATBUIGroup != null)
                {
                    m_ATBUIGroup.SetActive(IsShowATB);
                }

                if (m_SkillIcon != null)
                {
                    m_SkillIcon.SetActive(IsShowHP || IsShowATB);
                }
            }
        }

        /// <summary>
        /// The container takes the monster's X, the chosen height and Z 0. For example,
        /// UIPositionType 2 with the monster at x = 3 gives (3, 4.13, 0). Unknown types fall back
        /// to type 0.
        /// </summary>
        public void AdjustUIPosition()
        {
            if (m_UIContainer != null)
            {
                float tempPositionY = m_UIPositionYType0;
                switch(UIPositionType)
                {
                case 1:
                    tempPositionY = m_UIPosiitonYType1;
                    break;
                case 2:
                    tempPositionY = m_UIPosiitonYType2;
                    break;
                case 3:
                    Vector3 position = CachedGameObject.transform.position;
                    tempPositionY = position.y;
                    break;
                case 0:
                default:
                    tempPositionY = m_UIPositionYType0;
                    break;
                }

                m_UIContainer.transform.position = new Vector3(CachedGameObject.transform.position.x, tempPositionY, 0.0f);
            }
        }

        /// <summary>
        /// Overwrites the local position, with Z set to 0, and so replaces whatever
        /// AdjustUIPosition placed.
        /// </summary>
        public void AdjustUIOffset(Vector2 offset)
        {
            if (null != m_UIContainer)
            {
                m_UIContainer.transform.localPosition = new Vector3(offset.x, offset.y);
            }
        }

        // UI
        public void SetUIContainerAlpha(float alpha)
        {
            // Has an effect only when the UI container carries a CanvasGroup.
            if (m_UIContainer != null)
            {
                var canvasGroup = m_UIContainer.GetComponent<CanvasGroup>();

                if (canvasGroup != null)
                {
                    canvasGroup.alpha = alpha;
                }
            }
        }

        public void SetSkillCastAnimation(string animationName)
        {
            if (null != SpineAnimationController)
            {
                SpineAnimationController.SetSkillCastAnimation(animationName);
            }
        }

        public void SetSkillAttackAnimation(string animationName)
        {
            if (null != SpineAnimationController)
            {
                SpineAnimationController.SetSkillAttackAnimation(animationName);
            }
        }


        /// <summary>
        /// Ends any move state first, which restores the collider and target mark before the new
        /// animation plays. The casting effect stays visible only for "Cast"; any other name hides
        /// it.
        /// </summary>
        public void RunAnimation(string animationName)
        {
            MoveEndHandler();
            if (null != SpineAnimationController)
            {
                SpineAnimationController.PlayAnimation(animationName);
            }

            if (null != m_CastingEffectInstance)
            {
                m_CastingEffectInstance.SetActive(animationName == "Cast");
            }
        }

        /// <summary>
        /// Loads the drop-effect prefab from Resources on every call and places it at the monster's
        /// world position under "TopMostCanvas". It then sets Dropped, which turns HasDrop false,
        /// so SpawnDropItem skips this monster afterwards.
        /// </summary>
        public void SpawnDropEffect()
        {
            var sceneCanvas = GameObject.Find("TopMostCanvas");
            var dropEffectTemplate = Resources.Load<GameObject>("Prefabs/GamePlay/DropEffect");
            var dropEffectInstance = GameObject.Instantiate<GameObject>(dropEffectTemplate);

            if (null != dropEffectInstance)
            {
                dropEffectInstance.transform.SetParent(sceneCanvas.transform);
                dropEffectInstance.transform.position = CachedTransform.position;
            }
            Dropped = true;
        }

        // Entrance
        public bool SetupMonster(MonsterInfo monsterInfo)
        {
            // Stores the info and rebuilds with isRenew left true, so HP starts at the full
            // maximum.
            m_ClonedMonsterInfo = monsterInfo;

            return RebuildMonster();
        }

        /// <summary>
        /// Re-initializes HP to the current maximum. When isRenew is false, the ratio captured
        /// beforehand, such as 0.5, is passed back through SetRatio. Skill points restart at 0. The
        /// method returns true only when a MonsterSkillPoolComponent exists and its SetupSkill
        /// succeeds.
        /// </summary>
        public bool RebuildMonster(bool isRenew = true)
        {
            if (null == m_ClonedMonsterInfo)
            {
                return false;
            }

            if (null != m_HPComponent)
            {
                float oldRatio = m_HPComponent.HPRatio;
                int hp = GetCurrentMaxHP();
                m_HPComponent.Initialize(hp, 0, hp);
                if (!isRenew)
                {
                    m_HPComponent.SetRatio(oldRatio);
                }
            }

            if (m_SkillPointComponent != null)
            {
                m_SkillPointComponent.Initialize(0, 0, GetCurrentMaxSkillPoint());
            }

            bool isSucceed = false;
            m_MonsterSkillPoolComponent = CachedGameObject.GetComponent("MonsterSkillPoolComponent") as MonsterSkillPoolComponent;

            if(null != m_MonsterSkillPoolComponent)
            {
                isSucceed = m_MonsterSkillPoolComponent.SetupSkill();   
            }

            return isSucceed;
        }

        /// <summary>
        /// Clears ATB and skill points, then sets the FSM's IsPerformAttack to false and
        /// IsGetNextSkill to the argument. Each FSM variable is set only if it exists.
        /// </summary>
        public void ResetMonster(bool isGetNextSkill = false)
        {
            if (null != m_ATBComponent)
            {
                m_ATBComponent.Reset();
            }

            if (m_SkillPointComponent != null)
            {
                m_SkillPointComponent.Initialize(0, 0, GetCurrentMaxSkillPoint());
            }

            if (m_MonsterFSM != null)
            {
                var isPerformAttack = m_MonsterFSM.FsmVariables.GetFsmBool("IsPerformAttack");
                if (isPerformAttack != null)
                {
                    isPerformAttack.Value = false;
                }

                var isGetNextSkillInFSM = m_MonsterFSM.FsmVariables.GetFsmBool("IsGetNextSkill");
                if (isGetNextSkillInFSM != null)
                {
                    isGetNextSkillInFSM.Value = isGetNextSkill; 
                }
            }
        }

        /// <summary>
        /// Only raises the FSM flag; nothing in this method clears it.
        /// </summary>
        public void TriggerHurt()
        {
            if (m_MonsterFSM != null)
            {
                var isTriggerHurt = m_MonsterFSM.FsmVariables.GetFsmBool("IsTriggerHurt");
                if (isTriggerHurt != null)
                {
                    isTriggerHurt.Value = true;
                }
            }
        }

        /// <summary>
        /// Disabling the collider stops OnMouseUp from firing for this monster, and the team drops
        /// it as a target.
        /// </summary>
        public void BreakOff()
        {
            BoxCollider2D boxCollider = CachedGameObject.GetComponent<BoxCollider2D>();
            if(null != boxCollider)
            {
                boxCollider.enabled = false;
            }

            MonsterTeamComponent.Current.UnTarget(CachedGameObject);
        }

        /// <summary>
        /// Casts the death skills before the monster is broken off and OnDead runs. m_DieEffect is
        /// cleared before any new spawn so IsDeadEffectFinished never waits on an old effect. With
        /// no DeadEffectName it stays null, and the drop can proceed as soon as the die animation
        /// ends.
        /// </summary>
        public void Suspend()
        {
            if (m_MonsterSkillPoolComponent != null)
            {
                m_MonsterSkillPoolComponent.CastDeadthSkillList();
            }

            NotRevived = false;

            BreakOff();

            // Reset Hurt Count
            TotalAppliedBuffDebuffCount = 0;

			OnDead();

            // Disable Damage Sector
            WheelSectorsManager.Instance.DisableDamageSkillSectorByCaster(gameObject);

            if (ShouldClearWaveWhenDead && MonsterTeamComponent.Current != null)
            {
                MonsterTeamComponent.Current.KillAllMonsters();
            }

            m_DieEffect = null;

            if (!string.IsNullOrEmpty(DeadEffectName))
            {
                m_DieEffect = BattleEffectManager.Instance.SpawnAutoRecycledEffect(DeadEffectName, transform.position, true);
            }
        }

        /// <summary>
        /// Hides the UI and the object, empties the animation queue and sets the skeleton alpha to
        /// 0, then records the kill with the team.
        /// </summary>
        public void Inactivate()
        {
            BreakOff();

            if (m_UIContainer != null)
            {
                m_UIContainer.SetActive(false);
            }

            CachedGameObject.SetActive(false);

            if (null != SpineAnimationController)
            {
                SpineAnimationController.ClearAnimationQueue();
                Color color = SpineAnimationController.SkeletonColor;
                color.a = 0.0f;
                SpineAnimationController.SkeletonColor = color;
            }

            MonsterTeamComponent.Current.RecordMonsterGetsKilled(this);
        }

        /// <summary>
        /// Setting Dropped keeps a revived monster from dropping again. HP returns to a full ratio,
        /// ATB to 0, and ResetMonster(true) sets IsGetNextSkill in the FSM.
        /// </summary>
        public void ReActivate()
        {
            CachedGameObject.SetActive(true);
            Dropped = true;
            BoxCollider2D boxCollider = CachedGameObject.GetComponent<BoxCollider2D>();
            if (boxCollider != null)
            {
                boxCollider.enabled = true;
            }

            if (m_UIContainer != null)
            {
                m_UIContainer.SetActive(true);
            }

            if (m_HPComponent != null)
            {
                m_HPComponent.SetRatio(1.0f);
            }

            if (m_ATBComponent != null)
            {
                m_ATBComponent.Value = 0.0f;
            }

            ResetMonster(true);
        }

        /// <summary>
        /// Unity calls this on a mouse release over the collider, so it stops firing while BreakOff
        /// or movement has the collider disabled.
        /// </summary>
        public void OnMouseUp()
        {
            MonsterTeamComponent.Current.SetTarget(this);
        }

        /// <summary>
        /// A forced call always targets. isTarget toggles, so two calls with true switch the mark
        /// on and then off. false always clears it. The mark is placed at the Spine target point
        /// when one exists, otherwise at the BattleEffectManager target point.
        /// </summary>
        public bool MarkAsTarget(bool isTarget, bool isForcedTarget = false)
        {
            if (isForcedTarget)
            {
                m_IsTargeted = true;
            }
            else if (isTarget)
            {
                m_IsTargeted = !m_IsTargeted;
            }
            else
            {
                m_IsTargeted = false;
            }

            if (m_TargetMark != null)
            {
                if (m_TargetPoint == null)
                {
                    m_TargetPoint = GetComponentInChildren<SpineTargetPointComponent>(true);
                }

                if (null != m_TargetPoint)
                {
                    m_TargetMark.transform.localPosition = m_TargetMark.transform.parent.InverseTransformPoint(m_TargetPoint.WorldTargetPoint);
                }
                else
                {
                    m_TargetMark.transform.localPosition = m_TargetMark.transform.parent.InverseTransformPoint(BattleEffectManager.GetTargetPoint(CachedGameObject));
                }

                m_TargetMark.SetActive(m_IsTargeted);
            }

            return m_IsTargeted;
        }

        /// <summary>
        /// The coroutine waits until a SkeletonAnimation child exists before applying the skin.
        /// </summary>
        public void ChangeSkin(string skinName)
        {
            StartCoroutine(SetSkin(skinName));
        }

        public void ResetSkillPoolFlags()
        {
            if (m_MonsterSkillPoolComponent != null)
            {
                m_MonsterSkillPoolComponent.HasGetSkillInThisEnemyPhase = false;
            }
        }

        /// <summary>
        /// Expected once the Spine object is ready. It finishes skill setup, initializes the
        /// bounding box and creates the property block that Flash needs; Flash does nothing until
        /// this has run.
        /// </summary>
        public void OnMonsterSpineReady()
        {
            if (m_MonsterSkillPoolComponent != null)
            {
                m_MonsterSkillPoolComponent.LateSetupSkill();
            }

            if (m_SpineBoundsComponent == null)
            {
                m_SpineBoundsComponent = CachedGameObject.GetComponentInChildren<SpineBoundsComponent>(true);
            }
            if (m_SpineBoundsComponent != null)
            {
                m_SpineBoundsComponent.InitBoundingBox();
            }

            var spineAnimation = CachedGameObject.GetComponentInChildren<SkeletonAnimation>(true);
            if (spineAnimation != null)
            {
                m_MeshRenderer = spineAnimation.GetComponent<MeshRenderer>();
                if (m_MeshRenderer != null)
                {
                    m_MaterialBlock = new MaterialPropertyBlock();
                    m_MeshRenderer.SetPropertyBlock(m_MaterialBlock);
                }
            }
        }

        /// <summary>
        /// Each of count cycles applies color for one frame, then black, then waits inteval
        /// seconds. For example, count 3 with inteval 0.1 gives three one-frame tints over roughly
        /// 0.3 s, ending on black.
        /// </summary>
        public void IsHit(float inteval, int count, Color color)
        {
            StartCoroutine(Flash(inteval, count, color));
        }

        IEnumerator Flash(float inteval, int count, Color color)
        {
            if (m_MeshRenderer == null || m_MaterialBlock == null)
            {
                yield break;
            }

            int fillColor = Shader.PropertyToID("_Color");
            for (int i = 0; i < count; ++i)
            {
                m_MaterialBlock.SetColor (fillColor, color);
                m_MeshRenderer.SetPropertyBlock(m_MaterialBlock);
                yield return null;

                m_MaterialBlock.SetColor(fillColor, new Color(0,0,0));
                m_MeshRenderer.SetPropertyBlock(m_MaterialBlock);
                yield return new WaitForSeconds(inteval);
            }
        }

        /// <summary>
        /// Polls each end of frame until a SkeletonAnimation child appears, because the skeleton
        /// may not exist yet when ChangeSkin is called.
        /// </summary>
        private IEnumerator SetSkin(string skinName)
        {
            SkeletonAnimation animation = CachedGameObject.GetComponentInChildren<SkeletonAnimation>(true);

            while (null == animation)
            {
                yield return new WaitForEndOfFrame();
                animation = CachedGameObject.GetComponentInChildren<SkeletonAnimation>(true);
            }

            animation.skeleton.SetSkin (skinName);
        }

        /// <summary>
        /// Reset to 0 by Suspend.
        /// </summary>
        public int TotalAppliedBuffDebuffCount = 0;

        /// <summary>
        /// The base handling always runs. Only positive amounts show floating text jittered within
        /// ±1 unit around the UI group, play a sound ID that differs for critical hits, and feed
        /// the damage to the energy component.
        /// </summary>
        public override void OnHurt(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
            base.OnHurt(amount, isCritical, customSkillComponent);

            if (amount > 0)
            {
                BattleEffectManager.Instance.PlayHPChangedText(BattleEffectManager.HPTextType.Damage,
                                                               amount,
                                                               m_UIGroup.transform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f),
                                                               isCritical,
                                                               BattleEffectManager.Instance.GetMonsterDamageTextRoot());

                if (isCritical)
                {
                    AudioManager.Instance.PlaySoundByID(1008);
                }
                else
                {
                    AudioManager.Instance.PlaySoundByID(1007);
                }

                if (m_SkillPointComponent != null)
                {
                    m_SkillPointComponent.BeAttacked(amount);
                }
            }
        }

        /// <summary>
        /// As in OnHurt, the text appears only for positive amounts, but a heal plays no sound and
        /// adds no energy.
        /// </summary>
        public override void OnHeal(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
            base.OnHeal(amount, isCritical, customSkillComponent);

            if (amount > 0)
            {
                BattleEffectManager.Instance.PlayHPChangedText(BattleEffectManager.HPTextType.Heal,
                                                               amount,
                                                               m_UIGroup.transform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f),
                                                               isCritical,
                                                               BattleEffectManager.Instance.GetMonsterDamageTextRoot());
            }
        }

        /// <summary>
        /// Passes the chest count and gold flag to the drop component, places the drop at the
        /// monster, raises it 125 local units and resets its Z and scale. Unlike SpawnDropEffect,
        /// it does not set Dropped.
        /// </summary>
        public void SpawnDropItem()
        {
            if (!HasDrop)
            {
                return;
            }

            var dropCanvas = GameObject.Find("UICanvas/DropPanel");
            var dropInstance = GameObject.Instantiate<GameObject>(m_DropTemplate);
            MonsterDropComponent dropComponent = dropInstance.GetComponent<MonsterDropComponent>();
            if (null != dropComponent)
            {
                dropComponent.DropChestCount = DropChestCount;
                dropComponent.IsDropGold = IsDropGold;
            }

            dropInstance.transform.SetParent(dropCanvas.transform);
            dropInstance.transform.position = CachedTransform.position;
            dropInstance.transform.localPosition += new Vector3(0.0f, 125.0f, 0.0f);
            BattleEffectManager.Instance.ResetGameObjectPositionZAndScale(dropInstance);
        }

        /// <summary>
        /// The formula result is cached the first time a level is loaded. Before that the raw HP is
        /// returned and the formula is tried again on the next call. Attack and skill points below
        /// follow the same pattern.
        /// </summary>
        protected override int GetBaseMaxHP()
        {
            if (null == m_CachedBaseMaxHP && LevelSystem.Instance.CurrentLevel != null)
            {
                m_CachedBaseMaxHP = Formula.ComputeMonsterHP(LevelSystem.Instance.CurrentLevel.FormulaPrefix, m_ClonedMonsterInfo.HP, LevelSystem.Instance.CurrentLevel.Diff);
            }

            return m_CachedBaseMaxHP != null ? m_CachedBaseMaxHP.Value : m_ClonedMonsterInfo.HP;
        }

        protected override float GetBaseAttack()
        {
            if (null == m_CachedBaseAttack && LevelSystem.Instance.CurrentLevel != null)
            {
                m_CachedBaseAttack = (float)Formula.ComputeMonsterAttack(LevelSystem.Instance.CurrentLevel.FormulaPrefix, m_ClonedMonsterInfo.Attack, LevelSystem.Instance.CurrentLevel.Diff);
            }

            return m_CachedBaseAttack != null ? m_CachedBaseAttack.Value : m_ClonedMonsterInfo.Attack;
        }

        /// <summary>
        /// A monster's maximum attack is its level-scaled base attack.
        /// </summary>
        protected override float GetMaxAttack()
        {
            return GetBaseAttack();
        }

        protected override int GetBaseMaxSkillPoint()
        {
            if (null == m_CachedBaseMaxSkillPoint && LevelSystem.Instance.CurrentLevel != null)
            {
                m_CachedBaseMaxSkillPoint = Formula.ComputeMonsterSP(LevelSystem.Instance.CurrentLevel.FormulaPrefix, m_ClonedMonsterInfo.SkillPoint, LevelSystem.Instance.CurrentLevel.Diff);
            }

            return m_CachedBaseMaxSkillPoint != null ? m_CachedBaseMaxSkillPoint.Value : m_ClonedMonsterInfo.SkillPoint;
        }

        /// <summary>
        /// Stores the constraint. StartEyeTracking sets the eye bones to Override and enables it,
        /// UpdateEyeTracking moves the target only while it is enabled, and EndEyeTracking returns
        /// the bones to Follow.
        /// </summary>
        public void SetupEyeTracking(SkeletonUtilityEyeConstraint eye_root)
        {
            m_EyeRoot = eye_root;
        }

        public void StartEyeTracking()
        {
            if(m_EyeRoot != null && m_EyeRoot.eyes != null)
            {
                for(int eye_index = 0; eye_index < m_EyeRoot.eyes.Length; eye_index++)
                {
                    SkeletonUtilityBone eye = m_EyeRoot.eyes[eye_index].GetComponent<SkeletonUtilityBone>();
                    if(eye!=null)
                    {
                        eye.mode = SkeletonUtilityBone.Mode.Override;
                    }
                }
                m_EyeRoot.enabled = true;
            }
        }

        public void UpdateEyeTracking(Vector3 pos)
        {
            if(m_EyeRoot != null && m_EyeRoot.enabled)
            {
                m_EyeRoot.targetPosition = pos;
            }
        }

        public void EndEyeTracking()
        {
            if(m_EyeRoot != null && m_EyeRoot.eyes != null)
            {
                for(int eye_index = 0; eye_index < m_EyeRoot.eyes.Length; eye_index++)
                {
                    SkeletonUtilityBone eye = m_EyeRoot.eyes[eye_index].GetComponent<SkeletonUtilityBone>();
                    if(eye!=null)
                    {
                        eye.mode = SkeletonUtilityBone.Mode.Follow;
                    }
                }
                m_EyeRoot.enabled = false;
            }
        }

        /// <summary>
        /// Hides the target mark and disables the collider while moving, so the monster cannot be
        /// clicked mid-move.
        /// </summary>
        public void MoveStartHandler()
        {
            if (m_IsMoving)
            {
                return;
            }

            m_IsMoving = true;

            if (m_TargetMark != null)
            {
                m_TargetMark.SetActive(false);
            }

            BoxCollider2D boxCollider = CachedGameObject.GetComponent<BoxCollider2D>();
            if (null != boxCollider)
            {
                boxCollider.enabled = false;
            }
        }

        /// <summary>
        /// Runs only after a matching move start, then restores the collider and mark.
        /// </summary>
        public void MoveEndHandler()
        {
            if (!m_IsMoving)
            {
                return;
            }

            m_IsMoving = false;

            ResetBoundingBoxHandler();
        }

        /// <summary>
        /// Also subscribed directly to the controller's bounding-box event, so it runs without
        /// checking m_IsMoving. It re-enables the collider, refits the bounds and restores and
        /// repositions the mark.
        /// </summary>
        public void ResetBoundingBoxHandler()
        {
            BoxCollider2D boxCollider = CachedGameObject.GetComponent<BoxCollider2D>();
            if (null != boxCollider)
            {
                boxCollider.enabled = true;
            }

            if (m_SpineBoundsComponent != null)
            {
                m_SpineBoundsComponent.SetBoundingBox();
            }

            if (m_TargetMark != null)
            {
                m_TargetMark.SetActive(m_IsTargeted);

                if (m_TargetPoint == null)
                {
                    m_TargetPoint = GetComponentInChildren<SpineTargetPointComponent>(true);
                }

                if (null != m_TargetPoint)
                {
                    m_TargetMark.transform.localPosition = m_TargetMark.transform.parent.InverseTransformPoint(m_TargetPoint.WorldTargetPoint);
                }
            }
        }

        /// <summary>
        /// Both effect transforms come from the skill pool, which RebuildMonster must have found
        /// first; there is no null check.
        /// </summary>
        public override Transform GetEffectGroupTransform()
        {
            return m_MonsterSkillPoolComponent.GetSkillListObject();
        }

        public override Transform GetEffectRotationGroupTransform()
        {
            return m_MonsterSkillPoolComponent.GetSkillListObject();
        }

        /// <summary>
        /// Collects only active skill components under the skill list, and falls back to the base
        /// result when there is no list.
        /// </summary>
        public override CustomSkillComponent[] GetCustomSkillArray()
        {
            Transform skillListTransform = m_MonsterSkillPoolComponent.GetSkillListObject();
            if (skillListTransform != null)
            {
                return skillListTransform.GetComponentsInChildren<CustomSkillComponent>(false);
            }

            return base.GetCustomSkillArray();
        }
    }
}
