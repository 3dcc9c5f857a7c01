/*
 * Tells a short tap from a held press through the event system's pointer callbacks, with Update
 * measuring how long the press has lasted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A press held for m_LongPressTime seconds raises onLongPress at once; a shorter press raises
    /// onClick on release. Leaving the object cancels the press.
    /// </summary>
    public class ButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField]
        private float m_LongPressTime = 0.5f;
        public UnityEvent onClick = new UnityEvent();
        public UnityEvent onLongPress = new UnityEvent();

        private bool m_IsPressed;
        private float m_PressTime;

        void Update()
        {
            // Uses unscaled real time, so holds are timed even with Time.timeScale at 0; with 0.5
            // s, a press at 10.0 fires on the first frame at or after 10.5.
            if (m_IsPressed && Time.realtimeSinceStartup - m_PressTime >= m_LongPressTime)
            {
                // Clearing first means the later pointer-up finds no press and raises no click,
                // and Update fires only once per press.
                m_IsPressed = false;
                onLongPress.Invoke();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_IsPressed = true;
            m_PressTime = Time.realtimeSinceStartup;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (m_IsPressed)
            {
                m_IsPressed = false;
                onClick.Invoke();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_IsPressed = false;
        }
    }
}
