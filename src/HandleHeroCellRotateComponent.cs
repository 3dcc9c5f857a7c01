/*
 * Lets a player spin a hero cell by touch: the cell's parent transform is what rotates, and it can
 * also be turned to a given angle by script through RotateTowards, either at once or over time by
 * a coroutine. Touch start brings the cell to the front, stops any pending scripted turn, enlarges
 * its rotation group and may show the hero's skill indicator. Touch end restores these and can
 * report the control to analytics. After each rotation step, OnRotate keeps the rotation group
 * upright and moves the detached effect group to match this transform.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse {
    public class HandleHeroCellRotateComponent : HandleRotateComponent
    {
        [UnityEngine.SerializeField]
        GameObject m_RotationGroup;
        [UnityEngine.SerializeField]
        protected GameObject m_EffectGroup;
        [UnityEngine.SerializeField]
        protected GameObject m_EffectRotationGroup;

        public bool IsInUsed;
        protected int m_CellIndex = -1;

        HeroCellComponent m_HeroCellComponent;
        public HeroCellComponent HeroCellComponent
        {
            get
            {
                if ( m_HeroCellComponent == null)
                {
                    m_HeroCellComponent = CachedGameObject.GetComponent<HeroCellComponent>();
                }
                return m_HeroCellComponent;
            }
        }

        /// <summary>
        /// A disabled cell cannot finish its drag, so the drag flag is cleared here; otherwise it
        /// could still be set when the cell is enabled again.
        /// </summary>
        void OnDisable()
        {
            m_IsDrag = false;
        }

        Coroutine m_RotateTowardsRoutine = null;

        /// <summary>
        /// Local rotation of the parent, which is the transform that turns; identity when the cell
        /// has no parent.
        /// </summary>
        public Quaternion HeroCellQuaternion
        {
            get
            {
                if (CachedTransform.parent != null)
                {
                    return CachedTransform.parent.localRotation;
                }
                return Quaternion.identity;
            }
        }
        public override Transform RotateObject()
        {
            return CachedTransform.parent;
        }

        public void Initialize(int cellIndex)
        {
            m_CellIndex = cellIndex;
        }

        public float OnTouchScale = 1.2f;


        protected override void OnStart()
        {
            // The pivot is the grandparent's position, the parent of the rotating transform, and
            // it is set before the base start logic runs.
            Center = RotateObject().parent.position;

            base.OnStart();
            // Fills the field directly; OnBeganTouch and OnEndTouch read this field, not the lazy
            // property.
            m_HeroCellComponent = GetComponent<HeroCellComponent>();
            if (m_EffectGroup != null)
            {
                // The effect group is moved out of the cell's hierarchy, so it no longer follows
                // the cell's transform; OnRotate copies position and rotation onto it by hand.
                GameObject group = GameObject.Find("HeroCellEffectList");
                if (group != null)
                {
                    m_EffectGroup.transform.SetParent(group.transform);
                    // The name falls back to index 0 when no HeroCellComponent is attached.
                    m_EffectGroup.name = string.Format("EffectGroup_{0}", m_HeroCellComponent == null ? 0 : m_CellIndex);
                }
            }

        }

        protected override void OnBeganTouch()
        {
            if (IsInUsed)
            {
                base.OnBeganTouch();
                // Puts the rotating parent last among its siblings, which in Unity's UI hierarchy
                // draws it over the other cells.
                RotateObject().SetSiblingIndex(RotateObject().parent.childCount-1);
                // Stops a scripted turn so it does not fight the finger.
                StopRotateTowardsRoutine();
                ScaleRotationGroup(OnTouchScale);

                if (null != m_HeroCellComponent && m_HeroCellComponent.HeroComponent != null && m_HeroCellComponent.HeroComponent.CanTriggerActiveSkill(true))
                {
                    m_HeroCellComponent.HeroComponent.ShowActiveSkillIndicator(true);
                }
            }
        }

        protected override bool IsRotateEnabled()
        {
            return base.IsRotateEnabled() && GamePlaySettings.Instance.IsHeroRotationEnabled;
        }

        public void ScaleRotationGroup(float scale)
        {
            // Scales of zero or below are ignored; z stays 1, so 1.2 gives (1.2, 1.2, 1).
            if (scale > 0 && null != m_RotationGroup)
                {                    
                    m_RotationGroup.transform.localScale = new Vector3(scale, scale, 1);
                }
        }

        protected override void OnTouchMove(Vector3 touchPosition)
        {
            if (IsInUsed)
            {
                if (WheelComponent.Current.IsInValidArea(touchPosition))
                {
                    base.OnTouchMove(touchPosition);
                }
                else
                {
                    // A finger leaving the wheel's valid area ends the touch as if it had been
                    // released.
                    OnMouseUp();
                }
            }
            
        }

        /// <summary>
        /// Unlike touch start, this runs even when the cell is not in use, so the scale and
        /// indicator are always reset.
        /// </summary>
        protected override void OnEndTouch()
        {
            base.OnEndTouch();
            OnRotate();
            ScaleRotationGroup(1);

            if (null != m_HeroCellComponent && m_HeroCellComponent.HeroComponent != null)
            {
                m_HeroCellComponent.HeroComponent.ShowActiveSkillIndicator(false);
            }

            // Analytics count only unpaused drags that turned at least the threshold angle.
            if (!GamePlaySettings.Instance.IsGamePaused && m_RotateAngleAmount >= m_RotateAngleThreshold)
            {
                AnalyticsManager.Instance.OnPlayerControl(AnalyticsManager.PlayerControlType.SingleHero);
            }
        }


        protected override void DoRotateAround(float angle)
        {
            base.DoRotateAround(angle);
            OnRotate();
        }

        protected override void OnDoubleClick(Vector3 touchPosition)
        {
            base.OnDoubleClick(touchPosition);
            if (IsInUsed && HeroCellComponent != null && HeroCellComponent.HeroComponent != null)
            {
                HeroCellComponent.HeroComponent.TriggerActiveSkill(true);
            }
        }

        /// <summary>
        /// The rotation group is kept upright in world space while its parent turns.
        /// </summary>
        public void OnRotate()
        {
            if (IsInUsed && null != m_RotationGroup)
            {
                // effect group need rotation
                m_RotationGroup.transform.rotation = Quaternion.identity;
                if (m_EffectGroup != null)
                {   
                    m_EffectGroup.transform.position = transform.position;
                    m_EffectGroup.transform.rotation = transform.rotation;
                    if (m_EffectRotationGroup != null)
                        m_EffectRotationGroup.transform.rotation = Quaternion.identity;
                }
            }
        }

        public void RotateTowards(float angle, float duration)
        {
            // A duration under 0.001 seconds snaps straight to the angle instead of starting a
            // coroutine.
            if (duration < 0.001f)
            {
                RotateObject().localEulerAngles = new Vector3(0, 0, angle);
                OnRotate();
            }
            else
            {
                StopRotateTowardsRoutine();
                m_RotateTowardsRoutine = StartCoroutine(RotateTowardsRoutine(angle, duration));
            }
        }

        public void StopRotateTowardsRoutine()
        {
            if (m_RotateTowardsRoutine != null)
            {
                StopCoroutine(m_RotateTowardsRoutine);
                m_RotateTowardsRoutine = null;
            }
        }

        IEnumerator RotateTowardsRoutine(float angle, float duration)
        {
            // Waits one frame first; the start angle and speed are read after that frame.
            yield return null;
            float remained_time = duration;
            var eulerAngles = RotateObject().localEulerAngles;
            // Angular speed from the shortest signed difference, so turning from 350 to 10 degrees
            // over 0.5 seconds gives DeltaAngle 20 and 40 degrees per second, not a turn the long
            // way round.
            var delta_distance = Mathf.DeltaAngle(eulerAngles.z, angle) / duration;
            while (remained_time > 0)
            {
                float distance = delta_distance * GamePlaySettings.Instance.GetDeltaTime();

                // close enough, finish task
                if (Mathf.Abs(Mathf.DeltaAngle(RotateObject().localEulerAngles.z, angle)) <= Mathf.Abs(distance))
                {
                    RotateObject().localEulerAngles = new Vector3(0, 0, angle);
                    OnRotate();
                    break;
                }

                RotateObject().localEulerAngles +=  new Vector3(0, 0, distance);
                OnRotate();
                // The loop also ends once the time runs out, even if the target was not reached
                // exactly.
                remained_time -= GamePlaySettings.Instance.GetDeltaTime();

                yield return null;
            }
        }
    }
}
