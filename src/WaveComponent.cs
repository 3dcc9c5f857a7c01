/*
 * Builds one combat wave from a WaveInfo. SetupWave removes the previous wave's monsters and
 * creates a UI prefab for each listed monster. Each monster is configured, registered with
 * MonsterTeamComponent and placed by ratios of the panel sizes. Its Spine skeleton is then loaded
 * asynchronously, which sets up shaders, sorting, optional eye tracking and a shadow. After the
 * monsters are placed, the phase order is reset and a one-shot after-setup callback fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/WaveComponent")]
    public class WaveComponent : MonoBehaviour
    {
        #region Event Delegate(s)





        public delegate void OnAfterWaveSetup();
        /// <summary>
        /// One-shot: SetupWave invokes it and then sets it to null, so a subscriber runs only after
        /// the next successful setup.
        /// </summary>
        public static OnAfterWaveSetup OnAfterWaveSetupDelegator;
        #endregion Event Delegate(s)

        #region Inspector API

        public string Name;
        public List<GameObject> MonsterList;
        #endregion Inspector API
        /// <summary>
        /// Sorting layer given to skeletons of monsters drawn in front of the wheel.
        /// </summary>
        static readonly protected string m_FrontLayerName = "Top";
        static public string EffectFolder = "Effects/";
        #region Normal API
        protected WaveInfo m_WaveInfo;
        private Shader m_SpineDefaultShader;
        /// <summary>
        /// Loaded from Resources on first use and cached, so later skeletons reuse the same shader
        /// instance.
        /// </summary>
        private Shader SpineDefaultShader
        {
            get
            {
                if (null == m_SpineDefaultShader )
                {
                    m_SpineDefaultShader = Resources.Load<Shader>("Shaders/AddColor");
                }
                return m_SpineDefaultShader;
            }
        }
        public bool HasDrop { get; private set; }
        public int ID
        {
            get
            {
                if (m_WaveInfo != null)
                {
                    return m_WaveInfo.ID;
                }
                // -1 means no wave has been set up yet.
                return -1;
            }
        }
        public bool IsBossWave
        {
            get
            {
                return ( m_WaveInfo != null ) ? ( m_WaveInfo.IsBossWave ): false;
            }
        }


        #region Unity APIs

        private void Awake()
        {
            Init();
        }

        #endregion Unity APIs

        private void Init()
        {
            if (null == MonsterList)
            {
                MonsterList = new List<GameObject>();
            }
            HasDrop = false;
        }

        /// <summary>
        /// Returns false and leaves the old info when waveInfo is null, but the previous monsters
        /// have already been destroyed by then. IsAllMonsterSetup is false while monsters are being
        /// created and true afterwards, even if the panels were missing and no monster was placed.
        /// </summary>
        public bool SetupWave(WaveInfo waveInfo)
        {
            System.GC.Collect();
            MonsterTeamComponent.Current.IsAllMonsterSetup = false;
            Init();
            ClearBackgroundList();
            ClearMonsterList();

            if (waveInfo != null)
            {
                m_WaveInfo = waveInfo;
                if (m_WaveInfo != null)
                {
                    gameObject.name = "CurrentWave";
                    // The ID is padded to two digits, e.g. 7 becomes "Wave07", while 123 stays
                    // "Wave123".
                    Name = String.Format("Wave{0:00}", m_WaveInfo.ID);
                    var scenePanel = GameObject.Find("ScenePanel");
                    var monsterPanel = GameObject.Find("MonsterPanel");
                    if (null != scenePanel && null != monsterPanel &&
                        null != MonsterList && m_WaveInfo.WaveMonsterCount > 0)
                    {
                        var sceneRectTM = scenePanel.GetComponent<RectTransform>();
                        for (int i = 0; i < m_WaveInfo.WaveMonsterCount; ++i)
                        {
                            SetupMonster(sceneRectTM, monsterPanel, m_WaveInfo.GetMonster(i));
                        }
                    }
                }
                MonsterTeamComponent.Current.IsAllMonsterSetup = true;
                if(m_WaveInfo != null)
                {
                    // The argument is the inverse of IsPlayerPhaseFirst, so a wave where the
                    // player acts first passes false.
                    PhaseManager.Instance.Reset(!m_WaveInfo.IsPlayerPhaseFirst);
                }

                if(OnAfterWaveSetupDelegator!=null)
                {
                    OnAfterWaveSetupDelegator();
                    OnAfterWaveSetupDelegator = null;
                }
                return true;
            }
            return false;
            
            
        }

        protected void ClearBackgroundList()
        {
        }

        protected void ClearMonsterList()
        {
            if (null != MonsterList)
            {
                foreach (var monster in MonsterList)
                {
                    // DestroyImmediate removes the old monsters at once, before the new ones are
                    // created in the same call.
                    Object.DestroyImmediate(monster);
                }
                MonsterList.Clear();
            }
        }

        protected bool SetupMonster(RectTransform scenePanelRectTM, GameObject monsterPanel, WaveInfo.Monster waveMonster)
        {
            if (scenePanelRectTM != null && monsterPanel != null && waveMonster != null)
            {
                var monsterInfo = MonsterSystem.Instance.GetMonsterByID(waveMonster.ID);
                // A fresh copy of the MonsterUISet prefab from the gameplay prefabs path is
                // created for every monster.
                var monsterUI = (GameObject)Object.Instantiate(Resources.Load(Path.Combine(PathConfig.GAMEPLAY_PREFABS_PATH, "MonsterUISet")));
                if (monsterInfo != null && monsterUI != null)
                {
                    // Accumulated with OR, so one monster with at least one chest marks the whole
                    // wave as having drops.
                    HasDrop |= waveMonster.DropChestCount > 0;

                    var monsterComponent = monsterUI.GetComponent("MonsterComponent")as MonsterComponent;
                    if (monsterComponent != null)
                    {
                        monsterComponent.SetupMonster(monsterInfo.Clone());
                        monsterComponent.UIPositionType = waveMonster.UIPositionType;
                        monsterComponent.DropChestCount = waveMonster.DropChestCount;
                        monsterComponent.IsDropGold = waveMonster.IsDropGold;
                        monsterComponent.ShouldClearWaveWhenDead = waveMonster.ShouldClearWaveWhenDead;
                        monsterComponent.DeadEffectName = waveMonster.DeadEffectName;
                        monsterComponent.CanCastDefaultPatternSkill = waveMonster.CanCastDefaultPatternSkill;
                        monsterComponent.IsShowHP = waveMonster.IsShowHP;
                        monsterComponent.IsShowATB = waveMonster.IsShowATB;
                        
                        // Registered with the team before its skeleton is loaded, so the team can
                        // refer to the monster while its Spine data is still pending.
                        MonsterTeamComponent.Current.AddMonstersReference(monsterComponent);
                    }

                    var frontScale = Vector3.one;
                    RectTransform rectTM;
                    if (monsterPanel != null)
                    {
                        monsterUI.transform.SetParent(monsterPanel.transform);
                        rectTM = monsterPanel.GetComponent<RectTransform>();
                        if (rectTM != null)
                        {
                            frontScale = rectTM.localScale;
                        }
                    }

                    // Monsters in front of the wheel get z = -1, the rest get z = 1.
                    var indexZ = (!waveMonster.IsInFrontOfWheel) ? 1.0f : -1.0f;
                    if (scenePanelRectTM != null)
                    {
                        var availableWidth = monsterPanel.GetComponent<RectTransform>();
                        // Position is panel size times ratio, divided by the panel's scale. For
                        // example, a width of 1000, an X ratio of 0.3 and a scale of 0.5 give x =
                        // 600. The height comes from the scene panel rather than the monster
                        // panel.
                        monsterUI.transform.localPosition = new Vector3(availableWidth.rect.width * waveMonster.PositionXRatio / frontScale.x,
                            scenePanelRectTM.rect.height * waveMonster.PositionYRatio / frontScale.y,
                            indexZ);
                    }
                    else
                    {
                        monsterUI.transform.localPosition = new Vector3(0.0f, 0.0f, indexZ);
                    }
                    // The scale is reset after reparenting so the UI set is not resized by the
                    // parent.
                    monsterUI.transform.localScale = Vector3.one;

                    SetupMonsterSpineData(monsterUI, waveMonster, monsterInfo);

                    MonsterList.Add(monsterUI);

                    return true;
                }
            }
            return false;
        }

        protected bool SetupMonsterSpineData(GameObject monster, WaveInfo.Monster waveMonster, MonsterInfo monsterInfo)
        {
            // Returns true whenever the inputs are present, even if the prefab has no "Monster"
            // child and no skeleton is set up.
            if (monster != null && waveMonster != null && monsterInfo != null)
            {
                var spine_monster = monster.transform.Find( "Monster" );

                if (null != spine_monster)
                {
                    SetupMonsterSpineSkeletonData(monster, waveMonster, monsterInfo, spine_monster);

                }
                return true;

            }
            return false;
        }

        private List<Transform> FindTransformInChildrenStartWithName( GameObject root, string name)
        {
            List<Transform> result = new List<Transform>();

            // The true argument includes inactive children, and the root itself is also checked
            // against the prefix.
            var childrenObj = root.GetComponentsInChildren<Transform>(true);

            for (int i = 0; i < childrenObj.Length; i++)
            {
                if (childrenObj[i].name.StartsWith(name))
                {
                    result.Add(childrenObj[i]);
                }
            }

            return result;
        }

        protected bool SetupMonsterSpineSkeletonData(
            GameObject monster,
            WaveInfo.Monster waveMonster, 
            MonsterInfo monsterInfo,
            Transform monsterSpineNode )
        {
            if (monster != null && monsterInfo != null && null != monsterSpineNode )
            {
                int spineID = ContentManager.Instance.GetIDFromSpineName(monsterInfo.SkeletonData);
                // A spine ID of 0 is treated as having no skeleton, and the method still returns
                // true. The load below is asynchronous, so true only means the request was made,
                // not that the skeleton exists.
                if (spineID != 0)
                {
                    Transform spine_monster = monsterSpineNode;
                    var spineName = ContentManager.Instance.GetSpineResourceName(spineID);
                    ContentResLoadManager.Instance.Load(spineName, (resource) => {

                        var ms = monster.GetComponent<MonsterComponent>();
                        var data = resource.GetData<GameObject>();

                        if (null != data && null != spine_monster && null != ms)
                        {
                            GameObject skel = Object.Instantiate<GameObject>(data);

                            if (null != skel)
                            {
                                // false keeps the local transform, so the skeleton sits at the
                                // node's origin before the 100x scale is applied.
                                skel.transform.SetParent(spine_monster, false);
                                skel.transform.localScale = new Vector3(100f, 100f);

                                skel.gameObject.AddComponent<SpineTargetPointComponent>();

                                var skeleton_animation_controller = skel.gameObject.AddComponent<SpineAnimationController>();

                                bool hasEyeTracking = false;
                                if (null != skeleton_animation_controller)
                                {
                                    var color = skeleton_animation_controller.SkeletonColor;
                                    // The skeleton starts fully transparent by setting the alpha
                                    // of SkeletonColor to zero.
                                    color.a = 0;
                                    skeleton_animation_controller.SkeletonColor = color;
                                }

                                var meshRenderer = skel.gameObject.GetComponent<MeshRenderer>();
                                if (null != meshRenderer)
                                {
                                    for (int i = 0; i < meshRenderer.sharedMaterials.Length; i++)
                                        meshRenderer.sharedMaterials[i].shader = SpineDefaultShader;


                                    if (waveMonster.IsInFrontOfWheel)
                                    {
                                        meshRenderer.sortingLayerName = m_FrontLayerName;
                                    }
                                }

                                skel.AddComponent<SpineBoundsComponent>();

                                var skeleton_animation = skel.gameObject.GetComponent<SkeletonAnimation>();
                                if (null != skeleton_animation)
                                {
                                    // Eye tracking is enabled only if the skeleton has a bone
                                    // whose name starts with "Tracking_".
                                    var eye_track_bone = skeleton_animation.skeleton.Bones.Find((bone) => {

                                        return bone.Data.Name.StartsWith("Tracking_");
                                    });

                                    if (null != eye_track_bone)
                                    {
                                        hasEyeTracking = true;
                                    }
                                }

                                if (hasEyeTracking)
                                {
                                    var skeletonUtility = skel.AddComponent<SkeletonUtility>();

                                    if (null != skeletonUtility)
                                    {
                                        // Spawns GameObjects that follow the skeleton's bones, so
                                        // that the tracking bones can be found by name below.
                                        skeletonUtility.SpawnHierarchy(SkeletonUtilityBone.Mode.Follow, true, true, true);

                                        var eye_objs = FindTransformInChildrenStartWithName(skel, "Tracking_");

                                        if (null != eye_objs)
                                        {
                                            if (eye_objs.Count > 0)
                                            {
                                                // The parent of the first matching object serves as
                                                // the tracking node that holds the constraint.
                                                var tracking_node = eye_objs[0].parent.gameObject;

                                                // The node is inactive while the constraint is added
                                                // and configured, and is re-activated once the
                                                // monster has it.
                                                tracking_node.SetActive(false);

                                                var eyeConstraint = tracking_node.AddComponent<SkeletonUtilityEyeConstraint>();

                                                if (null != eyeConstraint)
                                                {
                                                    eyeConstraint.eyes = eye_objs.ToArray();
                                                    eyeConstraint.radius = 0.1f;
                                                }
                                                // The constraint starts disabled; the monster
                                                // receives it through SetupEyeTracking.
                                                eyeConstraint.enabled = false;
                                                ms.SetupEyeTracking(eyeConstraint);

                                                tracking_node.SetActive(true);
                                            }


                                        }
                                    }
                                }



                            }
                           
                            // Idle starts even when the skeleton could not be instantiated.
                            ms.RunAnimation("idle");

                            if (null != skel)
                                ms.InitCastingEffect(skel.GetComponent< SkeletonRenderer>());

                            if (waveMonster.IsShowShadow)
                            {
                                // The shadow child is activated only when the wave asks for it,
                                // and it follows the new skeleton's renderer when one exists.
                                var shadow = monster.transform.Find("Shadow");
                                if (null != shadow)
                                {
                                    shadow.gameObject.SetActive(true);
                                    var shadow_comp = shadow.gameObject.GetComponent<ShadowComponent>();
                                    if (null != shadow_comp && null != skel)
                                    {
                                        shadow_comp.Init(skel.GetComponent<SkeletonRenderer>());
                                    }
                                }
                            }
                        }

						if (null != ms) {
							// Set whenever the monster component exists, even when the resource
							// had no data and no skeleton was created.
							ms.IsSpineAnimationControllerReady = true;
						}

                    });
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates a copy of an effect prefab from the Effects/ Resources folder, parents it to the
        /// monster at zero offset, and binds it to the named Spine bone with the given 2D offset.
        /// Nothing happens if the prefab is missing.
        /// </summary>
        private void AttachEffect(GameObject monster, string effect, string bone, Vector2 offset)
        {
            var effCompent = Resources.Load<GameObject>(EffectFolder + effect);
            if (null != effCompent) {
                GameObject effect_comp = Instantiate< GameObject >( effCompent );
                if (null != effect_comp)
                {
                    effect_comp.transform.SetParent(monster.transform);
                    effect_comp.transform.localScale = Vector3.one;
                    effect_comp.transform.localPosition = Vector3.zero;
                    SpineBoneBinderComponent bone_binding_comp = effect_comp.AddComponent<SpineBoneBinderComponent>();
                    // Inactive children are searched as well, so the binding works even while the
                    // skeleton node is inactive.
                    bone_binding_comp.SpineObject = monster.GetComponentInChildren<SkeletonRenderer>(true);
                    bone_binding_comp.PositionOffset = offset;
                    bone_binding_comp.BindingBoneName = bone;
                }
            }
        }
        #endregion Normal API
    }
}
