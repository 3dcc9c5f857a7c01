/*
 * Plays background music and sound effects from one lazily created GameObject that holds a single
 * music AudioSource and a fixed pool of effect sources. Effects can be requested by name, by clip
 * or by numeric id. Names are loaded from Resources and cached. Ids 1 to 999 resolve through
 * ContentManager and load asynchronously via ContentResLoadManager, while higher ids are looked up
 * in a deserialized SoundConfig map. The volume setters do nothing until Awake has created the
 * sources. Music and effect volume settings persist through PlayerPrefs and multiply each per-play
 * volume.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class AudioManager : MonoBehaviour
    {        
        /// <summary>
        /// Size of the effect pool, and so the most effects that can sound at once; a request made
        /// while all 16 are busy takes over the first source.
        /// </summary>
        protected const int MAX_SFX_AUDIO_SOURCE = 16;

        /// <summary>
        /// Callback for id-based playback; it receives the source used, which can be null when a
        /// client id does not resolve to a playable clip.
        /// </summary>
        public delegate void SoundPlayed(AudioSource source);

        /// <summary>
        /// Deserialized from Prototype/SoundConfig; ClientSoundIDMap maps ids above 1000 to clip
        /// names that PlaySound(string) loads under PathConfig.AUDIOS_PATH.
        /// </summary>
        public class SoundConfig
        {         
            public Dictionary<int, string> ClientSoundIDMap;            
        }

        private static AudioManager m_Instance;        

        protected AudioSource m_MusicSource;                
        [SerializeField][Range(0f,1f)]
        protected float       m_MusicVolume = 1f;
        [SerializeField][Range(0f,1f)]
        protected float       m_SfxVolume = 1f;
        /// <summary>
        /// Holds the level before the last change of MusicVolume; SetMusicActive(true) restores it,
        /// so muting and then unmuting returns to the earlier level.
        /// </summary>
        protected float       m_PreviousMusicVolume= 1f;
        protected float       m_PreviousSfxVolume = 1f;
        protected List<AudioSource> m_SfxAudioSourcePool;
        /// <summary>
        /// Clip cache keyed by the exact name passed in, folder part included, so "Sfx/Hit" and
        /// "Hit" are separate entries even though pool lookups compare only the file name.
        /// </summary>
        protected Dictionary<string, AudioClip> m_AudioMap;

        protected SoundConfig m_SoundConfig;

        /// <summary>
        /// Maps a sound id to the Time.frameCount of its last accepted play request, so repeat
        /// requests for the same id within one frame can be dropped.
        /// </summary>
        protected Dictionary<int, int> m_LastPlayedFrameMap = new Dictionary<int, int>();

        public static AudioManager Instance
        {
            get
            {
                // m_Instance is assigned only here, so the first access builds a new GameObject;
                // AddComponent runs Awake at once, so the returned manager already has its sources
                // and saved volumes before it is registered with ManagerList.
                if (m_Instance == null)
                {                    
                    GameObject gameObject = new GameObject("AudioManager");
                    m_Instance = gameObject.AddComponent<AudioManager>();
                    ManagerList.Instance.AddInToList(gameObject);
                }
                return m_Instance;
            }
        }

        //Music Volume
        public float MusicVolume
        {            
            get { return m_MusicVolume; }
            set { 
                // Setting the current value does nothing, so m_PreviousMusicVolume keeps the older
                // level; for example, muting twice from 0.7 leaves the previous value at 0.7
                // rather than 0. Each real change is written to PlayerPrefs at once.
                if (m_MusicSource != null && m_MusicVolume != value)
                {
                    m_PreviousMusicVolume = m_MusicVolume;
                    m_MusicVolume = value;
                    m_MusicSource.volume = m_MusicVolume;
                    SaveToPlayerPreference();
                }
            }
        }

        //Effect Sounds Volume
        public float SfxVolume
        {
            get { return m_SfxVolume; }

            //Save volume to PlayerPreference
            set
            {                
                // Writes the new setting straight to each pool source, so effects already playing
                // take it at once, without the per-call volume factor they were started with.
                if (m_SfxAudioSourcePool != null && m_SfxVolume != value)
                {
                    m_PreviousSfxVolume = m_SfxVolume;
                    m_SfxVolume = value;
                    for (int i = 0; i < m_SfxAudioSourcePool.Count; ++i)
                    {
                        if (m_SfxAudioSourcePool[i] != null)
                        {
                            m_SfxAudioSourcePool[i].volume = m_SfxVolume;
                        }
                    }
                    SaveToPlayerPreference();
                }
            }
        }

        /// <summary>
        /// The order matters: the clip cache must exist before any load, and the sources must exist
        /// before volumes are used. Saved volumes are only assigned to the fields, and they take
        /// effect on the next play because PlaySound and PlayMusic multiply by them.
        /// </summary>
        void Awake()
        {
            LoadSoundEffectIDMap();
            m_AudioMap = new Dictionary<string, AudioClip>();
            SetupAudioSources();
            LoadFromPlayerPreference();            
        }

        void Start()
        {
        }

        void End()
        {
            SaveToPlayerPreference();
        }

        /// <summary>
        /// Goes through the setters, so each value is saved and the replaced values become the
        /// previous ones.
        /// </summary>
        public void ResetAudioSetting()
        {
            MusicVolume = 1;
            SfxVolume = 1;
        }

        /// <summary>
        /// Handles content ids 1 to 999 and ignores all others. The clip arrives later in the
        /// loader callback, so the callback runs asynchronously. It does not run at all when the
        /// name is empty or when the clip failed to load or is unloaded.
        /// </summary>
        protected void PlaySound(int soundID, float volume = 1f, bool isSinglePlaying = false, bool isLooped = false, SoundPlayed callback = null)
        {
            if (soundID > 0 && soundID < 1000)
            {
                string name = ContentManager.Instance.GetSoundName(soundID);
                if ( !string.IsNullOrEmpty(name) )
                {
                    ContentResLoadManager.Instance.Load(name, (ContentResource resource) => {

                        AudioClip clip = resource.GetData<AudioClip>();
                        if ( clip == null ||
                             clip.loadState == AudioDataLoadState.Failed || 
                             clip.loadState == AudioDataLoadState.Unloaded)
                        {
                            Debug.LogWarning("PlaySound Load content audio failed id: " + soundID);
                            return;
                        }

                        // With isSinglePlaying, a source already playing this clip is reused
                        // without a restart and only has its loop flag updated.
                        var source = isSinglePlaying ? FindSfxAudioSourceFromPoolByAudioClip(clip) : null;
                        if ( source == null )
                        {
                            source = PlaySound(clip, volume, isSinglePlaying);
                        }
                        if ( source != null )
                        {
                            source.loop = isLooped;
                        }

                        if ( callback != null )
                        {
                            callback(source);
                        }

                    });
                }
            }
        }

        /// <summary>
        /// With isSinglePlaying, a source already playing a clip with the same file name is
        /// returned as is, without restarting or changing its volume. Otherwise the clip comes from
        /// the cache or from Resources, and a missing clip yields null.
        /// </summary>
        public AudioSource PlaySound(string name, float volume = 1f, bool isSinglePlaying = false, float delay = -1f)
        {
            AudioSource source = null;
            if (isSinglePlaying)
            {
                source = FindSfxAudioSourceFromPoolByName(name);
                if (source != null)
                {
                    return source;
                }
            }
            AudioClip clip = FindAudioClipByName(name);
            if (clip == null)
            {
                clip = LoadAudioClipByName(name);
            }
            return PlaySound(clip, volume, isSinglePlaying, delay);
        }

        /// <summary>
        /// Takes a free pool source, or the first source when all are busy, which cuts off that
        /// source's sound. The volume is the per-call value times the effect setting, so 0.5 with
        /// SfxVolume 0.8 gives 0.4. Loop is reset to false, and callers set it afterwards.
        /// </summary>
        public AudioSource PlaySound(AudioClip audioClip, float volume = 1f, bool isSinglePlaying = false, float delay = -1f)
        {
            AudioSource source = null;
            if (audioClip != null)
            {
                source = GetFreeSfxAudioSourceFromPool();
                if (source != null)
                {                    
                    source.clip = audioClip;
                    source.loop = false;
                    source.volume = volume * m_SfxVolume;
                    try
                    {
                        // Delays are in seconds; the default of -1 and anything up to 0.001 play
                        // immediately.
                        if (delay > 0.001f)
                        {
                            source.PlayDelayed(delay);
                        }
                        else
                        {
                            source.Play();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The source is still returned after a failure has been logged.
                        Debug.LogWarning(string.Format("AudioManager PlaySound error: {4}, clip name: {0}, volume: {1}, isSinglePlaying: {2}, delay: {3}", audioClip == null ? "Unknown" : audioClip.name, volume, isSinglePlaying, delay, ex.Message));                        
                    }                    
                }
            }

            return source;
        }

        /// <summary>
        /// Stops only the first playing source whose clip name matches the file name part; other
        /// copies of the same clip keep playing.
        /// </summary>
        public void StopSoundByName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                AudioSource source = FindSfxAudioSourceFromPoolByName(name);
                if (source != null)
                {
                    source.Stop();
                }
            }
        }

        /// <summary>
        /// Stops every pool source; the music source and sources from CreateAudioSource are not
        /// touched.
        /// </summary>
        public void StopAllSound()
        {
            for (int i = 0; i < m_SfxAudioSourcePool.Count; ++i)
            {
                m_SfxAudioSourcePool[i].Stop();
            }
        }

        /// <summary>
        /// The track is replaced only when there is no clip, the source is not playing, the clip
        /// name differs from the file name part, or forcePlay is set. Requesting the track that is
        /// already playing leaves it running at its old volume. If the new clip cannot be loaded,
        /// the current music continues.
        /// </summary>
        public AudioSource PlayMusic(string name, float volume = 1f, bool forcePlay = false, float delay = -1f, bool looped = true)
        {
            if (m_MusicSource != null)
            {
                string clipName = Path.GetFileName(name);
                if (m_MusicSource.clip == null ||
                    !m_MusicSource.isPlaying ||
                    !m_MusicSource.clip.name.Equals(clipName) || forcePlay)
                {
                    AudioClip clip = FindAudioClipByName(name);
                    if (clip == null)
                    {
                        clip = LoadAudioClipByName(name);
                    }
                    if (clip != null)
                    {
                        m_MusicSource.Stop();
                        m_MusicSource.clip = clip;
                        m_MusicSource.loop = looped;
                        // For example, volume 0.5 with MusicVolume 0.6 plays at 0.3.
                        m_MusicSource.volume = volume * m_MusicVolume;
                        if (delay > 0.001f)
                        {
                            m_MusicSource.PlayDelayed(delay);
                        }
                        else
                        {
                            m_MusicSource.Play();
                        }
                    }
                }
            }

            return m_MusicSource;
        }                

        /// <summary>
        /// Stops the music but keeps its clip, so the parameterless PlayMusic can start it again.
        /// </summary>
        public void StopMuisc()
        {
            if (m_MusicSource != null)
            {
                m_MusicSource.Stop();
            }
        }

        /// <summary>
        /// Plays the clip already set on the music source, and does nothing when none has been set.
        /// </summary>
        public void PlayMusic()
        {
            if (m_MusicSource != null && m_MusicSource.clip != null)
            {
                m_MusicSource.Play();
            }
        }

        /// <summary>
        /// Muting stores the current level through the setter and unmuting sets it back, for
        /// example 0.7 to 0 and back to 0.7.
        /// </summary>
        public void SetMusicActive(bool active)
        {
            if (active)
            {
                MusicVolume = m_PreviousMusicVolume;
            }
            else
            {
                MusicVolume = 0;
            }
        }

        public float GetMusicVolume()
        {
            return m_MusicVolume;
        }

        /// <summary>
        /// Applies the same mute and restore rule to the effect volume through SfxVolume.
        /// </summary>
        public void SetSfxActive(bool active)
        {
            if (active)
            {
                SfxVolume = m_PreviousSfxVolume;
            }
            else
            {
                SfxVolume = 0;
            }
        }

        /// <summary>
        /// Missing keys leave the serialized defaults in place.
        /// </summary>
        protected void LoadFromPlayerPreference()
        {
            if (PlayerPrefs.HasKey("MusicVolume"))
			{
                m_MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
			}
            if (PlayerPrefs.HasKey("SfxVolume"))
			{
                m_SfxVolume = PlayerPrefs.GetFloat("SfxVolume");
			}
        }

        /// <summary>
        /// Both keys are written together, and PlayerPrefs.Save writes them to disk at once.
        /// </summary>
        protected void SaveToPlayerPreference()
        {
            PlayerPrefs.SetFloat("MusicVolume", m_MusicVolume);
            PlayerPrefs.SetFloat("SfxVolume", m_SfxVolume);
            PlayerPrefs.Save();
        }

        //Create music audio source, and audio sources for sfx
        private void SetupAudioSources()
        {
            // All sources live on this GameObject: one for music and MAX_SFX_AUDIO_SOURCE for
            // effects, each with linear rolloff between distances 1 and 500.
            m_MusicSource = gameObject.AddComponent<AudioSource>();
            if (m_MusicSource != null)
            {
                m_MusicSource.rolloffMode = AudioRolloffMode.Linear;
                m_MusicSource.minDistance = 1.0f;
                m_MusicSource.maxDistance = 500;
            }

            //Create sfx audio source
            m_SfxAudioSourcePool = new List<AudioSource>(MAX_SFX_AUDIO_SOURCE);
            for (int i = 0; i < MAX_SFX_AUDIO_SOURCE; ++i)
            {
                AudioSource audioSource = gameObject.AddComponent<AudioSource>();
                if (audioSource != null)
                {
                    audioSource.rolloffMode = AudioRolloffMode.Linear;
                    audioSource.minDistance = 1.0f;
                    audioSource.maxDistance = 500;
                    m_SfxAudioSourcePool.Add(audioSource);
                }
            }
        }

        /// <summary>
        /// Returns the first source that is not playing, and reuses index 0 when none is free; it
        /// returns null only when the pool does not exist.
        /// </summary>
        private AudioSource GetFreeSfxAudioSourceFromPool()
        {
            if (m_SfxAudioSourcePool != null)
            {
                foreach (AudioSource source in m_SfxAudioSourcePool)
                {
                    if(!source.isPlaying)
                    {
                        return source;
                    }
                }
                //Can not find a free audio source, override the first element in the pool
                return m_SfxAudioSourcePool[0];
            }
            return null;
        }

        /// <summary>
        /// Matches only sources that are playing this same clip object.
        /// </summary>
        private AudioSource FindSfxAudioSourceFromPoolByAudioClip(AudioClip clip)
        {
            if (m_SfxAudioSourcePool != null)
            {
                for (int i = 0; i < m_SfxAudioSourcePool.Count; ++i)
                {
                    if (m_SfxAudioSourcePool[i] != null &&
                        m_SfxAudioSourcePool[i].isPlaying &&
                        m_SfxAudioSourcePool[i].clip != null &&
                        m_SfxAudioSourcePool[i].clip.Equals(clip))
                    {
                        return m_SfxAudioSourcePool[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares clip names with the file name part, so "Sfx/Hit" matches a source that is
        /// playing a clip named "Hit".
        /// </summary>
        private AudioSource FindSfxAudioSourceFromPoolByName(string name)
        {
            string clipName = Path.GetFileName(name);
            if (m_SfxAudioSourcePool != null)
            {
                for (int i = 0; i < m_SfxAudioSourcePool.Count; ++i)
                {
                    if (m_SfxAudioSourcePool[i] != null && 
                        m_SfxAudioSourcePool[i].isPlaying && 
                        m_SfxAudioSourcePool[i].clip != null && 
                        m_SfxAudioSourcePool[i].clip.name.Equals(clipName))
                    {
                        return m_SfxAudioSourcePool[i];
                    }
                }
            }
            return null;            
        }

        /// <summary>
        /// Counts with the same matching rule; for example, three sources playing "Hit" give 3 for
        /// either "Hit" or "Sfx/Hit".
        /// </summary>
        public int GetNumberOfPlayingSfxAudioSourcesFromPoolByName(string name)
        {
            int count = 0;
            string clipName = Path.GetFileName(name);
            if (m_SfxAudioSourcePool != null)
            {
                for (int i = 0; i < m_SfxAudioSourcePool.Count; ++i)
                {
                    if (m_SfxAudioSourcePool[i] != null && 
                        m_SfxAudioSourcePool[i].isPlaying && 
                        m_SfxAudioSourcePool[i].clip != null && 
                        m_SfxAudioSourcePool[i].clip.name.Equals(clipName))
                    {
                        count++;
                    }
                }
            }
            return count;            
        }

        private AudioClip FindAudioClipByName(string name)
        {
            if (m_AudioMap != null && !string.IsNullOrEmpty(name) && m_AudioMap.ContainsKey(name))
            {
                return m_AudioMap[name];
            }
            return null;
        }

        /// <summary>
        /// Loads from Resources under PathConfig.AUDIOS_PATH and caches only successful loads, so a
        /// missing clip is searched for again on every call. The cache check before Add keeps Add
        /// from meeting a duplicate key.
        /// </summary>
        private AudioClip LoadAudioClipByName(string name)
        {            
            AudioClip audioClip = FindAudioClipByName(name);
            if (audioClip == null)
            {
                audioClip = Resources.Load(Path.Combine(PathConfig.AUDIOS_PATH, name)) as AudioClip;
                if (audioClip != null)
                {
                    m_AudioMap.Add(name, audioClip);
                }
                return audioClip;
            }
            return audioClip;
        }

        /// <summary>
        /// Creates a separate source outside the pool, so SfxVolume, StopAllSound and the pool
        /// lookups ignore it. The caller owns it and removes it with DeleteAudioSource. It is
        /// returned without being played.
        /// </summary>
        public AudioSource CreateAudioSource(string name)
        {
            AudioClip audioClip = LoadAudioClipByName(name);
            if (audioClip != null)
            {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                if (source != null)
                {
                    source.clip = audioClip;
                }
                return source;
            }

            Debug.LogWarning("Could not create audio source with clip: " + name);
            return null;
        }

        public void DeleteAudioSource(AudioSource source)
        {
            if (source != null)
            {
                // Destroys only the component; the manager's GameObject stays.
                GameObject.Destroy(source);
            }
        }

        /// <summary>
        /// When loading fails, a fatal error box is shown and m_SoundConfig stays null, so every
        /// client id lookup then fails without playing anything.
        /// </summary>
        private void LoadSoundEffectIDMap()
        {            
            m_SoundConfig = CommonUtility.DeserializeConfigFile<SoundConfig>("Prototype/SoundConfig");
            if (m_SoundConfig == null)
            {
                UIUtility.ShowFatalErrorMessageBox();
                return;
            }            
        }

        /// <summary>
        /// Ids of 0 or less are ignored. A second request for the same id in one frame is dropped,
        /// and the frame is recorded before playing, so even a failed play blocks repeats in that
        /// frame. Ids 1 to 999 take the asynchronous content path; the rest play from SoundConfig,
        /// and the callback runs at once with the source or null.
        /// </summary>
        public void PlaySoundByID(int id, float volume = 1f, bool isSinglePlaying = false, bool isLooped = false, SoundPlayed callback = null)
        {
            if (id <= 0)
            {
                return;
            }
            if (m_LastPlayedFrameMap.ContainsKey(id) && m_LastPlayedFrameMap[id] == Time.frameCount)
            {
                return;
            }
            m_LastPlayedFrameMap[id] = Time.frameCount;
            if (id < 1000)
            {
                PlaySound(id, volume, isSinglePlaying, isLooped, callback);
                return;
            }
            
            AudioSource source = PlayClientSoundByID(id, volume, isSinglePlaying, isLooped);
            if ( callback != null )
            {
                callback(source);
            }
        }

        /// <summary>
        /// Requires an id above 1000 that maps to a non-empty name, so an id of exactly 1000
        /// returns null. Loop is set after starting, which also applies to a reused single-playing
        /// source.
        /// </summary>
        protected AudioSource PlayClientSoundByID(int id, float volume = 1f, bool isSinglePlaying = false, bool isLooped = false)
        {
            if (id > 1000 &&
                m_SoundConfig != null &&
                m_SoundConfig.ClientSoundIDMap != null &&
                m_SoundConfig.ClientSoundIDMap.ContainsKey(id) &&
                !string.IsNullOrEmpty(m_SoundConfig.ClientSoundIDMap[id]))
            {
                AudioSource source = PlaySound(m_SoundConfig.ClientSoundIDMap[id], volume, isSinglePlaying);
                if ( source != null )
                {
                    source.loop = isLooped;
                    return source;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the clip through the content loader again to get the clip object, then stops the
        /// first pool source playing it; the stop happens inside the callback.
        /// </summary>
        private void StopSound(int soundID)
        {
            if (soundID > 0 && soundID < 1000)
            {
                string name = ContentManager.Instance.GetSoundName(soundID);
                if (!string.IsNullOrEmpty(name))
                {
                    ContentResLoadManager.Instance.Load(name, (ContentResource resource) => {
                        
                        AudioClip clip = resource.GetData<AudioClip>();
                        var source = FindSfxAudioSourceFromPoolByAudioClip(clip);
                        if ( source != null )
                        {
                            source.Stop();
                        }

                    });
                }
            }
        }

        /// <summary>
        /// Clears the frame record first so the id can be played again in the same frame. Ids below
        /// 1000 go to StopSound, which ignores ids of 0 or less; other ids stop by their mapped
        /// name.
        /// </summary>
        public void StopSoundByID(int id)
        {
            if (m_LastPlayedFrameMap.ContainsKey(id))
            {
                m_LastPlayedFrameMap.Remove(id);
            }

            if (id < 1000)
            {
                StopSound(id);
                return;
            }
            
            if (m_SoundConfig != null &&
                m_SoundConfig.ClientSoundIDMap != null &&
                m_SoundConfig.ClientSoundIDMap.ContainsKey(id) &&
                !string.IsNullOrEmpty(m_SoundConfig.ClientSoundIDMap[id]))
            {
                StopSoundByName(m_SoundConfig.ClientSoundIDMap[id]);
            }            
        }

        /// <summary>
        /// Pause keeps the playback position for UnPause, whereas StopMuisc resets it.
        /// </summary>
        public void PauseMusic(bool isPause)
            {
            if (m_MusicSource != null)
                {
                if (isPause)
                    {
                    m_MusicSource.Pause();
                    }
                else
                    {
                    m_MusicSource.UnPause();
                    }
                }
            }
    }
}
