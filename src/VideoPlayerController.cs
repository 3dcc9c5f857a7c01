/*
 * Plays a VideoClip on the main camera's near plane with Unity's VideoPlayer. Play shows the touch
 * panel, stops menu music and starts a coroutine that prepares the clip, plays it and waits for it
 * to finish. Stop or the natural end runs Terminate, which fires the stop callback, sends "Done"
 * to the FSM, resumes music, destroys the player and restores the screen sleep timeout. The static
 * IsMoviePlaying flag is true from the start of that coroutine until Terminate runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Video;

namespace GalriVo.Inverse
{
    public class VideoPlayerController : MonoBehaviour
    {
        /// <summary>
        /// Static, so one flag is shared across all instances of this component.
        /// </summary>
        public static bool IsMoviePlaying = false;

        public delegate void VideoStopCallback();

        public VideoClip VideoClip;

        public PlayMakerFSM FSM;

        public VideoStopCallback OnVideoStopCallback;

        public GameObject SkipButton;

        public GameObject SkipButtonLayer;

        public GameObject TouchingPanel;

        VideoPlayer m_VideoPlayer;

        int m_PreviousTime;

        public AudioSource m_AudioSource;

        /// <summary>
        /// Built lazily on first read and rebuilt after Terminate destroys it. On Android, audio is
        /// routed through an added AudioSource, which the coroutine starts alongside the video. A
        /// clip not set in the inspector is loaded from Resources under the name "Video".
        /// </summary>
        public VideoPlayer Player
        {
            get
            {                
                if(m_VideoPlayer == null)
                {
                    m_VideoPlayer = gameObject.AddComponent<VideoPlayer>();
                    m_VideoPlayer.source = VideoSource.VideoClip;                                                         
                    
                    if(Application.platform == RuntimePlatform.Android)
                    {
                        m_AudioSource = gameObject.AddComponent<AudioSource>();
                        m_VideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                        m_VideoPlayer.EnableAudioTrack(0, true);
                        m_VideoPlayer.SetTargetAudioSource(0, m_AudioSource);
                    }

                    if (VideoClip == null)
                        VideoClip = Resources.Load("Video") as VideoClip;

                    m_VideoPlayer.clip = VideoClip;
                    m_VideoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
                    m_VideoPlayer.aspectRatio = VideoAspectRatio.FitVertically;
                    Player.targetCamera = Camera.main;
                    m_VideoPlayer.playOnAwake = false;
                    Player.waitForFirstFrame = true;
                }

                return m_VideoPlayer;
            }
        }

        void Start()
        {
            // When not assigned, the layer is looked up by name. The skip button and touch panel
            // are moved under it, keeping their local layout.
            if(SkipButtonLayer == null)
            {
                SkipButtonLayer = GameObject.Find("iPhoneXCanvas");
            }

            if (SkipButtonLayer != null)
            {
                if (TouchingPanel != null)
                {
                    TouchingPanel.transform.SetParent(SkipButtonLayer.transform, false);
                }
                if (SkipButton != null)
                {
                    SkipButton.transform.SetParent(SkipButtonLayer.transform, false);
                }
            }
        }

        /// <summary>
        /// These are destroyed explicitly because reparenting moved them out of this object's
        /// hierarchy.
        /// </summary>
        void OnDestroy()
        {
            if (TouchingPanel != null)
            {
                Destroy(TouchingPanel);
            }

            if (SkipButton != null)
            {
                Destroy(SkipButton);
            }
        }

        public void Play()
        {
            EnableTouchingPanel(true);
            EnableSkipButton(false);
            AudioManager.Instance.StopMuisc();

            // Reading Player may create it. Playback starts only if a video is not already
            // playing, and the sleep timeout is saved before the coroutine overrides it.
            if (Player != null && !Player.isPlaying)
            {
                m_PreviousTime = Screen.sleepTimeout;
                StartCoroutine(PrepareAndPlayVideo());
            }
        }

        public void EnableTouchingPanel(bool enable)
        {
            if (TouchingPanel != null)
            {
                TouchingPanel.SetActive(enable);
            }
        }

        public void EnableSkipButton(bool enable)
        {
            if (SkipButton != null)
            {
                if (enable && LoginManager.Instance.HasPlayerInfo)
                {
                    SkipButton.SetActive(true);
                }
                else
                {
                    SkipButton.SetActive(false);
                }
            }
        }

        public void Stop()
        {
            // The coroutine is ended first so it cannot reach its own Terminate call afterwards.
            StopAllCoroutines();
            Terminate();
        }

        IEnumerator PrepareAndPlayVideo()
        {
            IsMoviePlaying = true;                      
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Player.Prepare();           
            // Waits one frame at a time until preparation completes.
            while (!Player.isPrepared)
            {
                yield return null;
            }              
                        
            Player.Play();
            if (Application.platform == RuntimePlatform.Android)
            {   
                m_AudioSource.Play();
            }

            // Playback ending by itself exits here and calls Terminate; Stop ends this coroutine
            // and calls Terminate itself.
            while (Player.isPlaying)
            {
                yield return null;
            }                 

            Terminate();
        }

        void Terminate()
        {
            // Full teardown runs only while a player exists, so a repeated call just hides the
            // touch panel and clears the flag.
            if (m_VideoPlayer != null)
            {
                if (OnVideoStopCallback != null)
                {
                    OnVideoStopCallback();
                }

                if (FSM != null)
                {
                    FSM.SendEvent("Done");
                }

                AudioManager.Instance.PlayMusic();
                // Nulling the field makes the next Player read build a fresh component.
                Destroy(m_VideoPlayer);
                m_VideoPlayer = null;
                if (Application.platform == RuntimePlatform.Android)
                {
                    Destroy(m_AudioSource);
                    m_AudioSource = null;
                }                
                Screen.sleepTimeout = m_PreviousTime;
                EnableSkipButton(false);
            }

            EnableTouchingPanel(false);
            IsMoviePlaying = false;
        }
    }
}
