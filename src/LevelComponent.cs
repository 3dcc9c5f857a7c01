/*
 * Holds the level being played and builds its content. SetupLevel stores the LevelInfo and sets
 * the start wave index. It also lets the linked LevelControlComponent read this component and
 * spawns the background and scene effects. Waves then start one at a time through SetupWave, which
 * sets up the wave at the stored index on a child WaveComponent and then advances the index. While
 * no level is loaded, the properties fall back to defaults. The first instance to wake becomes the
 * static Current, and each wave setup starts a delayed preload of monster Spine resources.
 */
namespace GalriVo.Inverse 
{
    using UnityEngine;
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine.UI;

    // this class is used to init the difference features.
    [AddComponentMenu("Inverse/GamePlay/LevelComponent")]
    public class LevelComponent : MonoBehaviour
    {
        // Data

        public GameObject CurrentWave;

        public int StoryID = 0;
        public int Experience = 0;
        
        /// <summary>
        /// Null until SetupLevel receives a non-null LevelInfo; the properties below check it and
        /// return a default instead.
        /// </summary>
        protected LevelInfo m_LevelInfo;
        
        // current wave index, it means the next wave index to start.
        protected int m_CurrentWaveIndex;

        /// <summary>
        /// Only Init creates this, together with CurrentWave; if CurrentWave was already assigned,
        /// it stays null, and SetupWaveByIndex then returns false.
        /// </summary>
        private WaveComponent m_WaveComponent;

        /// <summary>
        /// Optional; when set, SetupLevel calls its InitLevelData after the level info and start
        /// index are stored, so it sees the new values.
        /// </summary>
        [SerializeField]
        private LevelControlComponent m_LevelControlComponent;

        // the image used to show the background image.
        [SerializeField]
        protected Image m_Background;

        // the scene effet back and forth
        [SerializeField]
        protected GameObject m_SceneEffectBack;
        /// <summary>
        /// Parent for scene objects whose layer is 0; the back object takes every other layer
        /// value.
        /// </summary>
        [SerializeField]
        protected GameObject m_SceneEffectFront;

        // static data
        public string Name
        {
            get
            {
                return m_LevelInfo == null ? string.Empty : m_LevelInfo.Name;
            }
        }
        
        public WaveComponent CurrentWaveComponent
        {
            get
            {
                return m_WaveComponent;
            }
        }

        public bool IsBossWave
        {
            get
            {
                return m_WaveComponent != null && m_WaveComponent.IsBossWave;
            }
        }

        public bool IsMapBoss
        {
            get
            {
                return m_LevelInfo != null && m_LevelInfo.IsMapBossLevel;
            }
        }

        // total wave count of this level
        public int TotalWaveCount
        {
            get
            {
                return m_LevelInfo == null ? 0 : m_LevelInfo.WaveCount;
            }
        }
        
        // current wave index
        public int CurrentWaveIndex
        {
            get
            {
                return m_CurrentWaveIndex;
            }
            set
            {
                m_CurrentWaveIndex = value;
            }
        }

        // Whether the current wave has a drop animation.
        public bool HasDropAnimationInCurrentWave
        {
            get
            {
                return m_WaveComponent != null && m_WaveComponent.HasDrop;
            }
        }

        // Level duration
        public float LevelDuration
        {
            get
            {
                // Falls back to 300 when no level is loaded.
                return m_LevelInfo != null ? m_LevelInfo.LevelDuration : 300f;
            }
        }

        // hero phase decreases
        public float HeroPhaseDecreaseAmount
        {
            get
            {
                return m_LevelInfo != null ? m_LevelInfo.HeroPhaseDecreaseAmount : 5f;
            }
        }

        // enemy phase decreases
        public float EnemyPhaseDecreaseAmount
        {
            get
            {
                return m_LevelInfo != null ? m_LevelInfo.EnemyPhaseDecreaseAmount : 5f;
            }
        }

        /// <summary>
        /// Only the first LevelComponent to run Awake assigns it; later instances leave it
        /// unchanged.
        /// </summary>
        private static LevelComponent m_instance = null;
        public static LevelComponent Current
        {
            get
            {
                return m_instance;
            }
        }

        public string MusicName
        {
            get
            {
                return m_LevelInfo != null ? m_LevelInfo.BackgroundMusicName : string.Empty;
            }
        }

        public float MusicDelayTime
        {
            get
            {
                return m_LevelInfo != null ? m_LevelInfo.MusicDelayTime : 0;
            }
        }

        // Methods

        // Init the level
        void Awake()
        {
            // Init runs here and again in SetupLevel; its null check on CurrentWave keeps the
            // child object from being created twice.
            Init();

            if(m_instance == null)
                m_instance = this;
        }

        void Init()
        {
            if(CurrentWave == null)
            {
                CurrentWave = new GameObject();
                if (null != CurrentWave)
                {
                    CurrentWave.name = "CurrentWave";
                    Transform trans = CurrentWave.transform;
                    trans.SetParent(this.transform);
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.one;
                    
                    // Add wave component.
                    m_WaveComponent = CurrentWave.AddComponent<WaveComponent>();
                }
            }
        }

        // Setup level
        public bool SetupLevel(LevelInfo levelInfo)
        {
            Init();
            
            // Reset first so a null levelInfo leaves the index at 0.
            m_CurrentWaveIndex = 0;
            if (null != levelInfo)
            {
                m_LevelInfo = levelInfo;
                
                if (null != m_LevelInfo)
                {
                    // Lets a level begin past wave 0; SetupWave starts from this index.
                    m_CurrentWaveIndex = m_LevelInfo.StartWaveIndex;
                    
                    if(null != m_LevelControlComponent)
                    {
                        m_LevelControlComponent.InitLevelData(this);
                    }

                    // setup level scene effect

                    SetupLevelSceneEffect();

                    // The level is fully applied before this check, yet a level with no waves
                    // still reports false.
                    if (m_LevelInfo.WaveCount > 0)
                        return true;
                }
            }

            return false;
        }

        protected void SetupLevelSceneEffect()
        {
            if (null != m_LevelInfo)
            {
                // Background image
                if(null != m_Background && !string.IsNullOrEmpty(m_LevelInfo.BackgroundName))
                {
                    ContentResLoadManager.Instance.LoadImage(m_LevelInfo.BackgroundName, m_Background);
                }

                // Effects are spawned only when both parent objects are assigned; otherwise the
                // whole list is skipped.
                if (null != m_LevelInfo.SceneObjectList && null != m_SceneEffectBack && null != m_SceneEffectFront)
                {
                    for (int i = 0; i < m_LevelInfo.SceneObjectList.Count; ++i)
                    {
                        if (!string.IsNullOrEmpty(m_LevelInfo.SceneObjectList[i].name))
                        {
                            GameObject effectObject = ObjectSpawnPoolManager.Instance.SpawnObject(
                                System.IO.Path.Combine(PathConfig.ATMOSPHERE_PREFABS_PATH, 
                                    m_LevelInfo.SceneObjectList[i].name), 
                                Vector3.zero, Quaternion.identity, true, 
                                (m_LevelInfo.SceneObjectList[i].layer != 0) ? m_SceneEffectBack.transform : m_SceneEffectFront.transform);

                            if (null != effectObject)
                            {
                                SortingLayerComponent sortingLayerComponent = effectObject.GetComponent<SortingLayerComponent>();
                                
                                // Added when the prefab lacks one, so every spawned effect gets a
                                // sorting layer.
                                if (null == sortingLayerComponent)
                                    sortingLayerComponent = effectObject.AddComponent<SortingLayerComponent>();

                                if (null != sortingLayerComponent)
                                    sortingLayerComponent.LayerName = m_LevelInfo.SceneObjectList[i].layer != 0 ? "Buttom" : "Top";

                                // Reset after spawning so the effect sits exactly on its parent at
                                // unit scale.
                                effectObject.transform.localScale = Vector3.one;
                                effectObject.transform.localPosition = Vector3.zero;
                            }
                        }
                    }
                }
            }
        }

        // Setup wave by index
        public bool SetupWaveByIndex(int waveIndex)
        {
            if (null != CurrentWave && null != m_LevelInfo && m_LevelInfo.WaveCount > 0)
            {
                // Stored even when out of range: with WaveCount 3, waveIndex 5 sets the index to 5
                // and returns false, and IsEnd then reports true.
                m_CurrentWaveIndex = waveIndex;

                if(null != m_WaveComponent && waveIndex >= 0 && waveIndex < m_LevelInfo.WaveCount)
                {
                    // preload monsters
                    StartCoroutine(PreloadMonsters());

                    return m_WaveComponent.SetupWave(m_LevelInfo.GetWave(waveIndex));
                }
            }

            return false;
        }

        // Add next wave
        public bool SetupWave()
        {
            // Raised before the wave is built; WaveReady lowers it again once the player has given
            // a first input.
            GamePlaySettings.Instance.IsSetupWave = true;
            SkillBoolConditionManager.ClearCondition();
            bool result = SetupWaveByIndex(m_CurrentWaveIndex);

            // Advances even when setup failed. With StartWaveIndex 0, the first call builds wave 0
            // and leaves the index at 1, which WaveReady tests.
            m_CurrentWaveIndex++;

            return result;
        }

        public void WaveReady()
        {
            // reset flag
            if(GamePlaySettings.Instance.IsSetupWave && !GamePlaySettings.Instance.IsWaitPlayerFirstInput)
            {
                GamePlaySettings.Instance.IsSetupWave = false;
            }

            // cast skills when it comes to first wave ready
            if (m_CurrentWaveIndex == 1)
            {
                HeroTeamComponent.Current.LateSetupSkill();
                HeroTeamComponent.Current.CastLeaderSkill();
                HeroTeamComponent.Current.CastEquipmentSkillList();
            }
        }

        // Whether used in last wave
        public bool IsEnd()
        {
            // For example, with WaveCount 3 the index is 3 after three SetupWave calls from 0, so
            // this returns true.
            return (null == m_LevelInfo || m_LevelInfo.WaveCount <= 0 || m_CurrentWaveIndex >= m_LevelInfo.WaveCount);
        }

        protected IEnumerator PreloadMonsters()
        {
            // lazy load
            yield return new WaitForSeconds(0.5f);

            LoadMonsterSpine();
        }

        public List<int> GetMonsterIDListByWaveIndex(int waveIndex)
        {
            // Returns null for an out-of-range index or a wave with no monsters; null monster
            // entries are skipped, and repeated IDs stay in the list.
            if (null != m_LevelInfo && waveIndex >= 0 && waveIndex < m_LevelInfo.WaveCount)
            {
                List<int> monsterIDList = new List<int>();

                WaveInfo wave = m_LevelInfo.GetWave(waveIndex);
                if (wave.WaveMonsterCount > 0)
                {
                    for (int i = 0; i < wave.WaveMonsterCount; ++i)
                    {
                        WaveInfo.Monster monster = wave.GetMonster(i);

                        if (null != monster)
                        {
                            monsterIDList.Add(monster.ID);
                        }
                    }

                    return monsterIDList;
                }
            }

            return null;
        }

        public void LoadMonsterSpine()
        {
            // Reads the index at call time, so the wave whose monsters load depends on when this
            // runs.
            List<int> monsterIDList = GetMonsterIDListByWaveIndex(CurrentWaveIndex);

            if (null != monsterIDList)
            {
                foreach (int monsterID in monsterIDList)
                {
                    MonsterInfo monsterInfo = MonsterSystem.Instance.GetMonsterByID(monsterID);
                    if (null != monsterInfo)
                    {
                        int spineID = ContentManager.Instance.GetIDFromSpineName(monsterInfo.SkeletonData);
                        // A spine ID of 0 is treated as no matching Spine data, and the monster is
                        // skipped.
                        if (spineID != 0)
                        {
                            string resName = ContentManager.Instance.GetSpineResourceName(spineID);
                            // Only resources that the content manager reports as existing are
                            // loaded.
                            if (ContentManager.Instance.IsResourceExists(resName))
                            {
                                ContentResLoadManager.Instance.Load(resName);
                            }
                        }
                    }
                }
            }
        }
    }
}
