using System.Collections.Generic;

/// <summary>
/// Orders log entries by their sequence, that is in logging order.
/// </summary>
public class DevConsoleLogSeqComparer : IComparer<DevConsoleLogEntry>
{
    public int Compare(DevConsoleLogEntry x, DevConsoleLogEntry y)
    {
        return x.sequence.CompareTo(y.sequence);
    }
}
