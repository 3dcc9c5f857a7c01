/*
 * Keeps a static map from font keys to font resource names for the current language, filled from
 * the same LocalizationContent that SSLocalization loads. Initialize must run first so that the
 * built-in Arial font exists as the fallback; until then the fallback is null. GetFont loads the
 * mapped font from Resources and returns that fallback whenever a key is empty, unknown or fails
 * to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class SSFontManager
    {
        /// <summary>
        /// Keys are font row ids; values are file names under Resources/Fonts for the selected
        /// language column.
        /// </summary>
        private static Dictionary<string, string> m_FontDB = new Dictionary<string, string>();
        private static string m_DefaultFontName = "Arial";
        /// <summary>
        /// Stays null until a Load leaves at least one entry in the map.
        /// </summary>
        private static string[] m_KeyArray;
        private static Font m_DefaultFont;

        public static string[] Keys
        {
            get { return m_KeyArray; }
        }

        public static void Initialize()
        {
            m_DefaultFont = Resources.GetBuiltinResource<Font>(string.Format("{0}.ttf", m_DefaultFontName));
        }

        /// <summary>
        /// The language column is the first entry of content.languages that contains
        /// SSLocalization.Instance.CurrentLanguage. For example, with languages ["zh-tw", "en-us"]
        /// and current "en-us", column 1 is used. With no match the method returns false and keeps
        /// the previous map. Duplicate font ids make Add throw, and every row needs a value at that
        /// column. A null content skips loading and still returns true.
        /// </summary>
        public static bool Load(LocalizationContent content)
        {
            if (content != null)
            {
                /// Get language list index
                List<string> languageList = content.languages;
                int langIndex = -1;
                int langNum = languageList.FindIndex(
                                                    delegate(string language)
                                                    {
                                                        return language.Contains(SSLocalization.Instance.CurrentLanguage);
                                                    }
                                                   );
                if (langNum != -1)
                {
                    // found & use current locale
                    langIndex = langNum;
                }
                else
                {
                    // no locale found & break
                    return false;
                }

                int totalCount = content.fonts.Count;
                m_FontDB = new Dictionary<string, string>(totalCount);

                for (int i = 0; i < content.fonts.Count; i++)
                {
                    m_FontDB.Add(content.fonts[i].id, content.fonts[i].values[langIndex]);
                }

            }

            /// Build key list
            if (m_FontDB.Keys.Count > 0)
            {
                // Rebuilt only when the map is non-empty, so an empty load leaves the previous key
                // array in place.
                m_KeyArray = new string[m_FontDB.Keys.Count];
                m_FontDB.Keys.CopyTo(m_KeyArray, 0);
            }

            return true;
        }

        public static Font GetFont(string key)
        {
            // if key is null or empty, return default font
            if (!string.IsNullOrEmpty(key))
            {
                // A key equal to the default font name also takes the warning branch, even though
                // the default font is then returned normally.
                if (!key.Equals(m_DefaultFontName) && ContainsFont(key))
                {
                    Font font = Resources.Load<Font>(string.Format("Fonts/{0}" , m_FontDB[key]));
                    if (null != font)
                    {
                        return font;
                    }
                }
                else
                {
                    Debug.LogWarning("Couldn't get the font: " +  key);
                }
            }

            // otherwise, return default font
            return m_DefaultFont;
        }
        public static bool ContainsFont(string key)
        {
            // Passing a null key makes ContainsKey throw ArgumentNullException; GetFont guards
            // against this, but TryGetFont does not.
            return m_FontDB != null && m_FontDB.ContainsKey(key);
        }

        /// <summary>
        /// Returns true whenever the key is mapped, even if the resource fails to load and GetFont
        /// falls back to the default font.
        /// </summary>
        public static bool TryGetFont(string key, out Font font)
        {
            font = null;
            if (ContainsFont(key))
            {
                font = GetFont(key);
                return true;
            }

            return false;
        }
    }
}
