/*
 * Shows a pooled touch effect at the pointer. Each new primary-button press, at most one every
 * 0.15 seconds, reuses an inactive effect object or instantiates one under m_Root, places it just
 * below the pointer and activates it. Update ages active effects and deactivates each after 0.4
 * seconds so it can be reused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class TouchPool : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Template = null;
        [SerializeField]
        private GameObject m_Root = null;

        public class TouchObjectInfo
        {
            public GameObject TouchObject;
            public float Timer;
        }

        static readonly float m_Duration = 0.4f;
        /// <summary>
        /// Seconds left before another effect may start, counted down each frame.
        /// </summary>
        private float m_CoolDown = 0.0f;
        /// <summary>
        /// Set on the triggering press and cleared on button release, so holding the button yields
        /// one effect.
        /// </summary>
        private bool m_IsTouch = false;
        List<TouchObjectInfo> m_TouchObjectInfoList = new List<TouchObjectInfo>();

        void Update()
        {
            if(m_CoolDown > 0.0f)
            {
                m_CoolDown -= Time.deltaTime;
            }

            UpdateTouchObjectInfoList();
            // mouse down flag will be cleared in the end of frame, so use Input.GetMouseButton(0).
            if (Input.GetMouseButton(0) && m_CoolDown <= 0.0f && !m_IsTouch)
            {
                m_IsTouch = true;
                m_CoolDown = 0.15f;
                PlayTouchEffect();
            }
            if(Input.GetMouseButtonUp(0) && m_IsTouch)
            {
                m_IsTouch = false;
            }
        }

        void UpdateTouchObjectInfoList()
        {
            for(int i = 0; i < m_TouchObjectInfoList.Count; ++i)
            {
                TouchObjectInfo info = m_TouchObjectInfoList[i];
                if(info != null)
                {
                    if(info.TouchObject != null)
                    {
                        if(info.TouchObject.activeSelf)
                        {
                            // Timers advance only while the object is active and are reset to 0
                            // when it is reused.
                            info.Timer += Time.deltaTime;
                            if(info.Timer > m_Duration && info.TouchObject != null)
                            {
                                info.TouchObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }

        void PlayTouchEffect()
        {
            GameObject go = null;
            TouchObjectInfo info = null;

            // The first inactive object wins. When none is free, a new one is created and added,
            // so the pool grows to the largest number of overlapping effects.
            for (int i = 0; i < m_TouchObjectInfoList.Count; ++i)
            {
                info = m_TouchObjectInfoList[i];
                if(info != null)
                {
                    if(info.TouchObject != null)
                    {
                        if(info.TouchObject.activeSelf == false)
                        {
                            go = info.TouchObject;
                            break;
                        }
                    }
                }
            }
            if(go == null && m_Template != null && m_Root != null)
            {
                go = Instantiate(m_Template);
                if(go != null)
                {
                    info = new TouchObjectInfo();
                    info.TouchObject = go;
                    go.transform.SetParent(m_Root.transform, false);
                    m_TouchObjectInfoList.Add(info);
                }
            }
            if(go != null && info != null)
            {
                // The screen position is shifted 15 pixels down and projected 20 units in front of
                // the main camera.
                go.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y - 15.0f, 20.0f));
                go.SetActive(true);
                info.Timer = 0.0f;
            }
        }
    }
}
