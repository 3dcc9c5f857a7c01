using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Counts the frames of each second and, while ShowFps is set, shows them against the target
    /// frame rate SetFPS in its Text.
    /// </summary>
    public class ShowFPS : MonoBehaviour
    {
        public int SetFPS = 60;
        public bool ShowFps;
        [SerializeField]
        private Text m_Text;

        private int m_Frames;
        private float m_StartTime;
        private float m_Fps;

        void Update()
        {
            ++m_Frames;
            float elapsed = Time.realtimeSinceStartup - m_StartTime;
            if (elapsed >= 1f)
            {
                m_Fps = m_Frames / elapsed;
                m_Frames = 0;
                m_StartTime = Time.realtimeSinceStartup;
            }
            if (m_Text != null)
            {
                m_Text.enabled = ShowFps;
                m_Text.text = string.Format("FPS {0:0.0} / {1}", m_Fps, SetFPS);
            }
        }
    }
}
