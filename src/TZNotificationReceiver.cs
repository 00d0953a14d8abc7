/// <summary>
/// Queues each non-empty push-notification context as saved deep-link data; null or empty contexts
/// are ignored.
/// </summary>
public class TZNotificationReceiver : BlSingleton<TZNotificationReceiver>
{
  public void Initialize()
  {
  }

  public void OnRemotePushClicked(string context)
  {
    if (string.IsNullOrEmpty(context))
      return;
    BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Enqueue(context);
  }
}
