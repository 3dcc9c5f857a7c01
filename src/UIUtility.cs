/*
 * Static UI helpers for message box pages, the loading page, sprite and effect loading,
 * comma-joined lists in PlayerPrefs, and elapsed-time text. Each message box helper gets the
 * MessageBox page system, registering it if absent, and packs its arguments into an untyped
 * ArrayList for a named page. The entries carry no names, so the order of the Add calls is part of
 * each page's contract. The static fields are shared by all callers: a lazily built empty sprite,
 * the object passed to LoadingPage, and a StringBuilder reused for time text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GalriVo.Inverse
{
    public class UIUtility
    {
        static Sprite m_EmptySprite = null;
        /// <summary>
        /// The same instance goes to both EnableWithProgress and Disable, so every enable and
        /// disable made through ShowLoadingPage refers to one object.
        /// </summary>
        static Object m_LoadingPageInstance = new Object();
        /// <summary>
        /// Reused by every GetTimeStringFromTimeSpan call, which empties it first. Callers get a
        /// separate string from ToString, so later calls do not alter earlier results.
        /// </summary>
        static StringBuilder m_TimeString = new StringBuilder();

        public static Sprite EmptySprite
        {
            get
            {
                // Built once on first read. The default Rect is zero sized, so the sprite covers
                // none of the white texture.
                if (m_EmptySprite == null)
                {
                    m_EmptySprite = Sprite.Create(Texture2D.whiteTexture, new Rect(), Vector2.zero);
                }

                return m_EmptySprite;
            }
        }

        /// <summary>
        /// Hashed again on every read. The name includes the layer, so this is a full-path state
        /// hash.
        /// </summary>
        public static int UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN
        {
            get
            {
                return UnityEngine.Animator.StringToHash("Base Layer.PageFadeIn");
            }
        }
        public static int UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT
        {
            get
            {
                return UnityEngine.Animator.StringToHash("Base Layer.PageFadeOut");
            }
        }

        public static IEnumerator LoadSprite(Image img, string spriteName)
        {
            // A null or empty name ends the coroutine at once and leaves img unchanged.
            if (!string.IsNullOrEmpty(spriteName))
            {
                string spritePath = string.Format("{0}{1}", PathConfig.UI_SPRITES_PATH, spriteName);
                // With a Pro license the load is asynchronous and the coroutine yields one frame
                // at a time until it finishes; otherwise it loads within the same frame. In both
                // cases a sprite that is not found sets img.sprite to null.
                if (Application.HasProLicense())
                {
                    ResourceRequest res = Resources.LoadAsync<Sprite>(spritePath);
                    while (res != null && !res.isDone)
                    {
                        yield return null;
                    }
                    img.sprite = res.asset as Sprite;
                }
                else
                {
                    img.sprite = Resources.Load<Sprite>(spritePath);
                }
            }
        }

        public static IEnumerator PlayEffect(string path, Transform parent)
        {
            GameObject effect = ObjectSpawnPoolManager.Instance.SpawnObject(path, true, parent);
            if (effect != null)
            {
                effect.transform.localScale = Vector3.one;
                // The effect is removed with Object.Destroy once layer 0's current state reaches
                // normalized time 1, which for a looping state is the end of its first pass. With
                // no Animator, it is destroyed in the same frame it was spawned.
                Animator anim = effect.GetComponent<Animator>();
                if (anim != null)
                {
                    AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
                    while (state.normalizedTime < 1f)
                    {
                        yield return null;
                        state = anim.GetCurrentAnimatorStateInfo(0);
                    }
                }
                UnityEngine.Object.Destroy(effect);
            }
        }

        public static bool ShowOKPage(string header, string content, string contentPrefabName, MessageBoxComponent.HandleOKEvent FnOK,
            MessageBoxComponent.MessageAlertType alertType = MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, System.Action<MessageBoxComponent> FnMessageBoxCreatedCallback = null, string okText = "id_ok", params string[] strings)
        {
            // Fills in the general frame type for callers that do not pick one.
            return ShowOKPage(header, content, contentPrefabName, FnOK, alertType, MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL, FnMessageBoxCreatedCallback, okText, strings);
        }

        public static bool ShowOKPage(string header, string content, string contentPrefabName, MessageBoxComponent.HandleOKEvent FnOK,
            MessageBoxComponent.MessageAlertType alertType, MessageBoxComponent.FrameType frameType, System.Action<MessageBoxComponent> FnMessageBoxCreatedCallback, string okText, params string[] strings)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                // OKPage receives nine entries in this order: created callback, header, content,
                // OK handler, format arguments, alert type, frame type, content prefab name and OK
                // text key.
                ArrayList l = new ArrayList();
                l.Add(FnMessageBoxCreatedCallback);
                l.Add(header);
                l.Add(content);
                l.Add(FnOK);
                l.Add(strings);   // content args
                l.Add(alertType);
                l.Add(frameType);
                l.Add(contentPrefabName);
                l.Add(okText);
                return ps.SwitchPage("OKPage", header, l);
            }
            // Reached only when neither lookup nor registration produced a page system.
            return false;
        }

        public static bool ShowOKPage(string header, string content, MessageBoxComponent.HandleOKEvent FnOK = null,
            MessageBoxComponent.MessageAlertType alertType = MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, params string[] strings)
        {
            return ShowOKPage(header, content, string.Empty, FnOK, alertType, MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL, null, "id_ok", strings);
        }

        public static bool ShowOKPage(string header, string content, MessageBoxComponent.HandleOKEvent FnOK,
            MessageBoxComponent.MessageAlertType alertType, MessageBoxComponent.FrameType frameType, params string[] strings)
        {
            return ShowOKPage(header, content, string.Empty, FnOK, alertType, frameType, null, "id_ok", strings);
        }

        public static bool ShowMessagePage(string header, string content)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                // Set on the shared page system and never set back to true in this class.
                // ShowOKPage and ShowTutorialOKPage do not touch it, so they keep whatever value
                // the last caller left.
                ps.PlayPageAnimation = false;
                ArrayList l = new ArrayList();
                l.Add(header);
                l.Add(content);
                return ps.SwitchPage("MessagePage", header, l);
            }
            return false;
        }

        public static bool ShowYesNoPage(string header, string content, string contentPrefabName,
            MessageBoxComponent.MessageAlertType alertType,
            MessageBoxComponent.HandleYesEvent FnYes, MessageBoxComponent.HandleNoEvent FnNo,
            System.Action<MessageBoxComponent> FnMessageBoxCreatedCallback)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                ps.PlayPageAnimation = false;
                // YesNoPage gets eleven entries: created callback, yes and no handlers, header,
                // content, prefab name, alert type, button type, amount, icon type and frame type.
                ArrayList l = new ArrayList();
                l.Add(FnMessageBoxCreatedCallback);
                l.Add(FnYes);
                l.Add(FnNo);
                l.Add(header);
                l.Add(content);
                l.Add(contentPrefabName);
                l.Add(alertType);
                l.Add(MessageBoxComponent.MessageButtonType.BUTTON_TYPE_TEXT);
                // The amount slot holds the int 0 here but a string in ShowStoreYesNoPage, so the
                // page reading it meets both types.
                l.Add(0);
                l.Add(MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_CRYSTAL);
                l.Add(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                return ps.SwitchPage("YesNoPage", header, l);
            }
            return false;
        }

        public static bool ShowStoreYesNoPage(string header, string content, string contentPrefabName,
            MessageBoxComponent.MessageAlertType alertType,
            MessageBoxComponent.HandleYesEvent FnYes, MessageBoxComponent.HandleNoEvent FnNo,
            string amount, MessageBoxComponent.MessageButtonIconType buttonIconType,
            System.Action<MessageBoxComponent> FnMessageBoxCreatedCallback)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                ps.PlayPageAnimation = false;
                // Uses the same eleven-slot layout as ShowYesNoPage, differing only in the icon
                // button type, the caller's amount and icon, and the larger frame.
                ArrayList l = new ArrayList();
                l.Add(FnMessageBoxCreatedCallback);
                l.Add(FnYes);
                l.Add(FnNo);
                l.Add(header);
                l.Add(content);
                l.Add(contentPrefabName);
                l.Add(alertType);
                l.Add(MessageBoxComponent.MessageButtonType.BUTTON_TYPE_ICON);
                l.Add(amount);
                l.Add(buttonIconType);
                l.Add(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                return ps.SwitchPage("YesNoPage", header, l);
            }
            return false;
        }

        public static bool ShowThreeButtonsPage(string header,
            string content, string contentPrefabName,
            MessageBoxComponent.MessageAlertType alertType,
            MessageBoxComponent.HandleLeftButtonEvent FnLeft, MessageBoxComponent.HandleMiddleButtonEvent FnMiddle, MessageBoxComponent.HandleRightButtonEvent FnRight,
            string middleAmount, string rightAmount,
            MessageBoxComponent.MessageButtonIconType middleButtonIconType, MessageBoxComponent.MessageButtonIconType rightButtonIconType,
            System.Action<MessageBoxComponent> FnMessageBoxCreatedCallback)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                ps.PlayPageAnimation = false;
                // ThreeButtonsPage gets fourteen entries. Only the middle and right buttons get an
                // amount and an icon type, and the button type is always icon.
                ArrayList l = new ArrayList();
                l.Add(FnMessageBoxCreatedCallback);
                l.Add(FnLeft);
                l.Add(FnMiddle);
                l.Add(FnRight);
                l.Add(header);
                l.Add(content);
                l.Add(contentPrefabName);
                l.Add(alertType);
                l.Add(MessageBoxComponent.MessageButtonType.BUTTON_TYPE_ICON);
                l.Add(middleAmount);
                l.Add(rightAmount);
                l.Add(middleButtonIconType);
                l.Add(rightButtonIconType);
                l.Add(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                return ps.SwitchPage("ThreeButtonsPage", header, l);
            }
            return false;
        }

        public static bool ShowTutorialOKPage(string header, string content,
            MessageBoxComponent.HandleOKEvent FnOK, bool isDisplayMascot, Vector2 framePosition, Vector2 mascotPosition,
            Vector2 mascotScale, bool isDisplayMask, params string[] strings)
        {
            UIPageSystem ps = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (ps == null) ps = UIPageManager.Instance.RegisterPageSystem("MessageBox"); // regist page system if its not exist.
            if (ps != null)
            {
                // The tutorial page uses its own nine-entry layout, starting with header and
                // content and ending with the format arguments, with no created callback.
                ArrayList l = new ArrayList();
                l.Add(header);
                l.Add(content);
                l.Add(FnOK);
                l.Add(isDisplayMascot);
                l.Add(framePosition);
                l.Add(mascotPosition);
                l.Add(mascotScale);
                l.Add(isDisplayMask);
                l.Add(strings);
                // Pushed with PushPage rather than switched to with SwitchPage, and
                // PlayPageAnimation is left as it is.
                return ps.PushPage("TutorialOKPage", header, false, l);
            }
            return false;
        }

        public static GameObject ShowLoadingPage(bool enable, System.Action<Text, Image> callback, bool shouldWait)
        {
            // callback and shouldWait are only used when enabling. The page object is returned
            // either way, read after the enable or disable call.
            if (enable)
                LoadingPage.EnableWithProgress(m_LoadingPageInstance, callback, shouldWait);
            else
                LoadingPage.Disable(m_LoadingPageInstance);
            return LoadingPage.PageObject;
        }

        /// <summary>
        /// Save list to PlayerPrefs with given key. If key exists before, it will override origin value.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="list">List.</param>
        public static void SaveListToPlayerPrefs(string key, List<string> list)
        {
            // Items are joined with commas, so a, b, c is stored as a,b,c. An item that itself
            // contains a comma comes back as separate items on load.
            string mergedStr = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                if (i != list.Count - 1) mergedStr += (list[i] + ",");
                else mergedStr += list[i];
            }

            // An empty result, from an empty list or a single empty item, deletes the key instead
            // of storing an empty string. Save is called only on the write path.
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(mergedStr))
            {
                PlayerPrefs.SetString(key, mergedStr);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.DeleteKey(key);
            }
        }

        /// <summary>
        /// Load list from PlayerPrefs with the given key. 
        /// </summary>
        /// <returns>The list from player prefs.</returns>
        /// <param name="key">Key.</param>
        public static List<string> LoadListFromPlayerPrefs(string key)
        {
            // A missing key gives an empty list. A stored value always splits into at least one
            // item, so a,b,c gives three items and ,x gives an empty item followed by x.
            List<string> loadedList = new List<string>();
            if (PlayerPrefs.HasKey(key))
            {
                string mergedStr = PlayerPrefs.GetString(key, string.Empty);
                string[] items = mergedStr.Split(',');
                foreach (string item in items)
                    loadedList.Add(item);
            }
            return loadedList;
        }

        public static string GetDeltaTimeStringByTimeString(string fromUTCTime)
        {
            string deltaTime = string.Empty;

            System.DateTime dateTime;
            // Parsed with the current culture and no style flags; the elapsed time is server time
            // minus the parsed time. An unparsable string gives a zero span, which shows as 0
            // through the minutes key. A time ahead of server time gives a negative span, which
            // also falls to the minutes branch.
            if (System.DateTime.TryParse(fromUTCTime, out dateTime))
                deltaTime = GetLocalizedTimeString(ServerTimeSystem.CurrentServerTime - dateTime);
            else
                deltaTime = GetLocalizedTimeString(new System.TimeSpan());

            return deltaTime;
        }

        public static string GetLocalizedTimeString(System.TimeSpan lastLoginTime)
        {
            string localizedStr = string.Empty;
            // The localized strings are used as format strings with the count as {0}. Units are
            // truncated: 1.5 days gives 1 with id_days, and 3 hours 40 minutes gives 3 with
            // id_hours. Only the minutes branch rounds up, so 90 seconds gives 2.
            if (lastLoginTime.TotalDays > 999)
            { // if time > 999 days , set days = 999 to avoid ui overflow
                localizedStr = SSLocalization.Instance.GetString("id_days");
                localizedStr = string.Format(localizedStr, "> 999");
            }
            else if (lastLoginTime.TotalDays >= 1)
            {
                localizedStr = SSLocalization.Instance.GetString("id_days");
                localizedStr = string.Format(localizedStr, Mathf.FloorToInt((float)lastLoginTime.TotalDays));
            }
            else if (lastLoginTime.TotalHours >= 1)
            {
                localizedStr = SSLocalization.Instance.GetString("id_hours");
                localizedStr = string.Format(localizedStr, Mathf.FloorToInt((float)lastLoginTime.TotalHours));
            }
            else
            {
                localizedStr = SSLocalization.Instance.GetString("id_minutes");
                // Round up so that less than one minute does not show as zero.
                localizedStr = string.Format(localizedStr, Mathf.CeilToInt((float)lastLoginTime.TotalMinutes));
            }

            return localizedStr;
        }

        public static void ShowFatalErrorMessageBox()
        {
            // Builds the box directly through MessageBoxComponent rather than the MessageBox page
            // system, with fixed English title and text instead of localization keys, and hides
            // the edge button. Nothing happens if creation returns null.
            MessageBoxComponent messageBox = MessageBoxComponent.CreateMessageBox("FatalError", true, null);
            if (null != messageBox)
            {
                messageBox.SetMessageBoxActive(true);
                messageBox.SetTitle("Fatal Error");
                messageBox.SetContentText("There was an error. Please redownload app again.");
                messageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                messageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE);
                messageBox.SetEdgeButtonActive(false);
            }
        }

        /// <summary>
        /// Deserialize DateTime from string.
        /// </summary>
        /// <param name="time"></param>
        public static System.DateTime? GetDateFromString(string time)
        {
            System.DateTime dateTime;
            // Read with the current culture, so field order follows the device locale. A string
            // with no offset is taken as UTC, and one with an offset is adjusted by it;
            // ToUniversalTime then gives a UTC-kind value either way. An unparsable string gives
            // null.
            if (System.DateTime.TryParse(time, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out dateTime))
            {
                return dateTime.ToUniversalTime();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Avoid UI overflow when days > 999 
        /// </summary>
        /// <param name="timeSpan"></param>
        public static string GetTimeStringFromTimeSpan(System.TimeSpan timeSpan)
        {
            // The shared builder is emptied first; without this, each result would start with the
            // previous one.
            m_TimeString.Length = 0;
            // Negative spans are clamped, so they show as 00:00:00.
            if (timeSpan < System.TimeSpan.Zero)
            {
                timeSpan = System.TimeSpan.Zero;
            }

            // One day or more shows only whole days through id_days. Under a day shows zero-padded
            // hours, minutes and seconds, so 5 h 3 m 7 s gives 05:03:07.
            if (timeSpan.Days > 0)
            {
                string days = SSLocalization.Instance.GetString("id_days");
                m_TimeString.AppendFormat(days, timeSpan.Days);
                return m_TimeString.ToString();
            }
            else
            {
                m_TimeString.AppendFormat("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                return m_TimeString.ToString();
            }
        }
    }
}
