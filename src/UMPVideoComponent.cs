/*
 * Plays full-screen videos through UniversalMediaPlayer. Play picks a file and starts playback.
 * The prepared callback sizes the raw image to the canvas height, stops menu music and shows the
 * video layers. Reaching the end or calling Stop hides them, restores music and the saved screen
 * sleep timeout, and sends "Done" to the PlayMaker FSM. m_IsPlaying is true only between
 * preparation and Stop, and it gates pause handling.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GalriVo.Inverse
{
    public class UMPVideoComponent : MonoBehaviour
    {
        public enum VideoSerial
        {
            Opening,
            GamePlay
        }

        [SerializeField] GameObject m_VideoRawImage;
        [SerializeField] PlayMakerFSM m_FSM;
        [SerializeField] UniversalMediaPlayer m_UMPComponent;
        [SerializeField] GameObject m_TouchingPanel;
        [SerializeField] GameObject m_Skip;
        [SerializeField] RectTransform m_CanvasRectTransform;


        static readonly int m_DefaultWidth = 810;
        static readonly int m_DefaultHeight = 1080;
        int m_PreviousTime;
        bool m_IsUsingVideoRect;
        bool m_IsPlaying;

        /// <summary>
        /// Pauses and resumes along with the app, but only while a video has been prepared and not
        /// yet stopped.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (m_UMPComponent != null && m_IsPlaying)
            {
                if (isPaused)
                {
                    m_UMPComponent.Pause();
                }
                else
                {
                    m_UMPComponent.Play();
                }
            }
        }

        void Start()
        {
            if (m_UMPComponent != null)
            {
                // The sleep timeout is saved once here and restored in Stop.
                m_PreviousTime = Screen.sleepTimeout;
                m_UMPComponent.Loop = false;

                m_UMPComponent.AddPreparedEvent(OnVideoPrepared);
                m_UMPComponent.AddEndReachedEvent(OnVideoEndReached);
            }
        }

        void EnableVideoRawImage(bool enable)
        {
            if (m_VideoRawImage != null)
            {
                m_VideoRawImage.SetActive(enable);
            }
        }

        void EnableTouchingPanel(bool enable)
        {
            if (m_TouchingPanel != null)
            {
                m_TouchingPanel.SetActive(enable);
            }
        }

        public void EnableSkipButton(bool enable)
        {
            if (m_Skip != null)
            {
                if (enable && LoginManager.Instance.HasPlayerInfo)
                {
                    m_Skip.SetActive(true);
                }
                else
                {
                    m_Skip.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Opening sizes the image from the video's own dimensions, while GamePlay uses the fixed
        /// 810 x 1080 size when the video is prepared.
        /// </summary>
        public void Play(VideoSerial serial)
        {
            if (m_UMPComponent != null)
            {
                string file = "Sor_OP.mp4";
                switch (serial)
                {
                    case VideoSerial.Opening:
                        file = "Sor_OP.mp4";
                        {
                            m_IsUsingVideoRect = true;
                        }
                        break;
                    case VideoSerial.GamePlay:
                        file = "Video.mp4";
                        {
                            m_IsUsingVideoRect = false;
                        }
                        break;
                }

                m_UMPComponent.Path = string.Format("file:///{0}", file);
                Debug.Log(string.Format("UMPVideoComponent Path: {0}", m_UMPComponent.Path));
                m_UMPComponent.Play();
            }
        }

        public void Stop()
        {
            if (m_UMPComponent != null)
            {
                m_UMPComponent.Stop();
            }

            if (m_FSM != null)
            {
                m_FSM.SendEvent("Done");
            }

            AudioManager.Instance.PlayMusic();
            Screen.sleepTimeout = m_PreviousTime;
            EnableSkipButton(false);
            EnableTouchingPanel(false);
            EnableVideoRawImage(false);
            m_IsPlaying = false;
        }        

        void OnVideoPrepared(Texture2D texture)
        {
            if (m_UMPComponent != null && m_VideoRawImage != null && m_CanvasRectTransform != null)
            {
                RectTransform rect = m_VideoRawImage.GetComponent<RectTransform>();
                if (rect != null)
                {
                    int width = m_IsUsingVideoRect ? m_UMPComponent.VideoWidth : m_DefaultWidth;
                    int height = m_IsUsingVideoRect ? m_UMPComponent.VideoHeight : m_DefaultHeight;
                    // The height fills the canvas and the width keeps the aspect ratio; e.g. 810 x
                    // 1080 on a canvas 1920 high gives 810 * 1920 / 1080 = 1440 wide.
                    rect.sizeDelta = new Vector2(width * m_CanvasRectTransform.rect.height / height, m_CanvasRectTransform.rect.height);
                }
            }

            AudioManager.Instance.StopMuisc();

            EnableVideoRawImage(true);
            EnableTouchingPanel(true);
            // The skip button stays hidden here. It needs a separate EnableSkipButton(true) call,
            // and even then it shows only when LoginManager has player info.
            EnableSkipButton(false);
            m_IsPlaying = true;
        }

        /// <summary>
        /// A natural end goes through the same teardown as a manual Stop.
        /// </summary>
        void OnVideoEndReached()
        {           
            Stop();
        }
    }
}
