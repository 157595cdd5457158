using System.Collections.Generic;

/// <summary>
/// Keeps the ids of the open pages (LogPage); Flush sends one page log for each page still open.
/// </summary>
public class LogPageManager
{
    private static LogPageManager _instance;
    private List<int> openPages = new List<int>();

    public static LogPageManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new LogPageManager();
            return _instance;
        }
    }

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
