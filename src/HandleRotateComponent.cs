using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Turns RotateObject around Center by dragging: the turn follows the finger's angle around the
    /// centre's screen position, scaled by the shared Speed. Releasing the drag raises DockHandler so
    /// the owner can snap to one of NumberOfSlots slots; a second press within the double-click
    /// interval is a double click instead of a new drag.
    /// </summary>
    public class HandleRotateComponent : MonoBehaviour
    {
        /// <summary>
        /// Multiplies every dragged angle; 1 is the normal speed.
        /// </summary>
        public static float Speed = 1f;

        public int NumberOfSlots = 10;
        public Vector3 Center;

        public event Action<HandleRotateComponent> DockHandler;
        public event Action OnFirstInputHandler;

        [SerializeField]
        protected float m_AutoDockTransitionTime = 0.2f;
        [SerializeField]
        protected float m_RotateAngleThreshold = 10f;
        [SerializeField]
        protected float m_DoubleClickInterval = 0.3f;

        /// <summary>
        /// Degrees between two slots, set in OnStart.
        /// </summary>
        protected float m_AnchorBasedDegree;
        /// <summary>
        /// Degrees turned since the current drag began.
        /// </summary>
        protected float m_RotateAngleAmount;
        protected bool m_IsDrag;

        private Vector3 m_LastTouchPosition;
        private float m_LastTouchDownTime = -1f;

        private GameObject m_CachedGameObject;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == m_CachedGameObject)
                {
                    m_CachedGameObject = gameObject;
                }
                return m_CachedGameObject;
            }
        }

        private Transform m_CachedTransform;
        public Transform CachedTransform
        {
            get
            {
                if (null == m_CachedTransform)
                {
                    m_CachedTransform = transform;
                }
                return m_CachedTransform;
            }
        }

        void Start()
        {
            OnStart();
        }

        void Update()
        {
            if (m_IsDrag)
            {
                if (Input.GetMouseButton(0))
                {
                    OnTouchMove(Input.mousePosition);
                }
                else
                {
                    OnMouseUp();
                }
            }
        }

        void OnMouseDown()
        {
            TouchDown(Input.mousePosition);
        }

        public void OnMouseUp()
        {
            if (m_IsDrag)
            {
                m_IsDrag = false;
                OnEndTouch();
            }
        }

        public virtual Transform RotateObject()
        {
            return CachedTransform;
        }

        /// <summary>
        /// The player's first press of the battle ends the wait for first input.
        /// </summary>
        public void TouchDown(Vector3 touchPosition)
        {
            if (!IsRotateEnabled() || !OnCheckMouseDownCondition(touchPosition))
            {
                return;
            }

            if (GamePlaySettings.Instance.IsWaitPlayerFirstInput)
            {
                GamePlaySettings.Instance.IsWaitPlayerFirstInput = false;
                if (OnFirstInputHandler != null)
                {
                    OnFirstInputHandler();
                }
            }

            if (Time.time - m_LastTouchDownTime <= m_DoubleClickInterval)
            {
                // Cleared first, so a touch made from OnDoubleClick starts a plain drag.
                m_LastTouchDownTime = -1f;
                OnDoubleClick(touchPosition);
                return;
            }

            m_LastTouchDownTime = Time.time;
            m_LastTouchPosition = touchPosition;
            m_RotateAngleAmount = 0f;
            m_IsDrag = true;
            OnBeganTouch();
        }

        public void RotateAround(float angle)
        {
            DoRotateAround(angle);
        }

        protected virtual void OnStart()
        {
            m_AnchorBasedDegree = 360f / Mathf.Max(1, NumberOfSlots);
        }

        protected virtual bool IsRotateEnabled()
        {
            return enabled && !GamePlaySettings.Instance.IsGamePaused;
        }

        protected virtual bool OnCheckMouseDownCondition(Vector3 touchPosition)
        {
            return true;
        }

        protected virtual void OnBeganTouch()
        {
        }

        protected virtual void OnTouchMove(Vector3 touchPosition)
        {
            Vector3 center = (Camera.main != null) ? Camera.main.WorldToScreenPoint(Center) : Center;
            float angle = Mathf.DeltaAngle(ScreenAngle(m_LastTouchPosition - center), ScreenAngle(touchPosition - center)) * Speed;
            m_LastTouchPosition = touchPosition;
            m_RotateAngleAmount += Mathf.Abs(angle);
            RotateAround(angle);
        }

        protected virtual void OnEndTouch()
        {
            if (DockHandler != null)
            {
                DockHandler(this);
            }
        }

        protected virtual void OnDoubleClick(Vector3 touchPosition)
        {
        }

        protected virtual void DoRotateAround(float angle)
        {
            RotateObject().RotateAround(Center, Vector3.forward, angle);
        }

        private static float ScreenAngle(Vector3 offset)
        {
            return MathF.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        }
    }
}
