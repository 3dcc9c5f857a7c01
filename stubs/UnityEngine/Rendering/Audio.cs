// Engine stand-in: audio. A source keeps its settings; Play/Stop/Pause only change isPlaying. No sound is made.
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public AudioDataLoadState loadState = AudioDataLoadState.Loaded;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		bool m_Playing, m_Paused;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public void Play() { m_Playing = true; m_Paused = false; }
		/// <summary>
		/// The delay is ignored, so playback starts at once, unlike Unity, which waits that many
		/// seconds.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { m_Playing = m_Paused = false; }
		public void Pause() { m_Paused = true; }
		public void UnPause() { m_Paused = false; }
	}
}
