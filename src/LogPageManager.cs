using System.Collections.Generic;

/// <summary>
/// Keeps the ids of the open pages (LogPage); Flush sends one page log for each page still open.
/// </summary>
public class LogPageManager : LanbeRa.TSingleton<LogPageManager>
{
    private List<int> openPages = new List<int>();

    public void Add(int pageId)
    {
        openPages.Add(pageId);
    }

    public void Remove(int pageId)
    {
        openPages.Remove(pageId);
    }

    public void Flush()
    {
        foreach (int pageId in openPages)
            LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(1, pageId.ToString(), string.Empty, string.Empty);
        openPages.Clear();
    }
}
