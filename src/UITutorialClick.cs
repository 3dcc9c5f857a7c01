/*
 * PlayMaker action that guides the player to tap one UI target. It first shows or updates the
 * tutorial message box, then waits for the page system to go idle and for an optional slide of the
 * hint frame. After that it finds the target from m_TargetType and TargetID, focuses it and places
 * an effect beside it. The action keeps running until the target is clicked; OnActionFinish then
 * unhooks the click, notifies the mask and tutorial page, re-enables page buttons and finishes.
 * OnEnter, OnUpdate and the click callback share state through the private flags and m_OKPage.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("UI Tutorial Click")]
    public class UITutorialClick : FsmStateAction {
        public FsmBool ShowMessageBox;
        public FsmString MessageTitle;
        public FsmString MessageText;
        public FsmVector2 MessageBoxPosition;

        public FsmBool IsDisplayMascot;
        public FsmVector2 MascotPosition;
        public FsmVector2 MascotScale;
        
        public FsmGameObject EffectObject;
        public FsmString AnimaitonClipName;
        public FsmVector3 EffectOffset;
        public FsmFloat RotateAngle;

        /// <summary>
        /// When true, page buttons are disabled for as long as this state runs. OnActionFinish
        /// re-enables them whether or not this was set.
        /// </summary>
        public FsmBool DisableButtons = false;

        /// <summary>
        /// Selects how Init reads TargetID: as a registered button ID, a chapter or level ID, a
        /// numeric item or slot ID, or a list index.
        /// </summary>
        public UITutorialTargetType m_TargetType;
        public FsmString TargetID;

        public FsmVector2 MessageBoxOffset;
        public FsmFloat OffsetDuration;

        public FsmBool ActiveBlockRaycast;
        /// <summary>
        /// Deactivated once target setup runs, and reactivated on click only when
        /// ActiveBlockRaycast is true.
        /// </summary>
        public FsmGameObject BlockRaycastObject;



        /// <summary>
        /// The tutorial message page. It is looked up again during message box setup, slide
        /// registration and the click, since it may not exist when the state starts.
        /// </summary>
        private TutorialOKPage m_OKPage = null;
        private bool IsMessgeBoxCreated = false;
        private Button m_TargetButton = null;
        private CustomPointerEvent m_TargetEventHandler = null;
        private GameObject m_Effect = null;
        /// <summary>
        /// Set only after Init finds a target. While false, OnUpdate keeps calling InitMessageBox
        /// on idle frames until a message box has been created.
        /// </summary>
        private bool m_IsInit = false;
        /// <summary>
        /// Ensures target setup is started at most once per entry, whether it runs directly or
        /// through the frame slide callback.
        /// </summary>
        private bool m_IsAnimationFinishedRegisted = false;
        /// <summary>
        /// Set when no tutorial page existed during InitMessageBox, so that OnUpdate creates one
        /// through UIUtility instead.
        /// </summary>
        private bool m_WaitForAnimatorFinish = false;



        /// <summary>
        /// Only MascotScale gets a default here, of (1, 1).
        /// </summary>
        public override void Reset() {
            MascotScale = Vector2.one;
        }

        public override void OnEnter() {
            // Flags are cleared on entry because PlayMaker reuses the same action instance each
            // time the state is entered.
            m_IsInit = false;
            IsMessgeBoxCreated = false;
            m_IsAnimationFinishedRegisted = false;

            if (DisableButtons.Value) { 
                UIPageManager.Instance.EnalbePageButtons(!DisableButtons.Value);
            }
        }

        public override void OnUpdate() {
            // Runs only on frames when all page systems are idle, and repeats until a target is
            // initialised or a box exists.
            if (!m_IsInit && UIPageManager.Instance.IsAllPageSystemIdle() && !IsMessgeBoxCreated) {
                InitMessageBox();
            }

            if(m_WaitForAnimatorFinish) {
                // While a tutorial page is held, no new box is created and the rest of this update
                // is skipped.
                if (null != m_OKPage) {
                    return;
                }

                // With ShowMessageBox off nothing is created, but the wait flag is still cleared,
                // so this block runs once.
                if(ShowMessageBox.Value) {
                    UIUtility.ShowTutorialOKPage(MessageTitle.Value,
                                                 MessageText.Value,
                                                 null,
                                                 IsDisplayMascot.Value,
                                                 MessageBoxPosition.Value,
                                                 MascotPosition.Value,
                                                 MascotScale.Value, false);
                    IsMessgeBoxCreated = true;
                }
                m_WaitForAnimatorFinish = false;
            }

            if(!m_IsAnimationFinishedRegisted) {
                // With a positive duration, the hint frame first slides by MessageBoxOffset and
                // the target is set up only when the slide ends. Registration is retried every
                // frame until the page exists. With zero or less, setup runs once the page system
                // is idle.
                if(OffsetDuration.Value > 0f) {
                    m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();

                    if (m_OKPage != null) {
                        m_IsAnimationFinishedRegisted = true;
                        m_OKPage.MoveTutorialFrame(MessageBoxOffset.Value, OffsetDuration.Value, AnimationFinishedHandler);   
                    } 
                } else if (UIPageManager.Instance.IsAllPageSystemIdle()) {
                    m_IsAnimationFinishedRegisted = true;
                    AnimationFinishedHandler();
                }
            }
        }

        /// <summary>
        /// Called after the frame slide ends, or directly once idle. It hides the raycast blocker
        /// whether or not Init found a target.
        /// </summary>
        private void AnimationFinishedHandler() {
            Init();

            if(BlockRaycastObject != null && BlockRaycastObject.Value != null) {
                BlockRaycastObject.Value.SetActive(false);
            }
        }


        /// <summary>
        /// Reuses an existing tutorial page, replacing its content when a box should show and
        /// hiding it otherwise. MessageTitle is passed only on the UIUtility path, not here.
        /// </summary>
        private void InitMessageBox() {
            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();

            if (m_OKPage != null) {
                if (ShowMessageBox.Value) {
                    m_OKPage.ChangePageContent(MessageText.Value, null, IsDisplayMascot.Value, MessageBoxPosition.Value, MascotPosition.Value, MascotScale.Value);
                    IsMessgeBoxCreated = true;
                } else {
                    m_OKPage.HidePage();
                }
            } else {
                // No page exists yet, so the wait branch in the same OnUpdate call creates one
                // through UIUtility.
                m_WaitForAnimatorFinish = true;
            }
        }

        private void Init() {
            // Targets are re-resolved only for a non-empty TargetID. Otherwise m_TargetButton and
            // m_TargetEventHandler keep their earlier values.
            if (!string.IsNullOrEmpty(TargetID.Value)) {
                m_TargetButton = null;
                m_TargetEventHandler = null;
                switch (m_TargetType) {
                    // This is the only case that can set the custom pointer handler; every other
                    // case fills m_TargetButton alone.
                    case UITutorialTargetType.UI_BUTTON: {
                            UIButtonID uiButtonId = UIPageManager.Instance.GetButtonID(TargetID.Value);
                            if (uiButtonId != null) {
                                m_TargetButton = uiButtonId.Button;
                                m_TargetEventHandler = uiButtonId.CustomPointerEvent;
                            } else {
                                Debug.LogWarning(string.Format("Cannot find UIButtonID: {0}", TargetID.Value));
                            }
                        }
                        break;

                    case UITutorialTargetType.CHAPTER_ITEM_INDEX: {
                            MapPage mapPage = UIPageManager.Instance.GetActivePage<MapPage>();
                            if (mapPage != null) {
                                // Only active chapter items count. The first one whose ChapterID
                                // equals TargetID supplies its first active child Button.
                                ChapterItem[] chapterItemList = mapPage.GetComponentsInChildren<ChapterItem>(false);
                                if (chapterItemList != null) {
                                    for(int i=0; i<chapterItemList.Length; i++) {
                                        if(chapterItemList[i].ChapterID == TargetID.Value) {
                                            m_TargetButton = chapterItemList[i].GetComponentInChildren<Button>(false);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.TEAM_MEMBER_SLOT_NUMBER: {
                            var items = UIPageManager.Instance.GetComponentsOnActivePages<MemberItem>();
                            uint memberID = 0;
                            // TargetID must parse as an unsigned number; input such as -1 or text
                            // finds nothing.
                            if (uint.TryParse(TargetID.Value, out memberID)) {
                                foreach (var item in items) {
                                    if (item.TeamSlotID == (long)memberID) {
                                        m_TargetButton = item.GetComponentInChildren<Button>(false);
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.LEVEL_ITEM_INDEX: {
                            StagePage stagePage = UIPageManager.Instance.GetActivePage<StagePage>();
                            if (stagePage != null) {
                                StageItem[] chapterItemList = stagePage.GetComponentsInChildren<StageItem>(false);
                                if (chapterItemList != null) {
                                    for (int i = 0; i < chapterItemList.Length; i++) {
                                        if (chapterItemList[i].LevelID == TargetID.Value) {
                                            m_TargetButton = chapterItemList[i].GetComponentInChildren<Button>(false);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.BAG_HERO_ID: {
                            var items = UIPageManager.Instance.GetComponentsOnActivePages<HeroItem>();
                            uint heroID = 0;
                            if (uint.TryParse(TargetID.Value, out heroID)) {
                                foreach (var item in items) {
                                    if (item.MemberInfo.Info.ItemID == (long)heroID) {
                                        // The Button must sit on the hero item itself; child
                                        // objects are not searched.
                                        m_TargetButton = item.GetComponent<Button>();
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.BAG_HERO_INDEX: {
                            var items = UIPageManager.Instance.GetComponentsOnActivePages<HeroItem>();
                            int index = 0;
                            // Indexes the active-page hero list in the order returned, so TargetID
                            // 2 picks the third item. An out-of-range or non-numeric value finds
                            // nothing.
                            if (int.TryParse(TargetID.Value, out index) && index >= 0 && index < items.Count && items[index] != null) {
                                m_TargetButton = items[index].GetComponent<Button>();
                            }
                        }
                        break;

                    case UITutorialTargetType.BAG_EQUIPMENT_ID: {
                            var items = UIPageManager.Instance.GetComponentsOnActivePages<EquipmentItem>();
                            uint equipmentID = 0;
                            if (uint.TryParse(TargetID.Value, out equipmentID)) {
                                foreach (var item in items) {
                                    if (item.EquipmentInfo.ItemID == (long)equipmentID) {
                                        // The ID lookup takes the Button on the item itself,
                                        // whereas the index case below searches the item's active
                                        // children.
                                        m_TargetButton = item.GetComponent<Button>();
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case UITutorialTargetType.GACHA_CHEST_INDEX: {
                            var allPagesItems = UIPageManager.Instance.GetComponentsOnActivePages<GachaChestItem>();
                            int index = 0;
                            if (int.TryParse(TargetID.Value, out index) && index >= 0 && index < allPagesItems.Count && allPagesItems[index] != null) {
                                m_TargetButton = allPagesItems[index].GetComponentInChildren<Button>(false);
                            }
                        }
                        break;

                    case UITutorialTargetType.BAG_EQUIPMENT_INDEX: {
                            var allPagesItems = UIPageManager.Instance.GetComponentsOnActivePages<EquipmentItem>();
                            int index = 0;
                            if (int.TryParse(TargetID.Value, out index) && index >= 0 && index < allPagesItems.Count && allPagesItems[index] != null) {
                                m_TargetButton = allPagesItems[index].GetComponentInChildren<Button>(false);
                            }
                        }
                        break;
                }
            }

            // Nothing is hooked or shown when no target was found, and m_IsInit stays false.
            if (m_TargetButton != null || m_TargetEventHandler != null) {

                LongPressDragDropClone cloneItem = m_TargetEventHandler as LongPressDragDropClone;
                // A drag-and-drop clone target has dragging switched off while it serves as the
                // tutorial target.
                if (cloneItem != null) {
                    cloneItem.EnableDrag = false;
                }

                GameObject objWithCollider = null;
                // When a UI_BUTTON yields both a button and a handler, the Button takes
                // precedence. Only one click source is hooked, and the effect anchors to the
                // button.
                if (m_TargetButton != null) {
                    objWithCollider = m_TargetButton.gameObject;
                    m_TargetButton.onClick.AddListener(OnActionFinish);
                } else if (m_TargetEventHandler != null) {
                    objWithCollider = m_TargetEventHandler.gameObject;
                    m_TargetEventHandler.OnClickEvent += OnActionFinish;
                }

                UIPageManager.Instance.FocusButtonOrEvent(m_TargetButton, m_TargetEventHandler);

                if (EffectObject.Value != null) {
                    m_Effect = Object.Instantiate(EffectObject.Value);
                    m_Effect.transform.SetParent(UIPageManager.Instance.transform, false);

                    //order in layer
                    Canvas canvas = m_Effect.GetComponent<Canvas>();
                    // The effect gets its own Canvas with sorting overridden into the MessageBox
                    // layer, so it draws by that layer rather than by its parent's order.
                    if(canvas == null) {
                        canvas = m_Effect.AddComponent<Canvas>();
                    }
                    canvas.overrideSorting = true;
                    canvas.sortingLayerName = "MessageBox";


                    RectTransform rectTransform = objWithCollider.transform as RectTransform;
                    if (rectTransform != null) {
                        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right
                        // in that order. The effect therefore starts at the target's bottom-right
                        // corner, is rotated about Z by RotateAngle degrees, and is shifted by
                        // EffectOffset.
                        Vector3[] gos = new Vector3[4];
                        rectTransform.GetWorldCorners(gos);
                        m_Effect.transform.rotation = Quaternion.Euler(0f, 0f, RotateAngle.Value);
                        m_Effect.transform.position = gos[3] + EffectOffset.Value;

                    } else {
                        m_Effect.transform.position = objWithCollider.transform.position + EffectOffset.Value;
                    }

                    if (!string.IsNullOrEmpty(AnimaitonClipName.Value)) {
                        // The clip plays only when the effect's root object has an Animator.
                        Animator animator = m_Effect.GetComponent<Animator>();
                        if(animator != null) {
                            animator.Play(AnimaitonClipName.Value);
                        }
                    }

                    // Scale is forced back to one after parenting, regardless of the prefab's own
                    // scale.
                    m_Effect.transform.localScale = Vector3.one;
                } else {
                    // A missing effect only logs a warning; the target is still hooked and
                    // focused.
                    Debug.LogWarning(string.Format("EffectObject is null State Name: {0}", Fsm.ActiveStateName));
                }

                m_IsInit = true;
            }
        }


        private void OnActionFinish() {
            // Listeners are removed first so that a later click on the same target cannot run this
            // again.
            if (m_TargetButton != null) {
                m_TargetButton.onClick.RemoveListener(OnActionFinish);
            }

            if (m_TargetEventHandler != null) {
                m_TargetEventHandler.OnClickEvent -= OnActionFinish;
            }

            UIPageManager.Instance.AutoCloseMask(Fsm);
            // The tutorial page is fetched fresh here rather than reusing the m_OKPage found
            // during setup.
            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null) {
                m_OKPage.CheckAction(Fsm);
            }

            // Only the gacha step sends analytics from here: its key resolves to Gacha in
            // UITutorialAnalytics and is sent with status Accept.
            if (MessageText.Value != null && MessageText.Value.Equals("UI_TUTORIAL_GACHA_1")) {
                AnalyticsManager.SendTutorialSelectionEvent(UITutorialAnalytics.GetTutorialTypeByName(MessageText.Value), "Accept");
            }

            Object.Destroy(m_Effect);

            // Page buttons are restored unconditionally, undoing the DisableButtons step from
            // OnEnter.
            UIPageManager.Instance.EnalbePageButtons(true);

            if(ActiveBlockRaycast != null && ActiveBlockRaycast.Value && BlockRaycastObject != null && BlockRaycastObject.Value != null) {
                BlockRaycastObject.Value.SetActive(true);
            }

            Finish();
        }
    }
}
