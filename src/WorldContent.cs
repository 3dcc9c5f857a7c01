using System.Collections.Generic;
using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The world content (id 1, type 6): worlds, their maps, chapters, levels and stages, the event
    /// levels, and the world-wide defaults a stage falls back to when its own value is negative.
    /// </summary>
    [ProtoContract(Name = "WorldContent")]
    public class WorldContent
    {
        [ProtoMember(1, IsRequired = true, Name = "baseContent")] public BaseContent baseContent { get; set; }
        [ProtoMember(2, Name = "worldList")] public List<World> worldList { get; } = new List<World>();
        [ProtoMember(3, Name = "eventLevelList")] public List<World.Map.Chapter.Level> eventLevelList { get; } = new List<World.Map.Chapter.Level>();
        [ProtoMember(4, Name = "eventIconList")] public List<EventIcon> eventIconList { get; } = new List<EventIcon>();
        [ProtoMember(5, Name = "levelSoundList")] public List<LevelSound> levelSoundList { get; } = new List<LevelSound>();
        [ProtoMember(6, Name = "stageTime")] public float stageTime { get; set; }
        [ProtoMember(7, Name = "staminaLimit")] public int staminaLimit { get; set; }
        [ProtoMember(8, Name = "stagePlayerPhasePara")] public float stagePlayerPhasePara { get; set; }
        [ProtoMember(9, Name = "stageEnemyPhasePara")] public float stageEnemyPhasePara { get; set; }

        /// <summary>A gacha drop group. No script reads its fields.</summary>
        [ProtoContract(Name = "DropGroup")]
        public class DropGroup
        {
        }

        [ProtoContract(Name = "EventIcon")]
        public class EventIcon
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "imageID")] public int imageID { get; set; }
            [ProtoMember(3, Name = "description")] public string description { get; set; } = string.Empty;
        }

        /// <summary>A level's music: the sound file and the delay before it starts.</summary>
        [ProtoContract(Name = "LevelSound")]
        public class LevelSound
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "filename")] public string filename { get; set; } = string.Empty;
            [ProtoMember(3, Name = "delay")] public float delay { get; set; }
        }

        [ProtoContract(Name = "World")]
        public class World
        {
            [ProtoMember(1, Name = "id")] public int id { get; set; }
            [ProtoMember(2, Name = "mapList")] public List<Map> mapList { get; } = new List<Map>();

            /// <summary>What opens a chapter's difficulty diff: amounts of keys by key type.</summary>
            [ProtoContract(Name = "ChapterUnlock")]
            public class ChapterUnlock
            {
                [ProtoMember(1, Name = "diff")] public int diff { get; set; }
                [ProtoMember(2, Name = "keyList")] public List<ChapterUnlockKey> keyList { get; } = new List<ChapterUnlockKey>();

                [ProtoContract(Name = "ChapterUnlockKey")]
                public class ChapterUnlockKey
                {
                    [ProtoMember(1, Name = "key")] public int key { get; set; }
                    [ProtoMember(2, Name = "amount")] public int amount { get; set; }
                }
            }

            /// <summary>A gacha chest's drop. No script reads its fields.</summary>
            [ProtoContract(Name = "StageDrop")]
            public class StageDrop
            {
            }

            [ProtoContract(Name = "Map")]
            public class Map
            {
                [ProtoMember(1, Name = "id")] public int id { get; set; }
                [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
                [ProtoMember(3, Name = "mapImageID")] public int mapImageID { get; set; }
                [ProtoMember(4, Name = "chapterList")] public List<Chapter> chapterList { get; } = new List<Chapter>();

                /// <summary>A chapter icon on the map at x, y, with the path drawn to it.</summary>
                [ProtoContract(Name = "Chapter")]
                public class Chapter
                {
                    [ProtoMember(1, Name = "id")] public int id { get; set; }
                    [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
                    [ProtoMember(3, Name = "imageID")] public int imageID { get; set; }
                    [ProtoMember(4, Name = "x")] public float x { get; set; }
                    [ProtoMember(5, Name = "y")] public float y { get; set; }
                    [ProtoMember(6, Name = "path")] public List<PathPoint> path { get; } = new List<PathPoint>();
                    [ProtoMember(7, Name = "levelList")] public List<Level> levelList { get; } = new List<Level>();
                    [ProtoMember(8, Name = "unlockList")] public List<ChapterUnlock> unlockList { get; } = new List<ChapterUnlock>();

                    [ProtoContract(Name = "PathPoint")]
                    public class PathPoint
                    {
                        [ProtoMember(1, Name = "x")] public float x { get; set; }
                        [ProtoMember(2, Name = "y")] public float y { get; set; }
                    }

                    /// <summary>
                    /// A level, played at one of its stages (one per difficulty). formulaPrefix picks
                    /// the config formulas of its costs; bannerStyle 1 normal, 2 boss, 3 bannerImage.
                    /// </summary>
                    [ProtoContract(Name = "Level")]
                    public class Level
                    {
                        [ProtoMember(1, Name = "id")] public int id { get; set; }
                        [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
                        [ProtoMember(3, Name = "formulaPrefix")] public string formulaPrefix { get; set; } = string.Empty;
                        [ProtoMember(4, Name = "isBossLevel")] public bool isBossLevel { get; set; }
                        [ProtoMember(5, Name = "isMapBossLevel")] public bool isMapBossLevel { get; set; }
                        [ProtoMember(6, Name = "levelSoundID")] public int levelSoundID { get; set; }
                        [ProtoMember(7, Name = "bannerStyle")] public int bannerStyle { get; set; }
                        [ProtoMember(8, Name = "bannerImage")] public int bannerImage { get; set; }
                        [ProtoMember(9, Name = "eventIconID")] public int eventIconID { get; set; }
                        [ProtoMember(10, Name = "schedule")] public TimeSchedule schedule { get; set; }
                        [ProtoMember(11, Name = "stageList")] public List<Stage> stageList { get; } = new List<Stage>();

                        /// <summary>
                        /// One difficulty of a level. A negative cost is computed from the config
                        /// formulas; a negative time or phase value takes the world's. Clearing it
                        /// gives a key of type unlockKey (1 or 2).
                        /// </summary>
                        [ProtoContract(Name = "Stage")]
                        public class Stage
                        {
                            [ProtoMember(1, Name = "stageID")] public int stageID { get; set; }
                            [ProtoMember(2, Name = "diff")] public int diff { get; set; }
                            [ProtoMember(3, Name = "costStamina")] public int costStamina { get; set; }
                            [ProtoMember(4, Name = "costGold")] public int costGold { get; set; }
                            [ProtoMember(5, Name = "costCrystal")] public int costCrystal { get; set; }
                            [ProtoMember(6, Name = "staminaLimit")] public bool staminaLimit { get; set; }
                            [ProtoMember(7, Name = "stageTime")] public float stageTime { get; set; }
                            [ProtoMember(8, Name = "stagePlayerPhasePara")] public float stagePlayerPhasePara { get; set; }
                            [ProtoMember(9, Name = "stageEnemyPhasePara")] public float stageEnemyPhasePara { get; set; }
                            [ProtoMember(10, Name = "recommendedLevel")] public int recommendedLevel { get; set; }
                            [ProtoMember(11, Name = "recommendedRank")] public int recommendedRank { get; set; }
                            [ProtoMember(12, Name = "rewardItems")] public List<StageReward> rewardItems { get; } = new List<StageReward>();
                            [ProtoMember(13, Name = "opportunityItems")] public List<StageReward> opportunityItems { get; } = new List<StageReward>();
                            [ProtoMember(14, Name = "unlockKey")] public int unlockKey { get; set; }

                            /// <summary>A reward a stage gives once (rewardItems) or may drop (opportunityItems).</summary>
                            [ProtoContract(Name = "StageReward")]
                            public class StageReward
                            {
                                [ProtoMember(1, Name = "item")] public RewardItem item { get; set; }
                                [ProtoMember(2, Name = "visible")] public bool visible { get; set; }
                            }
                        }
                    }
                }
            }
        }
    }
}
