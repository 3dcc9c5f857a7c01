using System.Collections.Generic;

/// <summary>
/// Orders log entries by tag, comparing the characters' codes, so equal tags sort together.
/// </summary>
public class DevConsoleLogTagComparer : IComparer<DevConsoleLogEntry>
{
    public int Compare(DevConsoleLogEntry x, DevConsoleLogEntry y)
    {
        return string.CompareOrdinal(x.tag, y.tag);
    }
}
