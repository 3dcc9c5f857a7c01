// Engine stand-in: UnityEngine.Video. Clips are blank: Prepare makes the player ready at once and a played clip ends on the next frame.
namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip, Url }
	public enum VideoAudioOutputMode { None, AudioSource, Direct }
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
	public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }

	public class VideoClip : Object { }

	public class VideoPlayer : Behaviour
	{
		public VideoSource source;
		public VideoClip clip;
		public VideoAudioOutputMode audioOutputMode;
		public VideoRenderMode renderMode;
		public VideoAspectRatio aspectRatio;
		public Camera targetCamera;
		public bool playOnAwake = true;
		public bool waitForFirstFrame = true;
		public bool isPrepared;
		int m_PlayFrame = -1;
		public bool isPlaying { get { return m_PlayFrame == Time.frameCount; } }
		public void Prepare() { isPrepared = true; }
		public void Play() { isPrepared = true; m_PlayFrame = Time.frameCount; }
		/// <summary>
		/// Both audio calls do nothing in this stub, while Unity enables the track and routes it to
		/// the source.
		/// </summary>
		public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
	}
}
