/*
 * Fits the attached orthographic camera once in Awake. Screens narrower than 640:1136 get a size
 * that keeps the visible width at 6.4 world units, and all other screens keep 5.68.
 */
namespace GalriVo.Inverse
{
    using UnityEngine;
    
    /// <summary>
    /// Add this script on Camera
    /// </summary>
    public class CameraSizeHandler : MonoBehaviour {

        #region SCREEN_SIZE
        const float m_DefaultWidth = 640f;
        const float m_DefaultHeight = 1136f;
        const float m_DefaultSize = 5.68f;

        const float m_DefaultRatio = m_DefaultWidth / m_DefaultHeight;
        #endregion // SCREEN_SIZE

        Camera m_Camera;

        void Awake()
        {
            m_Camera = GetComponent<Camera>();
            if(m_Camera != null)
            {
                float ratio = (float)Screen.width / (float)Screen.height;

                if (ratio < m_DefaultRatio)
                {
                    // Example: 1080x2400 gives 2400*640/1080*0.005 ≈ 7.11, and exactly 640:1136
                    // yields 5.68.
                    m_Camera.orthographicSize = Screen.height * m_DefaultWidth / Screen.width * 0.005f;
                }
                else
                {
                    m_Camera.orthographicSize = m_DefaultSize;
                }              
            }
        }
    }
}
