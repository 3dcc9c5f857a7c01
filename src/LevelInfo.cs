/*
 * Builds the per-level battle setup from a server enter-level reply. The constructor records the
 * level ID with LevelSystem, loads the current stage's content and resolves timing values, falling
 * back to world-wide values. It then expands the stage's waves into WaveInfo objects and spreads
 * reward chests and gold drops over their monsters. Scene, background, music, difficulty and boss
 * flags are resolved lazily on first read and cached in fields, where -1 or null/empty means not
 * yet resolved. Both drop passes number monsters by one flat index that runs wave by wave, then
 * monster by monster within each wave.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [System.Serializable]
    public class LevelInfo
    {
        /// <summary>
        /// The parameterless form only allocates an empty wave list. Stage content stays null, so
        /// Name is empty and the duration and phase values keep their field defaults.
        /// </summary>
        public LevelInfo()
        {
            m_WaveList = new List<WaveInfo>(4);
        }

        /// <summary>
        /// Nothing is loaded when the schema is null or no current stage is found. The wave list
        /// then stays null and WaveCount reports 0.
        /// </summary>
        public LevelInfo(ReplyEnterLevelSchema schema)
        {
            if (schema != null)
            {
                // The lower-cased level ID is stored on LevelSystem before the current stage and
                // level are queried from it below.
                LevelSystem.Instance.FullLevelID = schema.ID.ToLower();                
                WorldContent.World.Map.Chapter.Level.Stage stage;
                if (LevelSystem.Instance.GetCurrentStage(out stage) && stage != null)
                {
                    m_StageContent = ContentManager.Instance.GetContent<StageContent>(stage.stageID, DataType.STAGE);
                    WorldContent worldContent = ContentManager.Instance.GetWorldContent();
                    if(m_StageContent != null && worldContent != null)
                    {
                        LevelSystem.Instance.GetCurrentLevel(out m_LevelContent);

                        // A negative per-stage value means unset and falls back to the world-wide
                        // value; e.g. stageTime -1 with a world stageTime of 180 gives a duration
                        // of 180. If stage or world content is missing, the field defaults (300,
                        // 5, 5) stay.
                        m_HeroPhaseDecreaseAmount = (stage.stagePlayerPhasePara >= 0.0f) ? stage.stagePlayerPhasePara : worldContent.stagePlayerPhasePara;
                        m_EnemyPhaseDecreaseAmount = (stage.stageEnemyPhasePara >= 0.0f) ? stage.stageEnemyPhasePara : worldContent.stageEnemyPhasePara;
                        m_LevelDuration = (stage.stageTime >= 0.0f) ? stage.stageTime : worldContent.stageTime;
                    }
                    // Runs even when the content check above failed, but then does nothing because
                    // it needs stage content.
                    GenerateWaveInfo(schema);
                }
            }
        }

        static readonly string m_DefaultMusicName = "BGM/BGM_2C_002";
        /// <summary>
        /// Upper bound on how many monsters per level get IsDropGold set.
        /// </summary>
        static readonly int m_TotalGoldDropMonsterCount = 2;
        StageContent m_StageContent;
        WorldContent.World.Map.Chapter.Level m_LevelContent;
        protected SceneContent m_SceneContent;
        string m_BackgroundName = null;
        string m_BackgroundMusicName = null;
        float m_MusicDelayTime = 0;
        List<WaveInfo> m_WaveList = null;
        /// <summary>
        /// -1 means unresolved; otherwise 0 is no boss, 1 is a boss level and 2 is a map boss level
        /// (see UpdateHasBossFlag).
        /// </summary>
        int m_HasBoss = -1;
        /// <summary>
        /// Stays -1 until Diff reads the current stage's difficulty.
        /// </summary>
        int m_Diff = -1;
        float m_LevelDuration = 300.0f;
        float m_HeroPhaseDecreaseAmount = 5.0f;
        float m_EnemyPhaseDecreaseAmount = 5.0f;

        public StageContent StageContent
        {
            get
            {
                return m_StageContent;
            }
        }

        protected SceneContent SceneContent
        {
            get
            {
                // Loaded from the stage's linked scene content ID on first access and cached; a
                // null result is looked up again on the next read. Stage content must already be
                // set.
                if (m_SceneContent == null)
                {
                    m_SceneContent = ContentManager.Instance.GetSceneContent(m_StageContent.linkSceneContentID);
                }

                return m_SceneContent;
            }
        }

        public string Name
        {
            get
            {
                return m_StageContent == null ? string.Empty : m_StageContent.baseContent.name;
            }
        }

        public int WaveCount
        {
            get
            {
                return m_WaveList == null ? 0 : m_WaveList.Count;
            }
        }

        public int StartWaveIndex
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// True for both ordinary and map boss levels, since any flag value above 0 counts.
        /// </summary>
        public bool IsBossLevel
        {
            get
            {
                UpdateHasBossFlag();

                return m_HasBoss > 0;
            }
        }

        public bool IsMapBossLevel
        {
            get
            {
                UpdateHasBossFlag();

                return m_HasBoss == 2;
            }
        }

        public int Diff
        {
            get
            {
                // Stays -1 and is queried again on later reads for as long as no current stage is
                // found.
                if(m_Diff == -1)
                {                    
                    WorldContent.World.Map.Chapter.Level.Stage stage;
                    if(LevelSystem.Instance.GetCurrentStage(out stage))
                    {
                        m_Diff = stage.diff;
                    }
                }

                return m_Diff;
            }
        }

        public float LevelDuration
        {
            get
            {
                return m_LevelDuration;
            }
        }

        public float HeroPhaseDecreaseAmount
        {
            get
            {
                return m_HeroPhaseDecreaseAmount;
            }
        }

        public float EnemyPhaseDecreaseAmount
        {
            get
            {
                return m_EnemyPhaseDecreaseAmount;
            }
        }

        public string FormulaPrefix
        {
            get
            {
                return (m_LevelContent != null) ? m_LevelContent.formulaPrefix : string.Empty;
            }
        }

        public string BackgroundName
        {
            get
            {
                // Prefers the scene content's image and otherwise falls back to the image for the
                // stage's own linked scene ID. The result is cached once it is non-empty.
                if (string.IsNullOrEmpty(m_BackgroundName))
                {
                    if(SceneContent != null)
                    {
                        m_BackgroundName = ContentManager.Instance.GetImageName(SceneContent.imageID);
                    }
                    else
                    {
                        m_BackgroundName = ContentManager.Instance.GetImageName(m_StageContent.linkSceneID);
                    }
                }
                
                return m_BackgroundName;
            }
        }

        public string BackgroundMusicName
        {
            get
            {
                // BackgroundMusicName and MusicDelayTime share this lookup. Whichever is read
                // first fills both the name and the delay through the out parameter.
                if (m_LevelContent != null && string.IsNullOrEmpty(m_BackgroundMusicName))
                {
                    m_BackgroundMusicName = LevelSystem.Instance.GetMusicNameByID(m_LevelContent.levelSoundID, out m_MusicDelayTime);
                }

                // The default track is used when level content is missing or the lookup returns
                // nothing. Once the name is non-empty, neither getter queries LevelSystem again.
                if (string.IsNullOrEmpty(m_BackgroundMusicName))
                {
                    m_BackgroundMusicName = m_DefaultMusicName;                    
                }

                return m_BackgroundMusicName;
            }
        }

        public float MusicDelayTime
        {
            get
            {
                // Reading this first also fills the music name. If the name was already filled,
                // the cached delay is returned as is.
                if (m_LevelContent != null && string.IsNullOrEmpty(m_BackgroundMusicName))
                {
                    m_BackgroundMusicName = LevelSystem.Instance.GetMusicNameByID(m_LevelContent.levelSoundID, out m_MusicDelayTime);
                }

                return m_MusicDelayTime;
            }
        }

        public List<SceneContent.SceneObject> SceneObjectList
        {
            get
            {
                return (SceneContent != null) ? SceneContent.sceneObjectList : null;
            }
        }

        /// <summary>
        /// Returns null for a negative or out-of-range index instead of throwing.
        /// </summary>
        public WaveInfo GetWave(int index)
        {
            if(index >= 0 && WaveCount > index)
            {
                return m_WaveList[index];
            }

            return null;
        }

        /// <summary>
        /// One WaveInfo is built per stage wave. monsterCount totals WaveMonsterCount across all
        /// waves and sets the size of the flat index range used by both drop passes.
        /// </summary>
        private void GenerateWaveInfo(ReplyEnterLevelSchema schema)
        {
            if (m_StageContent != null)
            {
                m_WaveList = new List<WaveInfo>(m_StageContent.waveList.Count);
                int monsterCount = 0;
                for (int i = 0; i < m_StageContent.waveList.Count; ++i)
                {
                    WaveInfo waveInfo = new WaveInfo(m_StageContent.waveList[i], i);
                    if (waveInfo != null)
                    {
                        m_WaveList.Add(waveInfo);

                        // Calculate monster count in level content      
                        monsterCount += waveInfo.WaveMonsterCount;
                    }
                }

                // The reply's regular reward count is the number of chests to spread over the
                // monsters.
                AssignChestDrop(monsterCount, schema.RegularRewardCount);
                AssignGoldDrop(monsterCount);
            }
        }

        /// <summary>
        /// Splits dropCount chests evenly by flat index, and the remainder goes one extra each to
        /// the last monster and to remainChestDrop - 1 others drawn at random without repeats.
        /// Example: 7 chests over 3 monsters gives 2 each with 1 left over, so the monsters get 2,
        /// 2, 3. With 2 chests over 5 monsters, each gets 0 and the last plus one random other get
        /// 1. Does nothing when either count is 0 or less.
        /// </summary>
        private void AssignChestDrop(int monsterCount, int dropCount)
        {
            if (monsterCount > 0 && dropCount > 0)
            {               
                int eachMonsterChestDrop = dropCount / monsterCount;
                int remainChestDrop = dropCount % monsterCount;
                List<int> remainingMonsterList = new List<int>(monsterCount);

                for (int i = 0; i < monsterCount; ++i)
                {
                    remainingMonsterList.Add(i);
                }

                List<int> remainingIndexList = new List<int>();
                if (remainChestDrop > 0)
                {
                    // The last index is taken out of the random pool so it cannot receive the
                    // extra chest twice.
                    remainingMonsterList.Remove(monsterCount - 1);
                    remainingIndexList.Add(monsterCount - 1);
                    for (int i = 1; i < remainChestDrop; ++i)
                    {
                        int randomIndex = Random.Range(0, remainingMonsterList.Count);
                        remainingIndexList.Add(remainingMonsterList[randomIndex]);
                        remainingMonsterList.RemoveAt(randomIndex);
                    }
                }

                if (m_WaveList != null && m_WaveList.Count > 0)
                {
                    int index = 0;
                    for (int i = 0; i < m_WaveList.Count; ++i)
                    {
                        for (int j = 0; j < m_WaveList[i].WaveMonsterCount; ++j)
                        {
                            WaveInfo.Monster monster = m_WaveList[i].GetMonster(j);
                            if (monster != null)
                            {
                                monster.DropChestCount = eachMonsterChestDrop;

                                if (remainingIndexList.Contains(index))
                                {
                                    monster.DropChestCount++;
                                }
                            }
                            // The flat index advances even for a null monster, so it stays aligned
                            // with the count made in GenerateWaveInfo.
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks up to m_TotalGoldDropMonsterCount distinct flat indices. With 2 or fewer monsters
        /// every one drops gold; otherwise two are drawn at random without repeats. The int form of
        /// Random.Range excludes its upper bound, so randomIndex always lies inside the pool.
        /// </summary>
        private void AssignGoldDrop(int monsterCount)
        {
            List<int> remainMonsterIndexList = new List<int>(monsterCount);
            for (int i = 0; i < monsterCount; ++i)
            {
                remainMonsterIndexList.Add(i);
            }            

            List<int> goldDropMonsterIndexList = new List<int>();
            if (monsterCount <= m_TotalGoldDropMonsterCount)
            {
                goldDropMonsterIndexList = remainMonsterIndexList;
            }
            else if(monsterCount > m_TotalGoldDropMonsterCount)
            {
                for (int i = 0; i < m_TotalGoldDropMonsterCount; ++i)
                {
                    int randomIndex = Random.Range(0, remainMonsterIndexList.Count);
                    goldDropMonsterIndexList.Add(remainMonsterIndexList[randomIndex]);
                    remainMonsterIndexList.RemoveAt(randomIndex);
                }
            }

            if (m_WaveList != null && m_WaveList.Count > 0)
            {
                int index = 0;
                for (int i = 0; i < m_WaveList.Count; ++i)
                {
                    for (int j = 0; j < m_WaveList[i].WaveMonsterCount; ++j)
                    {
                        WaveInfo.Monster monster = m_WaveList[i].GetMonster(j);
                        if (monster != null)
                        {
                            // Every monster is reset, so only the selected indices end up true.
                            monster.IsDropGold = false;

                            if (goldDropMonsterIndexList.Contains(index))
                            {
                                monster.IsDropGold = true;
                            }
                            else
                            {
                                monster.IsDropGold = false;
                            }
                        }
                        index++;
                    }
                }
            }
        }

        private void UpdateHasBossFlag()
        {
            // Resolved once, and a map boss takes precedence over the plain boss flag. While level
            // content is null the flag stays -1, so both boss properties read false.
            if(m_HasBoss == -1 && m_LevelContent != null)    
            {
                if(m_LevelContent.isMapBossLevel)
                {
                    m_HasBoss = 2;
                }
                else if(m_LevelContent.isBossLevel)
                {
                    m_HasBoss = 1;
                }
                else
                {
                    m_HasBoss = 0;
                }
            }
        }
    }
}
