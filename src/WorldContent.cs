/*
 * A tree of protobuf-net contracts: WorldContent holds World entries, and the nesting runs World,
 * Map, Chapter, Level, Stage and StageReward, with event levels reusing Level at the top. Each
 * member is a property over a private field and is identified on the wire by its ProtoMember
 * number, so renaming a property keeps data readable but changing a number does not. Lists have
 * only getters and are filled in place. Numeric and bool members carry DefaultValue, so a zero or
 * false is left off the wire and reads back as zero or false. Links between entries, such as
 * levelSoundID or eventIconID, are plain ints, not object references.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The world content (id 1, type 6): worlds, their maps, chapters, levels and stages, the event
    /// levels, and the world-wide defaults a stage falls back to when its own value is negative.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WorldContent")]
    public class WorldContent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net builds the object through this parameterless constructor, which runs the
        /// field initializers. Lists therefore exist and strings start as "" before any field is
        /// read.
        /// </summary>
        public WorldContent() {}

        private BaseContent _baseContent;
        /// <summary>
        /// This is the only member in the file marked IsRequired = true; every other field is
        /// optional or repeated. BaseContent is a nested message of its own.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }
        /// <summary>
        /// Each World is a length-delimited entry, appended in wire order when read. A list index
        /// therefore follows file order, not World.id.
        /// </summary>
        private readonly List<World> _worldList = new List<World>();
        [global::ProtoBuf.ProtoMember(2, Name=@"worldList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<World> worldList
        {
            get { return _worldList; }
        }
        /// <summary>
        /// Event levels reuse the chapter Level type, so each carries the same fields, its own
        /// stageList included, but sits outside any World or Chapter.
        /// </summary>
        private readonly List<World.Map.Chapter.Level> _eventLevelList = new List<World.Map.Chapter.Level>();
        [global::ProtoBuf.ProtoMember(3, Name=@"eventLevelList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<World.Map.Chapter.Level> eventLevelList
        {
            get { return _eventLevelList; }
        }
        /// <summary>
        /// EventIcon entries carry their own id, while Level.eventIconID is only an int, so any
        /// match between the two is by value.
        /// </summary>
        private readonly List<EventIcon> _eventIconList = new List<EventIcon>();
        [global::ProtoBuf.ProtoMember(4, Name=@"eventIconList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<EventIcon> eventIconList
        {
            get { return _eventIconList; }
        }
        /// <summary>
        /// Like eventIconList, these entries are reached only by comparing ids. Two entries with
        /// the same id both stay in the list, because nothing here removes duplicates.
        /// </summary>
        private readonly List<LevelSound> _levelSoundList = new List<LevelSound>();
        [global::ProtoBuf.ProtoMember(5, Name=@"levelSoundList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<LevelSound> levelSoundList
        {
            get { return _levelSoundList; }
        }
        private float _stageTime;
        /// <summary>
        /// FixedSize writes the float as four bytes. With its default of 0, a zero is not written,
        /// and an absent field reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"stageTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float stageTime
        {
            get { return _stageTime; }
            set { _stageTime = value; }
        }
        private int _staminaLimit;
        /// <summary>
        /// This world-level staminaLimit is an int, while Stage.staminaLimit is a bool with the
        /// same name. They are separate fields of separate messages, at tag 7 here and tag 6 in
        /// Stage.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"staminaLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int staminaLimit
        {
            get { return _staminaLimit; }
            set { _staminaLimit = value; }
        }
        private float _stagePlayerPhasePara;
        /// <summary>
        /// Tag 8 here and tag 8 in Stage do not clash, because tag numbers are scoped to their own
        /// message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stagePlayerPhasePara", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float stagePlayerPhasePara
        {
            get { return _stagePlayerPhasePara; }
            set { _stagePlayerPhasePara = value; }
        }
        private float _stageEnemyPhasePara;
        /// <summary>
        /// It mirrors Stage.stageEnemyPhasePara at the same tag number, with the same four-byte
        /// float encoding and a default of 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"stageEnemyPhasePara", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float stageEnemyPhasePara
        {
            get { return _stageEnemyPhasePara; }
            set { _stageEnemyPhasePara = value; }
        }

        /// <summary>A gacha drop group. No script reads its fields.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DropGroup")]
        public class DropGroup : global::ProtoBuf.IExtensible
        {
            public DropGroup() {}

            /// <summary>
            /// DropGroup declares no fields, so any content its entries carry on the wire is kept
            /// whole in this extension object.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EventIcon")]
        public class EventIcon : global::ProtoBuf.IExtensible
        {
            public EventIcon() {}

            /// <summary>
            /// Tag 1 holds the id that Level.eventIconID is compared against. It reads back as 0
            /// when absent.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// This is an int id, not an image; it reads back as 0 when the field is missing.
            /// </summary>
            private int _imageID;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"imageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int imageID
            {
                get { return _imageID; }
                set { _imageID = value; }
            }
            /// <summary>
            /// The "" initializer means a message without this field reads back with an empty
            /// description rather than null.
            /// </summary>
            private string _description = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string description
            {
                get { return _description; }
                set { _description = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>A level's music: the sound file and the delay before it starts.</summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelSound")]
        public class LevelSound : global::ProtoBuf.IExtensible
        {
            public LevelSound() {}

            /// <summary>
            /// Level.levelSoundID holds an int of the same kind. An entry with id 0 cannot be told
            /// apart from an entry whose id was never written.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// An absent name reads back as "" rather than null, because of the initializer.
            /// </summary>
            private string _filename = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"filename", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string filename
            {
                get { return _filename; }
                set { _filename = value; }
            }
            /// <summary>
            /// A four-byte float that reads back as 0 when absent.
            /// </summary>
            private float _delay;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"delay", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float delay
            {
                get { return _delay; }
                set { _delay = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"World")]
        public class World : global::ProtoBuf.IExtensible
        {
            public World() {}

            /// <summary>
            /// The id is a plain int with default 0; the list order in worldList does not depend on
            /// it.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Maps keep their wire order, and nothing here sorts them by id.
            /// </summary>
            private readonly List<Map> _mapList = new List<Map>();
            [global::ProtoBuf.ProtoMember(2, Name=@"mapList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<Map> mapList
            {
                get { return _mapList; }
            }

            /// <summary>What opens a chapter's difficulty diff: amounts of keys by key type.</summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChapterUnlock")]
            public class ChapterUnlock : global::ProtoBuf.IExtensible
            {
                public ChapterUnlock() {}

                /// <summary>
                /// An int at tag 1 that reads back as 0 when absent, so an entry that omits it
                /// cannot be told apart from one written with diff 0.
                /// </summary>
                private int _diff;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"diff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int diff
                {
                    get { return _diff; }
                    set { _diff = value; }
                }
                /// <summary>
                /// Several ChapterUnlockKey entries may be listed for one diff. Two entries with
                /// the same key stay separate, because the list does not merge them.
                /// </summary>
                private readonly List<ChapterUnlockKey> _keyList = new List<ChapterUnlockKey>();
                [global::ProtoBuf.ProtoMember(2, Name=@"keyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public List<ChapterUnlockKey> keyList
                {
                    get { return _keyList; }
                }

                [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChapterUnlockKey")]
                public class ChapterUnlockKey : global::ProtoBuf.IExtensible
                {
                    public ChapterUnlockKey() {}

                    /// <summary>
                    /// An int key type, 0 when absent.
                    /// </summary>
                    private int _key;
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValue(default(int))]
                    public int key
                    {
                        get { return _key; }
                        set { _key = value; }
                    }
                    /// <summary>
                    /// Also 0 when absent, so an entry that omits amount asks for none of that key.
                    /// </summary>
                    private int _amount;
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValue(default(int))]
                    public int amount
                    {
                        get { return _amount; }
                        set { _amount = value; }
                    }
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }

                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>A gacha chest's drop. No script reads its fields.</summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageDrop")]
            public class StageDrop : global::ProtoBuf.IExtensible
            {
                public StageDrop() {}

                /// <summary>
                /// StageDrop declares no fields, so everything its entries carry on the wire stays
                /// in this extension object.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Map")]
            public class Map : global::ProtoBuf.IExtensible
            {
                public Map() {}

                /// <summary>
                /// An int at tag 1 with default 0, like every other id in this tree.
                /// </summary>
                private int _id;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int id
                {
                    get { return _id; }
                    set { _id = value; }
                }
                /// <summary>
                /// An absent name reads back as "", not null.
                /// </summary>
                private string _name = "";
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }
                /// <summary>
                /// This is an int id for an image, not the image itself.
                /// </summary>
                private int _mapImageID;
                [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mapImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int mapImageID
                {
                    get { return _mapImageID; }
                    set { _mapImageID = value; }
                }
                /// <summary>
                /// Chapters keep their wire order, and nothing here keys them by id.
                /// </summary>
                private readonly List<Chapter> _chapterList = new List<Chapter>();
                [global::ProtoBuf.ProtoMember(4, Name=@"chapterList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public List<Chapter> chapterList
                {
                    get { return _chapterList; }
                }

                /// <summary>A chapter icon on the map at x, y, with the path drawn to it.</summary>
                [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Chapter")]
                public class Chapter : global::ProtoBuf.IExtensible
                {
                    public Chapter() {}

                    private int _id;
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValue(default(int))]
                    public int id
                    {
                        get { return _id; }
                        set { _id = value; }
                    }
                    private string _name = "";
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public string name
                    {
                        get { return _name; }
                        set { _name = value; }
                    }
                    private int _imageID;
                    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"imageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                    [global::System.ComponentModel.DefaultValue(default(int))]
                    public int imageID
                    {
                        get { return _imageID; }
                        set { _imageID = value; }
                    }
                    /// <summary>
                    /// x and y are four-byte floats that default to 0, so a chapter with neither
                    /// written sits at 0, 0.
                    /// </summary>
                    private float _x;
                    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                    [global::System.ComponentModel.DefaultValue(default(float))]
                    public float x
                    {
                        get { return _x; }
                        set { _x = value; }
                    }
                    private float _y;
                    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                    [global::System.ComponentModel.DefaultValue(default(float))]
                    public float y
                    {
                        get { return _y; }
                        set { _y = value; }
                    }
                    /// <summary>
                    /// PathPoint entries carry no index, so their wire order is the only sequence
                    /// the path has.
                    /// </summary>
                    private readonly List<PathPoint> _path = new List<PathPoint>();
                    [global::ProtoBuf.ProtoMember(6, Name=@"path", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public List<PathPoint> path
                    {
                        get { return _path; }
                    }
                    /// <summary>
                    /// Levels are appended in wire order. Nothing here prevents two levels with the
                    /// same id.
                    /// </summary>
                    private readonly List<Level> _levelList = new List<Level>();
                    [global::ProtoBuf.ProtoMember(7, Name=@"levelList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public List<Level> levelList
                    {
                        get { return _levelList; }
                    }
                    /// <summary>
                    /// Each ChapterUnlock holds one diff and its key list. Several entries for the
                    /// same diff are kept side by side.
                    /// </summary>
                    private readonly List<ChapterUnlock> _unlockList = new List<ChapterUnlock>();
                    [global::ProtoBuf.ProtoMember(8, Name=@"unlockList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public List<ChapterUnlock> unlockList
                    {
                        get { return _unlockList; }
                    }

                    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PathPoint")]
                    public class PathPoint : global::ProtoBuf.IExtensible
                    {
                        public PathPoint() {}

                        /// <summary>
                        /// Like the chapter's own x and y, each point is two four-byte floats
                        /// defaulting to 0.
                        /// </summary>
                        private float _x;
                        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                        [global::System.ComponentModel.DefaultValue(default(float))]
                        public float x
                        {
                            get { return _x; }
                            set { _x = value; }
                        }
                        private float _y;
                        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                        [global::System.ComponentModel.DefaultValue(default(float))]
                        public float y
                        {
                            get { return _y; }
                            set { _y = value; }
                        }
                        private global::ProtoBuf.IExtension extensionObject;
                        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                    }

                    /// <summary>
                    /// A level, played at one of its stages (one per difficulty). formulaPrefix picks
                    /// the config formulas of its costs; bannerStyle 1 normal, 2 boss, 3 bannerImage.
                    /// </summary>
                    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Level")]
                    public class Level : global::ProtoBuf.IExtensible
                    {
                        public Level() {}

                        /// <summary>
                        /// Event levels in eventLevelList use this same id field. Their ids are not
                        /// kept apart from chapter level ids by the type.
                        /// </summary>
                        private int _id;
                        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        [global::System.ComponentModel.DefaultValue(default(int))]
                        public int id
                        {
                            get { return _id; }
                            set { _id = value; }
                        }
                        private string _name = "";
                        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        public string name
                        {
                            get { return _name; }
                            set { _name = value; }
                        }
                        /// <summary>
                        /// This is a plain string that reads back as "" when absent; nothing here
                        /// checks its contents.
                        /// </summary>
                        private string _formulaPrefix = "";
                        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"formulaPrefix", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        public string formulaPrefix
                        {
                            get { return _formulaPrefix; }
                            set { _formulaPrefix = value; }
                        }
                        /// <summary>
                        /// isBossLevel and isMapBossLevel are separate flags, and nothing in the
                        /// type stops both being true.
                        /// </summary>
                        private bool _isBossLevel;
                        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isBossLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        [global::System.ComponentModel.DefaultValue(default(bool))]
                        public bool isBossLevel
                        {
                            get { return _isBossLevel; }
                            set { _isBossLevel = value; }
                        }
                        private bool _isMapBossLevel;
                        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isMapBossLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        [global::System.ComponentModel.DefaultValue(default(bool))]
                        public bool isMapBossLevel
                        {
                            get { return _isMapBossLevel; }
                            set { _isMapBossLevel = value; }
                        }
                        /// <summary>
                        /// An int compared by value against LevelSound.id; it reads back as 0 when
                        /// absent.
                        /// </summary>
                        private int _levelSoundID;
                        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"levelSoundID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        [global::System.ComponentModel.DefaultValue(default(int))]
                        public int levelSoundID
                        {
                            get { return _levelSoundID; }
                            set { _levelSoundID = value; }
                        }
                        /// <summary>
                        /// A plain int, so values outside the styles in the Level summary are read
                        /// without complaint.
                        /// </summary>
                        private int _bannerStyle;
                        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bannerStyle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        [global::System.ComponentModel.DefaultValue(default(int))]
                        public int bannerStyle
                        {
                            get { return _bannerStyle; }
                            set { _bannerStyle = value; }
                        }
                        /// <summary>
                        /// An int that reads back as 0 when absent.
                        /// </summary>
                        private int _bannerImage;
                        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"bannerImage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        [global::System.ComponentModel.DefaultValue(default(int))]
                        public int bannerImage
                        {
                            get { return _bannerImage; }
                            set { _bannerImage = value; }
                        }
                        /// <summary>
                        /// Compared by value against EventIcon.id; it reads back as 0 when absent.
                        /// </summary>
                        private int _eventIconID;
                        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"eventIconID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                        [global::System.ComponentModel.DefaultValue(default(int))]
                        public int eventIconID
                        {
                            get { return _eventIconID; }
                            set { _eventIconID = value; }
                        }
                        /// <summary>
                        /// A nested TimeSchedule message that is left null when absent, so readers
                        /// need a null check before using it.
                        /// </summary>
                        private TimeSchedule _schedule = null;
                        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"schedule", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        [global::System.ComponentModel.DefaultValue(null)]
                        public TimeSchedule schedule
                        {
                            get { return _schedule; }
                            set { _schedule = value; }
                        }
                        /// <summary>
                        /// Stages keep their wire order. Nothing here prevents two stages with the
                        /// same diff.
                        /// </summary>
                        private readonly List<Stage> _stageList = new List<Stage>();
                        [global::ProtoBuf.ProtoMember(11, Name=@"stageList", DataFormat = global::ProtoBuf.DataFormat.Default)]
                        public List<Stage> stageList
                        {
                            get { return _stageList; }
                        }

                        /// <summary>
                        /// One difficulty of a level. A negative cost is computed from the config
                        /// formulas; a negative time or phase value takes the world's. Clearing it
                        /// gives a key of type unlockKey (1 or 2).
                        /// </summary>
                        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Stage")]
                        public class Stage : global::ProtoBuf.IExtensible
                        {
                            public Stage() {}

                            /// <summary>
                            /// An int at tag 1 that reads back as 0 when absent.
                            /// </summary>
                            private int _stageID;
                            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"stageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int stageID
                            {
                                get { return _stageID; }
                                set { _stageID = value; }
                            }
                            /// <summary>
                            /// This diff is an int like ChapterUnlock.diff. The type itself makes
                            /// no link between them.
                            /// </summary>
                            private int _diff;
                            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"diff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int diff
                            {
                                get { return _diff; }
                                set { _diff = value; }
                            }
                            /// <summary>
                            /// TwosComplement writes a plain varint, so the negative costs the
                            /// Stage summary allows take ten bytes each on the wire. A cost of 0 is
                            /// not written at all.
                            /// </summary>
                            private int _costStamina;
                            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int costStamina
                            {
                                get { return _costStamina; }
                                set { _costStamina = value; }
                            }
                            /// <summary>
                            /// The same encoding as costStamina: a negative value takes ten bytes,
                            /// and 0 is left off the wire.
                            /// </summary>
                            private int _costGold;
                            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"costGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int costGold
                            {
                                get { return _costGold; }
                                set { _costGold = value; }
                            }
                            /// <summary>
                            /// The same encoding again; a missing field reads back as 0.
                            /// </summary>
                            private int _costCrystal;
                            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"costCrystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int costCrystal
                            {
                                get { return _costCrystal; }
                                set { _costCrystal = value; }
                            }
                            /// <summary>
                            /// A bool here, unlike the int staminaLimit on WorldContent; it reads
                            /// back as false when absent.
                            /// </summary>
                            private bool _staminaLimit;
                            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"staminaLimit", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            [global::System.ComponentModel.DefaultValue(default(bool))]
                            public bool staminaLimit
                            {
                                get { return _staminaLimit; }
                                set { _staminaLimit = value; }
                            }
                            /// <summary>
                            /// Tag 7 here but tag 6 on WorldContent. Each message numbers its own
                            /// fields.
                            /// </summary>
                            private float _stageTime;
                            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"stageTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                            [global::System.ComponentModel.DefaultValue(default(float))]
                            public float stageTime
                            {
                                get { return _stageTime; }
                                set { _stageTime = value; }
                            }
                            /// <summary>
                            /// A four-byte float; a missing field reads back as 0, which is not
                            /// negative.
                            /// </summary>
                            private float _stagePlayerPhasePara;
                            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stagePlayerPhasePara", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                            [global::System.ComponentModel.DefaultValue(default(float))]
                            public float stagePlayerPhasePara
                            {
                                get { return _stagePlayerPhasePara; }
                                set { _stagePlayerPhasePara = value; }
                            }
                            /// <summary>
                            /// A four-byte float with default 0, like stagePlayerPhasePara above.
                            /// </summary>
                            private float _stageEnemyPhasePara;
                            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"stageEnemyPhasePara", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
                            [global::System.ComponentModel.DefaultValue(default(float))]
                            public float stageEnemyPhasePara
                            {
                                get { return _stageEnemyPhasePara; }
                                set { _stageEnemyPhasePara = value; }
                            }
                            /// <summary>
                            /// An int that reads back as 0 when absent.
                            /// </summary>
                            private int _recommendedLevel;
                            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"recommendedLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int recommendedLevel
                            {
                                get { return _recommendedLevel; }
                                set { _recommendedLevel = value; }
                            }
                            /// <summary>
                            /// An int that reads back as 0 when absent.
                            /// </summary>
                            private int _recommendedRank;
                            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"recommendedRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int recommendedRank
                            {
                                get { return _recommendedRank; }
                                set { _recommendedRank = value; }
                            }
                            /// <summary>
                            /// rewardItems and opportunityItems share the StageReward type and
                            /// differ only by tag, 12 and 13.
                            /// </summary>
                            private readonly List<StageReward> _rewardItems = new List<StageReward>();
                            [global::ProtoBuf.ProtoMember(12, Name=@"rewardItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            public List<StageReward> rewardItems
                            {
                                get { return _rewardItems; }
                            }
                            /// <summary>
                            /// Entries are appended in wire order, and the same reward may appear
                            /// in both lists.
                            /// </summary>
                            private readonly List<StageReward> _opportunityItems = new List<StageReward>();
                            [global::ProtoBuf.ProtoMember(13, Name=@"opportunityItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
                            public List<StageReward> opportunityItems
                            {
                                get { return _opportunityItems; }
                            }
                            /// <summary>
                            /// An int that reads back as 0 when absent.
                            /// </summary>
                            private int _unlockKey;
                            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"unlockKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                            [global::System.ComponentModel.DefaultValue(default(int))]
                            public int unlockKey
                            {
                                get { return _unlockKey; }
                                set { _unlockKey = value; }
                            }

                            /// <summary>A reward a stage gives once (rewardItems) or may drop (opportunityItems).</summary>
                            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StageReward")]
                            public class StageReward : global::ProtoBuf.IExtensible
                            {
                                public StageReward() {}

                                /// <summary>
                                /// A nested RewardItem message, null when absent, so readers must
                                /// check it before use.
                                /// </summary>
                                private RewardItem _item = null;
                                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
                                [global::System.ComponentModel.DefaultValue(null)]
                                public RewardItem item
                                {
                                    get { return _item; }
                                    set { _item = value; }
                                }
                                /// <summary>
                                /// This reads back as false whenever the field is missing from the
                                /// wire.
                                /// </summary>
                                private bool _visible;
                                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"visible", DataFormat = global::ProtoBuf.DataFormat.Default)]
                                [global::System.ComponentModel.DefaultValue(default(bool))]
                                public bool visible
                                {
                                    get { return _visible; }
                                    set { _visible = value; }
                                }
                                /// <summary>
                                /// These members implement IExtensible explicitly, so they are
                                /// reached only through that interface. protobuf-net uses them to
                                /// keep fields this class does not declare.
                                /// </summary>
                                private global::ProtoBuf.IExtension extensionObject;
                                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                            }

                            /// <summary>
                            /// With createIfMissing false, the call returns the stored extension
                            /// object, which stays null until an unknown field has been read.
                            /// </summary>
                            private global::ProtoBuf.IExtension extensionObject;
                            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                        }

                        /// <summary>
                        /// The same unknown-field storage as the other classes; each Level holds
                        /// its own, separate from its stages.
                        /// </summary>
                        private global::ProtoBuf.IExtension extensionObject;
                        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                    }

                    /// <summary>
                    /// Chapter's unknown fields are kept here, apart from those of its levels and
                    /// path points.
                    /// </summary>
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }

                /// <summary>
                /// Map keeps its own unknown fields here, just as each nested message does.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// World's unknown-field storage, held separately from its maps.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The top message's unknown fields are kept here, so fields this class does not declare
        /// survive a read followed by a write.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
