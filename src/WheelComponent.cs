using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 戰輪.
    /// </summary>
    public class WheelComponent : HandleRotateComponent
    {
        /// <summary>
        /// The m current.
        /// </summary>
        protected static WheelComponent m_Current = null;

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <value>
        /// The current.
        /// </value>
        public static WheelComponent Current {
            // Looks the wheel up by the object name "Wheel" on first access and caches it. Until
            // such an object exists this returns null and the search repeats on every call.
            get {
                if (null == m_Current) {
                    var wheel = GameObject.Find("Wheel");
                    if (null != wheel) {
                        m_Current = wheel.GetComponent<WheelComponent>();
                    }
                }
                return m_Current;
            }
        }

        /// <summary>
        /// The m wheel valid radius.
        /// </summary>
        protected readonly static float m_WheelValidRadius = 70f;

        /// <summary>
        /// The m wheel background image.
        /// </summary>
        [SerializeField]
        private GameObject m_WheelBackgroundImage = null;

        /// <summary>
        /// The m hero cell prefab.
        /// </summary>
        [SerializeField]
        private GameObject m_HeroCellPrefab = null;

        /// <summary>
        /// The m hero cell distance.
        /// </summary>
        [SerializeField]
        private float m_HeroCellDistance = 225f;

        /// <summary>
        /// The m hero slot array.
        /// </summary>
        [SerializeField]
        protected HandleHeroCellRotateComponent[] m_HeroSlotArray = null;

        /// <summary>
        /// The m hero cell list.
        /// </summary>
        protected List<HandleHeroCellRotateComponent> m_HeroCellList = new List<HandleHeroCellRotateComponent>();

        /// <summary>
        /// The hero cell scale while touching.
        /// </summary>
        public float OnTouchHeroCellScale = 1.1f;

        /// <summary>
        /// The m wheel screen position.
        /// </summary>
        protected static Vector3 m_WheelScreenPosition = Vector3.zero;

        /// <summary>
        /// The m wheel valid area.
        /// </summary>
        protected static float m_WheelValidArea = 0;

        /// <summary>
        /// The m touch token.
        /// </summary>
        [SerializeField]
        protected TouchTokenComponent m_TouchToken = null;

        /// <summary>
        /// The m left gear animator.
        /// </summary>
        [SerializeField]
        protected Animator m_LeftGearAnimator = null;

        /// <summary>
        /// The m right gear animator.
        /// </summary>
        [SerializeField]
        protected Animator m_RightGearAnimator = null;

        /// <summary>
        /// The m wheel background.
        /// </summary>
        [SerializeField]
        protected GameObject m_WheelBackground = null;

        /// <summary>
        /// The m phase bar.
        /// </summary>
        [SerializeField]
        protected GameObject m_PhaseBar = null;

        /// <summary>
        /// The i os haptic.
        /// </summary>
        [SerializeField]
        private GameObject m_iOSHaptic = null;

        /// <summary>
        /// The m wheel background position.
        /// </summary>
        private Vector3 m_WheelBackgroundPosition = Vector3.zero;

        /// <summary>
        /// The shake amount.
        /// </summary>
        [SerializeField]
        private Vector3 m_ShakeAmount = new Vector3(0.1f, 0.1f, 0f);

        /// <summary>
        /// The shake duration.
        /// </summary>
        private float m_ShakeDuration = 0.5f;

        /// <summary>
        /// The rotate wheel hint.
        /// </summary>
        public GameObject RotateWheelHint = null;

        /// <summary>
        /// The rotate wheel hint trigger time.
        /// </summary>
        public float RoateWheelHintTriggerTime = 5.0f;

        /// <summary>
        /// The m show rotate hint routine.
        /// </summary>
        private Coroutine m_ShowRotateHintRoutine = null;

        /// <summary>
        /// Gets the phase bar world position.
        /// </summary>
        /// <value>
        /// The phase bar  world position.
        /// </value>
        public Vector3 PhaseBarWorldPosition {
            // Falls back to the wheel centre when no phase bar is assigned, so callers always get
            // a usable position.
            get { return null != m_PhaseBar ? m_PhaseBar.transform.position : Center; }
        }

        /// <summary>
        /// Unity's MonoBehaviour.Awake function - is called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            // Center is taken from the wheel's own position before any rotation happens.
            // DoRotateAround later spins the background image around it.
            Center = CachedTransform.position;
        }

        /// <summary>
        /// MonoBehaviour's OnDestroy function.
        /// </summary>
        void OnDestroy()
        {
            // Unsubscribes only the first-input handler. The PhaseManager subscription made in
            // OnStart is left in place.
            OnFirstInputHandler -= HandleFirstInput;
        }

        /// <summary>
        /// Rotates the object.
        /// </summary>
        /// <returns>The object.</returns>
        public override Transform RotateObject()
        {
            return CachedTransform;
        }

        /// <summary>
        /// Raises the start event.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // The slot array is rebuilt at the size NumberOfSlots, which replaces any serialized
            // contents, so slots are filled only by docking.
            m_HeroSlotArray = new HandleHeroCellRotateComponent[NumberOfSlots];
            DockHandler += HandleWheelDock;
            if (null != Camera.main) {
                // The wheel's screen position and valid radius are cached in statics once. They
                // are not refreshed if the camera or the wheel moves later.
                m_WheelScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
                Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.TransformPoint(new Vector3(m_WheelValidRadius, 0f, 0f)));
                // Stores the squared horizontal screen distance of a point 70 local units from the
                // centre. For example, if that point projects 140 px to the right, the stored
                // value is 19600, and it is compared with squared distances so no square root is
                // needed.
                m_WheelValidArea = (screenPosition.x - m_WheelScreenPosition.x) * (screenPosition.x - m_WheelScreenPosition.x);
            }
            // Cells are created after the valid area is measured and before the first-input hook
            // is added. Cell docking registers itself through HandleHeroCellDock.
            CreateHeroCells();
            OnFirstInputHandler += HandleFirstInput;
            if (null != PhaseManager.Instance) {
                PhaseManager.Instance.StateChangedHandler += OnPhaseChanged;
            }
            if (null != m_WheelBackground) {
                m_WheelBackgroundPosition = m_WheelBackground.transform.localPosition;
            }
        }

        protected override bool IsRotateEnabled()
        {
            return base.IsRotateEnabled() && GamePlaySettings.Instance.IsWheelRotationEnabled;
        }

        public void StartRotateHintRoutine()
        {
            if (GamePlaySettings.Instance.IsWaitPlayerFirstInput)
            {
                // The coroutine handle is kept so HandleFirstInput can cancel the hint before it
                // appears.
                m_ShowRotateHintRoutine = StartCoroutine(ShowRotateHint());
            }

            // This event target is built but never used or sent.
            FsmEventTarget target = new FsmEventTarget();
            target.target = FsmEventTarget.EventTarget.SubFSMs;
        }

        /// <summary>
        /// Handles the first input.
        /// </summary>
        void HandleFirstInput()
        {
            if (null != m_ShowRotateHintRoutine) {
                StopCoroutine(m_ShowRotateHintRoutine);
                m_ShowRotateHintRoutine = null;
            }
            if (null != RotateWheelHint) {
                RotateWheelHint.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the phase changed.
        /// </summary>
        /// <param name="state">State.</param>
        void OnPhaseChanged(PhaseManager.State state)
        {
            if (null != m_LeftGearAnimator && null != m_RightGearAnimator) {
                if (state == PhaseManager.State.IdleState) {
                    // The gear animations restart only when both gears have finished their current
                    // clip (normalizedTime at least 1). This keeps a running spin from restarting
                    // on every idle phase.
                    if (m_LeftGearAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
                        if (m_RightGearAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
                            m_LeftGearAnimator.Play("LeftTopAni", -1, 0f);
                            m_RightGearAnimator.Play("RightTopAni", -1, 0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the wheel dock.
        /// </summary>
        /// <param name="rotateComponent">Rotate component.</param>
        private void HandleWheelDock(HandleRotateComponent rotateComponent)
        {
            // Docking re-snaps every cell after the wheel stops, using the wheel's auto-dock
            // transition time.
            DockAllHeroes(m_AutoDockTransitionTime);
        }

        public void DockAllHeroes(float duration)
        {
            // All slots are cleared first so that cells can claim their slots again by angle.
            // Without this, a cell would find its old slot taken by itself or another cell and be
            // pushed aside.
            if (null != m_HeroSlotArray) {
                for (var i = 0; i < m_HeroSlotArray.Length; ++i) {
                    m_HeroSlotArray[i] = null;
                }
            }
            if (null != m_HeroCellList) {
                for (var i = 0; i < m_HeroCellList.Count; ++i) {
                    if (null != m_HeroCellList[i]) {
                        if (m_HeroCellList[i].IsInUsed) {
                            // Converts the cell's angle into a slot index. Slots sit at -i *
                            // m_AnchorBasedDegree, so the angle is negated and rounded. Adding
                            // NumberOfSlots keeps the result non-negative: with 6 slots at 60°
                            // each, an angle of 300 gives round(-5) = -5, plus 6 is 1, mod 6 is 1.
                            int slotIndex = (Mathf.RoundToInt(-m_HeroCellList[i].RotateObject().localEulerAngles.z / m_AnchorBasedDegree) + NumberOfSlots) % NumberOfSlots;
                            // If the computed slot is already taken by a cell docked earlier in
                            // this loop, DockHeroCellToSlot moves this cell to the nearest free
                            // slot, searching counter-clockwise first.
                            DockHeroCellToSlot(m_HeroCellList[i], slotIndex, duration);
                            m_HeroCellList[i].ScaleRotationGroup(1f);//關閉放大
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the hero cell dock.
        /// </summary>
        /// <param name="rotateComponent">Rotate component.</param>
        void HandleHeroCellDock(HandleRotateComponent rotateComponent)
        {
            var heroCellRotateComponent = rotateComponent as HandleHeroCellRotateComponent;
            if(null != heroCellRotateComponent && null != m_HeroSlotArray) {
                // The dragged cell's old slot is remembered and freed so it can drop back where it
                // was, or so the cell can land in its own slot again.
                int originalSlot = -1;
                int i =0;
                for (i = 0; i < m_HeroSlotArray.Length; ++i) {
                    if (m_HeroSlotArray[i] == heroCellRotateComponent) {
                        m_HeroSlotArray[i] = null;
                        originalSlot = i;
                        break;
                    }
                }
                int slotIndex = (Mathf.RoundToInt(-heroCellRotateComponent.RotateObject().localEulerAngles.z / m_AnchorBasedDegree) + NumberOfSlots) % NumberOfSlots;
                // If neither the target slot nor a nearby slot is free, the cell returns to its
                // original slot. A cell with no original slot stays unassigned.
                if(!DockHeroCellToSlot(heroCellRotateComponent, slotIndex, m_AutoDockTransitionTime)) {
                    if (originalSlot >= 0) {
                        DockHeroCellToSlot(heroCellRotateComponent, originalSlot, m_AutoDockTransitionTime);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the rotate hint.
        /// </summary>
        /// <returns>The rotate hint.</returns>
        private IEnumerator ShowRotateHint() {
            yield return new WaitForSeconds(RoateWheelHintTriggerTime);
            // The handle is cleared before the hint is shown so HandleFirstInput does not stop a
            // coroutine that has already finished.
            m_ShowRotateHintRoutine = null;
            if (null != RotateWheelHint) {
                RotateWheelHint.SetActive(true);
            }
        }

        /// <summary>
        /// Checks the validate input.
        /// </summary>
        /// <returns><c>true</c>, if validate input was checked, <c>false</c> otherwise.</returns>
        /// <param name="pos">Position.</param>
        protected override bool OnCheckMouseDownCondition(Vector3 pos)
        {
            // A press starts a wheel spin only outside the inner radius. The centre area is
            // excluded.
            return IsInValidArea(pos);
        }

        /// <summary>
        /// Raises the double click event.
        /// </summary>
        protected override void OnDoubleClick(Vector3 touchPosition)
        {
            base.OnDoubleClick(touchPosition);
            // A double click is handled as a fresh touch-down, after the base class handling.
            TouchDown(touchPosition);
        }

        /// <summary>
        /// Raises the began touch event.
        /// </summary>
        protected override void OnBeganTouch()
        {
            base.OnBeganTouch();
            for (var i = 0; i < m_HeroCellList.Count; ++i) {
                if (null != m_HeroCellList[i]) {
                    if (m_HeroCellList[i].IsInUsed) {
                        // Any running snap tween is stopped so it doesn't fight the manual spin
                        // while the cells are enlarged.
                        m_HeroCellList[i].StopRotateTowardsRoutine();
                        m_HeroCellList[i].ScaleRotationGroup(OnTouchHeroCellScale);//開始放大
                    }
                }
            }
        }

        /// <summary>
        /// Raises the touch move event.
        /// </summary>
        /// <param name="touchPosition">Touch position.</param>
        protected override void OnTouchMove(Vector3 touchPosition)
        {
            if (IsInValidArea(touchPosition)) {
                base.OnTouchMove(touchPosition);
            }
            else {
                // 滑動盤面超過區域後，就直接結束滑動，讓角色回同一區
                OnMouseUp();
                return;
            }
        }

        /// <summary>
        /// Raises the end touch event.
        /// </summary>
        protected override void OnEndTouch()
        {
            base.OnEndTouch();
            // Only a spin that turned at least the threshold angle while the game was not paused
            // is counted as a player wheel action.
            if (!GamePlaySettings.Instance.IsGamePaused && m_RotateAngleAmount >= m_RotateAngleThreshold) {
                AnalyticsManager.Instance.OnPlayerControl(AnalyticsManager.PlayerControlType.Wheel);
            }
        }

        /// <summary>
        /// Check whether a positon is in valid area.
        /// </summary>
        /// <returns><c>true</c> if is in valid area, <c>false</c> otherwise.</returns>
        /// <param name="pos">Position.</param>
        public bool IsInValidArea(Vector3 pos) {
            var posToRadius = (Vector2)(pos - m_WheelScreenPosition);
            // Points inside the radius computed in OnStart are rejected, so the valid area is the
            // ring outside it. Before OnStart the stored area is 0 and every point counts as
            // valid.
            if (posToRadius.x * posToRadius.x + posToRadius.y * posToRadius.y < m_WheelValidArea) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Dos the rotate around.
        /// </summary>
        /// <param name="angle">Angle.</param>
        protected override void DoRotateAround(float angle)
        {
            for (var i = 0; i < m_HeroCellList.Count; ++i) {
                if (null != m_HeroCellList[i]) {
                    if (m_HeroCellList[i].IsInUsed) {
                        m_HeroCellList[i].RotateAround(angle);
                    }
                }
            }
            if (null != m_WheelBackgroundImage) {
                // The image is rotated as if it sat at its rest position, and then its current
                // offset is put back. This keeps a shake offset in progress from being rotated
                // into the background's orbit.
                var original = m_WheelBackgroundImage.transform.localPosition;
                m_WheelBackgroundImage.transform.localPosition = m_WheelBackgroundPosition;
                m_WheelBackgroundImage.transform.RotateAround(Center, Vector3.forward, angle);
                m_WheelBackgroundImage.transform.localPosition = original;
            }
        }

        /// <summary>
        /// Gets the hero cell rotate component by slot index.
        /// </summary>
        /// <returns>The hero cell rotate component by slot index.</returns>
        /// <param name="slotIndex">Slot index.</param>
        public HandleHeroCellRotateComponent GetHeroCellRotateComponentBySlotIndex(int slotIndex)
        {
            if (null != m_HeroSlotArray && slotIndex >= 0 && slotIndex < m_HeroSlotArray.Length) {
                return m_HeroSlotArray[slotIndex];
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Gets the hero cell component by cell index.
        /// </summary>
        /// <returns>The hero cell component by cell index.</returns>
        /// <param name="cellIndex">Cell index.</param>
        public HeroCellComponent GetHeroCellComponentByCellIndex(int cellIndex)
        {
            // Indexes the cell list by creation order, not by slot. A null entry in the list would
            // throw here.
            return (cellIndex < 0 || m_HeroCellList.Count <= cellIndex) ? null : m_HeroCellList[cellIndex].HeroCellComponent;
        }

        /// <summary>
        /// Creates the hero cells.
        /// </summary>
        private void CreateHeroCells()
        {
            if (null != m_HeroCellPrefab) {
                for (var i = 0; i < NumberOfSlots; ++i) {
                    var handle = new GameObject();
                    var heroCell = Instantiate(m_HeroCellPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    if (null != heroCell) {
                        var heroCellTransform = heroCell.transform;

                        heroCell.name = string.Format("{0}{1}", HeroComponent.Prefix, i);
                        handle.name = heroCell.name;
                        handle.transform.SetParent(CachedTransform, false);
                        heroCellTransform.SetParent(handle.transform, false);
                        handle.transform.localScale = Vector3.one;
                        handle.transform.localPosition = Vector3.zero;
                        // Each handle is pre-rotated to slot i's angle, with clockwise slots at
                        // negative degrees, and the cell is placed m_HeroCellDistance units above
                        // the handle's pivot. At z = -1 the cell sits in front of the wheel.
                        handle.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, i * -m_AnchorBasedDegree));
                        heroCellTransform.localPosition = new Vector3(0f, m_HeroCellDistance, -1f);
                        heroCellTransform.localRotation = Quaternion.identity;

                        var heroCellComponent = heroCell.GetComponent<HeroCellComponent>();
                        if (null != heroCellComponent) {
                            TeamInfo.MemberInfo memberInfo = null;
                            if (null != HeroTeamComponent.Current) {
                                memberInfo = HeroTeamComponent.Current.GetMemberInfoByMemberIndex(i);
                            }
                            var heorCellRotateComponent = heroCell.GetComponent<HandleHeroCellRotateComponent>();
                            if (null != memberInfo) {
                                heroCellComponent.MemberIndex = i;
                            }
                            // The entry is added even when it is null, so list index i always
                            // matches creation index i.
                            m_HeroCellList.Add(heorCellRotateComponent);
                            if (null != heorCellRotateComponent) {
                                heorCellRotateComponent.DockHandler += HandleHeroCellDock;
                                // Cells with no team member start unused and are not docked.
                                // AddHeroCell can claim them later.
                                heorCellRotateComponent.IsInUsed = null != memberInfo;
                                heorCellRotateComponent.Initialize(i);
                                if (heorCellRotateComponent.IsInUsed) {
                                    // The initial slot comes from config by member index. The
                                    // config array must have at least NumberOfSlots entries.
                                    DockHeroCellToSlot(heorCellRotateComponent, GameConfig.Instance.Config.HeroInitSlotIndex[i]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the index of the hero slot.
        /// </summary>
        /// <returns>The hero slot index.</returns>
        /// <param name="heroComponent">Hero component.</param>
        public int GetHeroSlotIndex(HeroComponent heroComponent)
        {
            var targetRotateComponent = heroComponent.HandleHeroCellRotateComponentObject;
            var index = -1;
            // Matches by rotate-component reference and returns -1 when the hero is not docked.
            // Callers pass that -1 on, and their range checks turn it into null or -1 results.
            for (var i = 0; i < m_HeroSlotArray.Length; ++i) {
                if (targetRotateComponent == m_HeroSlotArray[i]) {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Gets the adjacency hero.
        /// </summary>
        /// <returns>The adjacency hero.</returns>
        /// <param name="hero_index">Hero_index.</param>
        /// <param name="distance">Distance.</param>
        public HeroComponent GetAdjacencyHero(int hero_index, int distance)
        {
            if (hero_index < 0 || hero_index >= m_HeroSlotArray.Length) return null;
            // The distance is reduced modulo the slot count first, so a single wrap suffices. For
            // example, with 6 slots, index 4 plus distance 9 gives 4 + 3 = 7, which wraps to 1.
            hero_index += distance % m_HeroSlotArray.Length;
            if (hero_index < 0) hero_index += m_HeroSlotArray.Length;
            if (hero_index >= m_HeroSlotArray.Length) hero_index -= m_HeroSlotArray.Length;
            
            HeroComponent result = null;
            if (null != m_HeroSlotArray[hero_index]) {
                var heroCell = m_HeroSlotArray[hero_index].HeroCellComponent;
                if (null != heroCell) {
                    result = heroCell.HeroComponent;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Gets the adjacency hero.
        /// </summary>
        /// <returns>The adjacency hero.</returns>
        /// <param name="heroComponent">Hero component.</param>
        /// <param name="distance">Distance.</param>
        public HeroComponent GetAdjacencyHero(HeroComponent heroComponent, int distance)
        {
            int hero_index = GetHeroSlotIndex(heroComponent);
            return GetAdjacencyHero(hero_index, distance);
        }

        /// <summary>
        /// Gets the hero component.
        /// </summary>
        /// <returns>The hero component.</returns>
        /// <param name="index">Index.</param>
        /// <param name="filter">Filter.</param>
        protected HeroComponent GetHeroComponent(int index, int filter)
        {
            if (null != m_HeroSlotArray[index]) {
                var heroCell = m_HeroSlotArray[index].HeroCellComponent;
                if (null != heroCell) {
                    var heroComponent = heroCell.HeroComponent;
                    if (null != heroComponent) {
                        // filter is a bit mask: bit 1 accepts living heroes and bit 2 accepts dead
                        // heroes, so 3 accepts both. With 0 nothing matches.
                        if (((filter & 1) > 0 && !heroComponent.IsDead) ||
                            ((filter & 2) > 0 && heroComponent.IsDead)) {
                            return heroComponent;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the nearest hero.
        /// </summary>
        /// <returns>The nearest hero.</returns>
        /// <param name="hero_index">Hero_index.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise first.</param>
        /// <param name="filter">Filter.</param>
        public HeroComponent GetNearestHero(int hero_index, bool CCW, int filter)
        {
            if (hero_index < 0 || hero_index >= m_HeroSlotArray.Length) return null;

            HeroComponent result = null;
            int index1 = hero_index + 1;
            int index2 = hero_index - 1;
            int steps = 0;

            // Searches outward in rings, one slot each way per step, for half the slot count. With
            // an odd count the slot on the far side is never checked. At distance N/2 for an even
            // count, both indices land on the same opposite slot.
            while (steps < m_HeroSlotArray.Length / 2) {
                if (index1 >= m_HeroSlotArray.Length) index1 -= m_HeroSlotArray.Length;
                if (index2 < 0) index2 += m_HeroSlotArray.Length;

                if (CCW) {
                    result = GetHeroComponent(index2, filter);
                    if (null != result) break;
                    result = GetHeroComponent(index1, filter);
                    if (null != result) break;
                }
                else {
                    result = GetHeroComponent(index1, filter);
                    if (null != result) break;
                    result = GetHeroComponent(index2, filter);
                    if (null != result) break;
                }
                steps++;
                index1++;
                index2--;
            }

            // The starting slot itself is checked only when no other slot matched.
            if (null == result)
                result = GetHeroComponent(hero_index, filter);

            return result;
        }

        /// <summary>
        /// Gets the nearest hero.
        /// </summary>
        /// <returns>The nearest hero.</returns>
        /// <param name="heroComponent">Hero component.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise first.</param>
        /// <param name="filter">Filter.</param>
        public HeroComponent GetNearestHero(HeroComponent heroComponent, bool CCW, int filter)
        {
            int hero_index = GetHeroSlotIndex(heroComponent);
            return GetNearestHero(hero_index, CCW, filter);
        }

        /// <summary>
        /// Finds the first hero.
        /// </summary>
        /// <returns>The first hero.</returns>
        /// <param name="slotIndex">Slot index.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise.</param>
        /// <param name="filter">Filter.</param>
        public HeroComponent FindFirstHero(int slotIndex, bool CCW, int filter)
        {
            // Steps before testing, so the starting slot is checked last, after a full lap. A
            // start of -1 from an undocked hero still wraps into range.
            for(var i = 0; i < m_HeroSlotArray.Length; ++i) {
                if (CCW) {
                    slotIndex--;
                    if (slotIndex < 0) slotIndex += m_HeroSlotArray.Length;
                }
                else {
                    slotIndex++;
                    if (slotIndex >= m_HeroSlotArray.Length) slotIndex -= m_HeroSlotArray.Length;
                }

                var result = GetHeroComponent(slotIndex, filter);
                
                if (null != result) {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first hero.
        /// </summary>
        /// <returns>The first hero.</returns>
        /// <param name="heroComponent">Hero component.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise.</param>
        /// <param name="filter">Filter.</param>
        public HeroComponent FindFirstHero(HeroComponent heroComponent, bool CCW, int filter)
        {
            var index = GetHeroSlotIndex(heroComponent);
            return FindFirstHero(index, CCW, filter);
        }

        /// <summary>
        /// Finds the empty hero cell.
        /// </summary>
        /// <returns>The empty hero cell.</returns>
        public int FindEmptyHeroCell()
        {
            for(var i = 0; i < m_HeroCellList.Count; ++i) {
                if (null != m_HeroCellList[i]) {
                    if (!m_HeroCellList[i].IsInUsed) {
                        // Returns a cell-list index, not a slot index.
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the nearest empty slot.
        /// </summary>
        /// <returns>The nearest empty slot.</returns>
        /// <param name="slotIndex">Slot index.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise first.</param>
        /// <param name="count">Count.</param>
        public int[] GetNearestEmptySlot(int slotIndex, bool CCW, int count)
        {
            var result = new int[count];
            var i = 0;
            // Unfilled entries stay -1, so callers must check each entry. The array always has
            // count entries, and count must not be negative.
            for (i = 0; i < count; ++i) result[i] = -1;

            if (slotIndex < 0 || slotIndex >= m_HeroSlotArray.Length) return result;

            int index1 = slotIndex + 1;
            int index2 = slotIndex - 1;
            int steps = 0;
            int r = 0;
            // Uses the same ring-by-ring search as GetNearestHero, but the starting slot itself is
            // never returned.
            while (steps < m_HeroSlotArray.Length / 2 && r < count) {
                if (index1 >= m_HeroSlotArray.Length) index1 -= m_HeroSlotArray.Length; 
                if (index2 < 0) index2 += m_HeroSlotArray.Length;

                if (CCW) {
                    if (null == m_HeroSlotArray[index2]) {
                        result[r++] = index2;
                    }
                    // Checking r again stops the second side from writing past the array when the
                    // first side filled the last place.
                    if (null == m_HeroSlotArray[index1] && r < count) {
                        result[r++] = index1;
                    }
                }
                else {
                    if (null == m_HeroSlotArray[index1]) {
                        result[r++] = index1;
                    }
                    if (null == m_HeroSlotArray[index2] && r < count) {
                        result[r++] = index2;
                    }
                }
                steps++;
                index1++;
                index2--;
            }
            return result;
        }

        /// <summary>
        /// Gets the nearest empty slot.
        /// </summary>
        /// <returns>The nearest empty slot.</returns>
        /// <param name="heroComponent">Hero component.</param>
        /// <param name="CCW">If set to <c>true</c>, search counter-clockwise first.</param>
        /// <param name="count">Count.</param>
        public int[] GetNearestEmptySlot(HeroComponent heroComponent, bool CCW, int count)
        {
            int hero_index = GetHeroSlotIndex(heroComponent);
            return GetNearestEmptySlot(hero_index, CCW, count);
        }

        /// <summary>
        /// Clears the index of the slot.
        /// </summary>
        /// <param name="heroCellRotateComponent">Hero cell rotate component.</param>
        public void ClearSlotIndex(HandleHeroCellRotateComponent heroCellRotateComponent)
        {
            if(null != m_HeroSlotArray && null != heroCellRotateComponent) {
                for (var i = 0; i < m_HeroSlotArray.Length; ++i) {
                    // Removes every occurrence of the component, not just the first.
                    if (heroCellRotateComponent == m_HeroSlotArray[i]) {
                        m_HeroSlotArray[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Docks the hero cell to slot.
        /// </summary>
        /// <returns><c>true</c>, if hero cell to slot was docked, <c>false</c> otherwise.</returns>
        /// <param name="cellRotateComponent">Cell rotate component.</param>
        /// <param name="slotIndex">Slot index.</param>
        /// <param name="duration">Duration.</param>
        public bool DockHeroCellToSlot(HandleHeroCellRotateComponent cellRotateComponent, int slotIndex, float duration = 0)
        {
            if (null != cellRotateComponent && null != m_HeroSlotArray &&
                slotIndex >= 0 && slotIndex < m_HeroSlotArray.Length) {
                // An occupied slot redirects the cell to the nearest free slot, searching
                // counter-clockwise first. The occupant is never displaced.
                if (null != m_HeroSlotArray[slotIndex]) {
                    int[] emptySlot = GetNearestEmptySlot(slotIndex, true, 1);
                    if (null == emptySlot || emptySlot.Length < 1 || emptySlot[0] < 0) {
                        return false;
                    }
                    else {
                        slotIndex = emptySlot[0];
                    }
                }
                m_HeroSlotArray[slotIndex] = cellRotateComponent;
                // The target angle is the negated slot angle, matching the layout in
                // CreateHeroCells and the angle-to-slot conversion in the docking code.
                cellRotateComponent.RotateTowards(-slotIndex * m_AnchorBasedDegree, duration);
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Adds the hero cell.
        /// </summary>
        /// <returns>The rotate component of the added hero cell, or <c>null</c> if none is free.</returns>
        /// <param name="memberInfo">Member info.</param>
        /// <param name="isClone">If set to <c>true</c>.</param>
        /// <param name="slotIndex">Slot index.</param>
        public HandleHeroCellRotateComponent AddHeroCell(TeamInfo.MemberInfo memberInfo, bool isClone, int slotIndex = 0)
        {
            var emptyIndex = FindEmptyHeroCell();
            if (emptyIndex < 0) return null;
            var rotateComponent = m_HeroCellList[emptyIndex];
            rotateComponent.gameObject.SetActive(true);

            var heroCell = rotateComponent.HeroCellComponent;
            if (null != heroCell && null != memberInfo && null != heroCell.HeroComponent) {
                heroCell.HeroComponent.IsClone = isClone;
                heroCell.SetupHeroInfo(memberInfo);
            }
            rotateComponent.IsInUsed = true;
            // The docking result is ignored. The cell is returned as in use even if no slot was
            // free.
            DockHeroCellToSlot(rotateComponent, slotIndex, 0);
            return rotateComponent;
        }

        /// <summary>
        /// Gets the screen position.
        /// </summary>
        /// <returns>The screen position.</returns>
        /// <param name="radius">Radius.</param>
        /// <param name="angle">Angle.</param>
        public Vector3 GetScreenPosition(float radius, float angle)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(
                transform.TransformPoint(new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0)));
            screenPos.z = 0f;
            return screenPos;
        }

        /// <summary>
        /// Shakes the wheel background.
        /// </summary>
        public void ShakeWheelBackground()
        {
            if (null != m_WheelBackground) {
                iTween.ShakePosition(m_WheelBackground, iTween.Hash(
                    "amount", m_ShakeAmount,
                    "time", m_ShakeDuration,
                    "islocal", true,
                    "oncompletetarget", CachedGameObject,
                    "oncomplete", "ShakeComplete",
                    "onupdatetarget", CachedGameObject,
                    "onupdate", "ShakeUpdate"
                ));
            }
        }

        /// <summary>
        /// Handles the shake update.
        /// </summary>
        private void ShakeUpdate()
        {
            if (null != m_WheelBackground) {
                if (GamePlaySettings.Instance.IsGamePaused) {
                    m_WheelBackground.transform.localPosition = m_WheelBackgroundPosition;
                }
                else {
                    var diff = m_WheelBackground.transform.localPosition - m_WheelBackgroundPosition;
                    // Caps the shake offset at 50 local units so the background can't drift far
                    // from its rest position. While the game is paused the background is held
                    // still at rest.
                    if (diff.magnitude > 50f) {
                        m_WheelBackground.transform.localPosition = m_WheelBackgroundPosition + Vector3.ClampMagnitude(diff, 50f);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the shake complete.
        /// </summary>
        private void ShakeComplete()
        {
            if (null != m_WheelBackground) {
                // Snaps back exactly to rest so no leftover shake offset remains.
                m_WheelBackground.transform.localPosition = m_WheelBackgroundPosition;
            }
        }
    }
}
