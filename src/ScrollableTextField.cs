using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console's log view: keeps the entries and writes them, tags and colours included, into its
/// Text on Redraw. It reports itself initialized once it has started.
/// </summary>
public class ScrollableTextField : MonoBehaviour
{
    private struct Entry
    {
        public string tag;
        public string text;
        public Color tagColor;
        public Color textColor;
    }

    public float fontSize = 14f;
    [SerializeField]
    private Text m_Text;
    [SerializeField]
    private ScrollRect m_ScrollRect;

    private List<Entry> m_Entries = new List<Entry>();
    private System.Action m_InitializedCallback;
    private bool m_IsInitialized;

    void Start()
    {
        m_IsInitialized = true;
        if (m_InitializedCallback != null)
        {
            m_InitializedCallback();
        }
    }

    /// <summary>
    /// A field that has already started calls back at once.
    /// </summary>
    public void RegisterInitializedCallback(System.Action cb)
    {
        m_InitializedCallback = cb;
        if (m_IsInitialized && cb != null)
        {
            cb();
        }
    }

    public void AddTextEntry(string text)
    {
        AddTextEntry(null, text, Color.white, Color.white);
    }

    /// <summary>
    /// A null tag makes an untagged line.
    /// </summary>
    public void AddTextEntry(string tag, string text, Color tagColor, Color textColor)
    {
        m_Entries.Add(new Entry { tag = tag, text = text, tagColor = tagColor, textColor = textColor });
    }

    public void ClearAllEntries()
    {
        m_Entries.Clear();
    }

    /// <summary>
    /// Every entry as plain text, one line each, a tag in brackets before its text.
    /// </summary>
    public string GetAllText()
    {
        StringBuilder builder = new StringBuilder();
        foreach (Entry entry in m_Entries)
        {
            builder.Append(entry.tag != null ? "[" + entry.tag + "] " : string.Empty).Append(entry.text).Append('\n');
        }
        return builder.ToString();
    }

    public void Redraw(bool scrollToBottom)
    {
        if (m_Text != null)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Entry entry in m_Entries)
            {
                if (entry.tag != null)
                {
                    builder.AppendFormat("<color=#{0}>[{1}]</color> ", Hex(entry.tagColor), entry.tag);
                }
                builder.AppendFormat("<color=#{0}>{1}</color>\n", Hex(entry.textColor), entry.text);
            }
            m_Text.fontSize = (int)fontSize;
            m_Text.text = builder.ToString();
        }
        if (scrollToBottom && m_ScrollRect != null)
        {
            m_ScrollRect.verticalNormalizedPosition = 0f;
        }
    }

    private static string Hex(Color color)
    {
        Color32 c = color;
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
    }
}
