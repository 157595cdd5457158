using LanbeRa;

/// <summary>
/// Analytics events. There is no analytics server here, so each event is written to the log.
/// </summary>
public class LogSender : TSingleton<LogSender>
{
    public void sendPageLog(int kind, string page, string item, string note)
    {
        Log.Info("[page] kind={0} page={1} item={2} note={3}", kind, page, item, note);
    }

    public void sendCurrencyCostLog(UICurrencyType kind, int count, UICurrencyType reason)
    {
        Log.Info("[cost] currency={0} count={1} reason={2}", kind, count, reason);
    }

    public void sendDieLog(int leaveType)
    {
        Log.Info("[die] leave={0}", leaveType);
    }
}
