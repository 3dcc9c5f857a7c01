/*
 * Holds the selected language and a key-to-text table for it, built from a LocalizationContent.
 * The singleton restores the language from PlayerPrefs, or from the system language, on first
 * access. Load picks the matching column in the content, falling back to en-us, fills the table,
 * and optionally rewrites values through SymbolConvert. It then loads SSFontManager from the same
 * content, and SSFontManager reads CurrentLanguage back to pick the same column. Lookups pass each
 * hit through the optional BuildString hook, and setting CurrentLanguage also updates the
 * announcement language and persists the choice.
 */
using System;
using System.Text;
using System.Collections.Generic;
using GalriVo.Utility;
using UnityEngine;
using System.Xml.Serialization;

namespace GalriVo.Inverse
{
    public class SSLocalization
    {
        /// <summary>
        /// 語系設定.
        /// </summary>
        public class LocaleConfig
        {
            /// <summary>
            /// 語系的ID.
            /// </summary>
            public int ID;

            /// <summary>
            /// 語系的 locale，與 key 值之 language 欄位設定一致.
            /// </summary>
            public string Locale;

            /// <summary>
            /// 語系敘述.
            /// </summary>
            public string Description;

            public LocaleConfig(int id, string locale, string description)
            {
                ID = id;
                Locale = locale;
                Description = description;
            }
        }

        private static SSLocalization m_Instance;

        /// <summary>
        /// Set by LoadFromPlayerPreference during the first Instance access, and overwritten with
        /// en-us when Load has to fall back.
        /// </summary>
        private string m_CurrentLanguage = null;

        private Dictionary<string, string> m_LocDB = new Dictionary<string, string>();

        private readonly string m_DefaultLanguage = "en-us";
        private readonly string m_Unknown = "Unknown";
        /// <summary>
        /// Column index into each row's values list, fixed by the most recent successful language
        /// match in Load.
        /// </summary>
        private int m_LanguageIndex;

        private string[] m_KeyArray;
        public string[] Keys
        {
            get { return m_KeyArray; }
        }

        /// <summary>
        /// Locale strings match those returned by GetSystemLocale and handled by
        /// SetAnnouncementLanguage.
        /// </summary>
        protected List<LocaleConfig> m_LocaleConfigList = new List<LocaleConfig>()
        {
            new LocaleConfig(1, "en-us", "English"),
            new LocaleConfig(2, "zh-tw", "繁體中文"),
            new LocaleConfig(3, "ja-jp", "日文"),
        };

        public List<LocaleConfig> LocaleConfigList
        {
            get { return m_LocaleConfigList; }
        }

        #region --- [ override string method ] ---

        public delegate string BuildStringDelegate(string inputString);

        /// <summary>
        /// Optional hook applied to every value returned by GetString and TryGetString; the stored
        /// text is left unchanged.
        /// </summary>
        public BuildStringDelegate BuildString;

        #endregion

        #region --- [ symbol convert ] ---

        public delegate bool SymbolConvertDelegate(string inputString, out string outputString);

        /// <summary>
        /// Optional converter run once per value during Load; when it returns true, its output
        /// permanently replaces the stored value.
        /// </summary>
        public SymbolConvertDelegate SymbolConvert;

        #endregion

        #region --- [ SINGLETON ] ---

        private SSLocalization()
        {
        }

        public static SSLocalization Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Restoring the saved language right after construction means CurrentLanguage
                    // is already set before any Load call.
                    m_Instance = new SSLocalization();
                    if (m_Instance != null)
                        m_Instance.LoadFromPlayerPreference();
                }
                return m_Instance;
            }
        }
        #endregion

        public string CurrentLanguage
        {
            get
            {
                return m_CurrentLanguage;
            }
            set
            {
                // Any string is accepted. The loaded texts are not reloaded, so Load must be
                // called again for the new language to take effect.
                m_CurrentLanguage = value;
                SetAnnouncementLanguage();

                SaveToPlayerPreference();
            }
        }

        public void LoadFromPlayerPreference()
        {
            // A saved choice takes priority over the device language.
            if (PlayerPrefs.HasKey("CurrentLanguage"))
            {
                m_CurrentLanguage = PlayerPrefs.GetString("CurrentLanguage");
            }
            else
            {
                m_CurrentLanguage = GetSystemLocale();
            }
            SetAnnouncementLanguage();
        }

        private void SetAnnouncementLanguage()
        {
            // Locales outside these three leave the announcement language unchanged.
            switch (m_CurrentLanguage)
            {
                case "zh-tw":
                    Announcement.Setting.Language = AnnouncementSetting.AnnounceLanguage.Chinese;
                    break;
                case "en-us":
                    Announcement.Setting.Language = AnnouncementSetting.AnnounceLanguage.English;
                    break;
                case "ja-jp":
                    Announcement.Setting.Language = AnnouncementSetting.AnnounceLanguage.Japanese;
                    break;
            }
        }

        public void SaveToPlayerPreference()
        {
            PlayerPrefs.SetString("CurrentLanguage", m_CurrentLanguage);
        }

        public string GetLocale()
        {
            // An empty language is filled from the system language here but not saved to
            // PlayerPrefs.
            if (string.IsNullOrEmpty(m_CurrentLanguage))
            {
                m_CurrentLanguage = GetSystemLocale();
            }
            return m_CurrentLanguage;
        }

        public string GetCurrentLocaleDescription()
        {
            // Matches the first config whose Locale is contained in the current language. A null
            // or empty language is treated as en-us, giving "English", and no match gives
            // "Unknown".
            string locale = string.IsNullOrEmpty(m_CurrentLanguage) ? m_DefaultLanguage : m_CurrentLanguage;
            if (m_LocaleConfigList != null)
            {
                for (int i = 0; i < m_LocaleConfigList.Count; i++)
                {
                    if (locale.Contains(m_LocaleConfigList[i].Locale))
                    {
                        return m_LocaleConfigList[i].Description;
                    }
                }
            }
            return m_Unknown;
        }

        protected string GetSystemLocale()
        {
            SystemLanguage sysLang = Application.systemLanguage;
            Debug.Log(sysLang);
            // All three Chinese variants map to zh-tw, Japanese maps to ja-jp, and every other
            // language maps to en-us.
            switch (sysLang)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "zh-tw";
                case SystemLanguage.Japanese:
                    return "ja-jp";
                default:
                    return "en-us";
            }
        }

        /// <summary>
        /// Loads this instance. Using content manager.
        /// </summary>
        /// <returns><c>true</c>, if load was successful, <c>false</c> otherwise.</returns>
        public bool Load()
        {
            return Load(ContentManager.Instance.GetLocalizationContent());
        }

        public bool Load(LocalizationContent content)
        {
            // Make sure the current language is set
            GetLocale();

            if (content != null)
            {
                /// Get language list index
                List<string> languageList = content.languages;
                int langNum = languageList.FindIndex(
                    delegate(string language)
                    {
                        // Picks the first content language whose name contains the current locale.
                        return language.Contains(m_CurrentLanguage);
                    }
                    );
                if (langNum != -1)
                {
                    // found & use current locale
                    m_LanguageIndex = langNum;
                }
                else
                {
                    // no locale found & use default locale
                    langNum = languageList.FindIndex(
                        delegate(string language)
                        {
                            return language.Contains(m_DefaultLanguage);
                        }
                        );
                    if (langNum != -1)
                    {
                        // found & use current locale
                        m_LanguageIndex = langNum;
                        // The fallback switches the in-memory language to en-us without saving it
                        // or updating the announcement language, so SSFontManager.Load below
                        // matches the same en-us column.
                        m_CurrentLanguage = m_DefaultLanguage;
                    }
                    else
                    {
                        // no locale found & break
                        return false;
                    }
                }

                /// Preallocate dictionary space
                int totalCount = 0;
                // Capacity is the total row count across all sheets; duplicate or short rows make
                // the final count smaller.
                foreach (var item in content.locData)
                {
                    totalCount += item.sheet.Count;
                }
                m_LocDB = new Dictionary<string, string>(totalCount);

                /// Fill the dictionary
                foreach (var item in content.locData)
                {
                    foreach (var dataSheet in item.sheet)
                    {
                        // Rows with no value at the chosen column are skipped with a warning. For
                        // a duplicate id, the first row wins and later ones are only logged.
                        if (dataSheet.values.Count > m_LanguageIndex)
                        {
                            if (!m_LocDB.ContainsKey(dataSheet.id))
                            {
                                if (dataSheet.values.Count > m_LanguageIndex)
                                {
                                    m_LocDB.Add(dataSheet.id, dataSheet.values[m_LanguageIndex]);
                                }
                            }
                            else
                            {
                                Debug.LogWarning(string.Format("Key conflict id: {0} : {1}", dataSheet.id, dataSheet.values[m_LanguageIndex]));
                            }
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("Key id: {0} : lang index {1} not found", dataSheet.id, m_LanguageIndex));
                        }
                    }
                }

                /// Build key list
                m_KeyArray = new string[m_LocDB.Count];
                // Taken before symbol conversion, which changes only values, so the key list stays
                // accurate.
                m_LocDB.Keys.CopyTo(m_KeyArray, 0);

                /// Special Symbol Conversion
                if (SymbolConvert != null)
                {
                    /// first, create a collection of possible conversion
                    Dictionary<string, string> convertActionDB = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> kvp in m_LocDB)
                    {
                        string outstr;
                        if (SymbolConvert.Invoke(kvp.Value, out outstr))
                        {
                            convertActionDB.Add(kvp.Key, outstr);
                        }
                    }

                    /// now do the conversion
                    foreach (KeyValuePair<string, string> kvp in convertActionDB)
                    {
                        m_LocDB[kvp.Key] = kvp.Value;
                        Debug.Log("Applying loc: " + kvp.Value);
                    }
                }

                /// Load Font manager as well
                SSFontManager.Load(content);
            }


            // Also reached when content is null, in which case nothing was loaded.
            return true;
        }

        /// <summary>
        /// A hit returns the stored text passed through BuildString when it is set. A null, empty
        /// or unknown key returns "Fix me: " followed by the key.
        /// </summary>
        public string GetString(string key)
        {
            string ret = string.Empty;
            if (ContainsString(key))
            {
                ret = m_LocDB[key];
                if (BuildString != null)
                {
                    return BuildString(ret);
                }

                return ret;
            }

            return "Fix me: " + key;
        }

        public bool ContainsString(string key)
        {
            return !string.IsNullOrEmpty(key) && m_LocDB.ContainsKey(key);
        }

        public bool TryGetString(string key, out string result)
        {
            // On a miss, result is left empty rather than null.
            result = string.Empty;

            if (ContainsString(key))
            {
                if (BuildString != null)
                {
                    result = BuildString(m_LocDB[key]);
                }
                else
                {
                    result = m_LocDB[key];
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get Locale ID by locale string.
        /// </summary>
        /// <param name="locale"></param>
        /// <returns></returns>
        public int GetIDByLocale(string locale)
        {
            if (!string.IsNullOrEmpty(locale))
            {
                for (int i = 0; i < m_LocaleConfigList.Count; i++)
                {
                    if (m_LocaleConfigList[i].Locale.Equals(locale))
                    {
                        return m_LocaleConfigList[i].ID;
                    }
                }
            }

            return 0;
        }
    }
}
