/*
 * Loads sprites by name from a list of Resources folders and caches each one it finds.
 * LoadTextures must supply the folders first. Initialize then resolves the fixed rank-frame and
 * stage-number tables through GetSprite. The table getters clamp their index instead of failing on
 * bad input. Colour lookups use static tables and need no loading.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Shared sprites by name. LoadTextures names the sprite folders (under PathConfig.SPRITES_PATH)
    /// to look in, in order; Initialize then fills the rank frame and number sprite tables.
    /// </summary>
    public class SpriteManager
    {
        public static readonly string CrystalSprite = "Crystal";
        public static readonly string GoldSprite = "Gold";
        public static readonly string GiftOpenedSprite = "GiftOpened";
        public static readonly string GiftUnopenedSprite = "GiftUnopened";
        public static readonly string MailOpenedSprite = "MailOpened";
        public static readonly string MailUnopenedSprite = "MailUnopened";
        public static readonly string MusicOnSprite = "MusicOn";
        public static readonly string MusicOffSprite = "MusicOff";
        public static readonly string SfxOnSprite = "SfxOn";
        public static readonly string SfxOffSprite = "SfxOff";
        public static readonly string FunctionBarBackSprite = "FunctionBarBack";
        public static readonly string FunctionBarBackGraySprite = "FunctionBarBackGray";
        public static readonly string FunctionBarBattleSprite = "FunctionBarBattle";
        public static readonly string FunctionBarBattleGraySprite = "FunctionBarBattleGray";
        public static readonly string FunctionBarConfirmSprite = "FunctionBarConfirm";
        public static readonly string FunctionBarConfirmGraySprite = "FunctionBarConfirmGray";
        public static readonly string FunctionBarContinueSprite = "FunctionBarContinue";
        public static readonly string FunctionBarContinueGraySprite = "FunctionBarContinueGray";
        public static readonly string FunctionBarWorldSprite = "FunctionBarWorld";
        public static readonly string FunctionBarWorldGraySprite = "FunctionBarWorldGray";

        /// <summary>
        /// Tints for stars 1 to 5 (UnitInfo.MaxRank) and for the hero classes by class type.
        /// </summary>
        private static readonly Color[] RankColors = { Color.white, new Color(0.4f, 0.9f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.8f, 0.4f, 1f), new Color(1f, 0.7f, 0.2f) };
        /// <summary>
        /// Indexed by the class type itself, not minus one, so types 0 to 5 get an entry; index 0
        /// is white, like any type outside the table.
        /// </summary>
        private static readonly Color[] ClassColors = { Color.white, new Color(1f, 0.4f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(0.4f, 0.9f, 0.4f), new Color(1f, 0.85f, 0.3f), new Color(0.8f, 0.4f, 1f) };
        /// <summary>
        /// Each stage-number table holds ten sprites, loaded under the suffixes 1 to 10.
        /// </summary>
        private const int MaxStageNumber = 10;
        private const int MaxComboNumber = 99;

        private static SpriteManager m_Instance;
        /// <summary>
        /// Created lazily on first access. Since this is a plain class, creating it loads nothing
        /// until LoadTextures and Initialize are called.
        /// </summary>
        public static SpriteManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new SpriteManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Search order for GetSprite: earlier folders take precedence, because lookup stops at the
        /// first hit.
        /// </summary>
        private List<string> m_Folders = new List<string>();
        /// <summary>
        /// Keyed by sprite name alone, so once a name is cached, folders added later cannot change
        /// which sprite it returns.
        /// </summary>
        private Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();
        private Sprite[] m_RankFrames = new Sprite[UnitInfo.MaxRank];
        private Sprite[] m_ClearedStageNumbers = new Sprite[MaxStageNumber];
        private Sprite[] m_UnclearedStageNumbers = new Sprite[MaxStageNumber];
        private Sprite[] m_UnlockedStageNumbers = new Sprite[MaxStageNumber];

        /// <summary>
        /// Adds the folders in the order given; a folder already named keeps its place.
        /// </summary>
        public void LoadTextures(List<string> folders)
        {
            foreach (string folder in folders)
            {
                if (!m_Folders.Contains(folder))
                {
                    m_Folders.Add(folder);
                }
            }
        }

        /// <summary>
        /// Needs LoadTextures to have run first; with no folders every slot stays null. The method
        /// returns true even when sprites are missing.
        /// </summary>
        public bool Initialize()
        {
            for (int i = 0; i < m_RankFrames.Length; ++i)
            {
                m_RankFrames[i] = GetSprite("RankFrame" + (i + 1));
            }
            for (int i = 0; i < MaxStageNumber; ++i)
            {
                m_ClearedStageNumbers[i] = GetSprite("StageNumberCleared" + (i + 1));
                m_UnclearedStageNumbers[i] = GetSprite("StageNumberUncleared" + (i + 1));
                m_UnlockedStageNumbers[i] = GetSprite("StageNumberLocked" + (i + 1));
            }
            return true;
        }

        /// <summary>
        /// The first folder holding a sprite of that name wins; the result is kept for later calls.
        /// Null when no folder has it.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            Sprite sprite = null;
            // An empty name returns null at once, and a cache hit returns the stored sprite
            // without touching Resources.
            if (string.IsNullOrEmpty(name) || m_Sprites.TryGetValue(name, out sprite))
            {
                return sprite;
            }
            for (int i = 0; i < m_Folders.Count && sprite == null; ++i)
            {
                sprite = Resources.Load<Sprite>(PathConfig.SPRITES_PATH + m_Folders[i] + "/" + name);
            }
            // A miss is not cached, so each later request for a missing name searches every folder
            // again.
            if (sprite != null)
            {
                m_Sprites[name] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// Stars are 1-based; out-of-range stars are clamped to the table.
        /// </summary>
        public Sprite GetRankFrameFromStar(int star)
        {
            // With star 0 the index is Clamp(-1, 0, n-1) = 0, giving the first frame; a star above
            // the table gives the last frame.
            return m_RankFrames[Mathf.Clamp(star - 1, 0, m_RankFrames.Length - 1)];
        }

        public Color GetRankColorFromStar(int star)
        {
            // RankColors has five entries, so star 7 maps to Clamp(6, 0, 4) = 4, the last tint.
            return RankColors[Mathf.Clamp(star - 1, 0, RankColors.Length - 1)];
        }

        public Color GetClassFrameColorFromClassType(int classType)
        {
            return (classType >= 0 && classType < ClassColors.Length) ? ClassColors[classType] : Color.white;
        }

        public Sprite GetComboNumberSprite(int number)
        {
            // Clamped to 0..99, so 150 loads "ComboNumber99" and -3 loads "ComboNumber0". The
            // sprite goes through the cache rather than a preloaded table.
            return GetSprite("ComboNumber" + Mathf.Clamp(number, 0, MaxComboNumber));
        }

        /// <summary>
        /// Stage numbers take the 0-based difficulty index.
        /// </summary>
        public Sprite GetClearedStageNumberSprite(int index)
        {
            // Index 12 clamps to 9, which holds the sprite loaded with suffix 10.
            return m_ClearedStageNumbers[Mathf.Clamp(index, 0, MaxStageNumber - 1)];
        }

        public Sprite GetUnclearedStageNumberSprite(int index)
        {
            return m_UnclearedStageNumbers[Mathf.Clamp(index, 0, MaxStageNumber - 1)];
        }

        public Sprite GetUnlockedStageNumberSprite(int index)
        {
            return m_UnlockedStageNumbers[Mathf.Clamp(index, 0, MaxStageNumber - 1)];
        }
    }
}
