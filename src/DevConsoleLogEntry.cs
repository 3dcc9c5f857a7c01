using UnityEngine;

/// <summary>
/// One line of the developer console's log, numbered in logging order.
/// </summary>
public class DevConsoleLogEntry
{
    public long sequence;
    public string tag;
    public Color tagColor;
    public string text;
    public Color textColor;
}
