/*
 * Schedules and clears local notifications through a native Android plugin object. Intialize
 * creates the plugin; until then every other call does nothing. Fire times are sent to the plugin
 * as milliseconds since the Unix epoch.
 */
using System;
using UnityEngine;

public class TZNotification_Android : TZNotificationInterface
{
  private AndroidJavaObject m_pluginInstance;
  /// <summary>
  /// The Unix epoch converted to local time, so local fire dates convert correctly.
  /// </summary>
  private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

  public void OnApplicationPause()
  {
    if (this.m_pluginInstance == null)
      return;
    this.m_pluginInstance.Call("SaveAlarmsInfo");
  }

  public void Intialize()
  {
    string deviceId = BlDeviceInfo.GetDeviceID();
    this.InitLocalNotification();
  }

  private void InitLocalNotification()
  {
    if (this.m_pluginInstance != null)
      return;
    new AndroidJavaClass("com.ygh.library.NotificationActivity").CallStatic("InitActivity", BlAndroidPlugin.currentActivity);
    this.m_pluginInstance = new AndroidJavaObject("com.ygh.library.NotificationActivity");
    this.m_pluginInstance.Call("InitNoti");
  }

  public void ClearNotification()
  {
    if (this.m_pluginInstance == null)
      return;
    this.m_pluginInstance.Call("UnregistNoti");
  }

  /// <summary>
  /// Registering and unregistering push notifications both only clear the registered local
  /// notifications.
  /// </summary>
  public void RegistPushNotification()
  {
    this.ClearNotification();
  }

  public void UnRegistPushNotification()
  {
    this.ClearNotification();
  }

  public void RegistLocalNotification(int notiID, string titleText, string bodyText, DateTime fireDate)
  {
    if (this.m_pluginInstance == null)
      return;
    this.m_pluginInstance.Call("RegistNoti", titleText, bodyText, this.ConvertDateTimeToSysteMilliseconds(fireDate), notiID);
  }

  private long ConvertDateTimeToSysteMilliseconds(DateTime dateTime)
  {
    // DateTime subtraction ignores Kind, so fireDate should be local time; a date one second after
    // the epoch gives 1000.
    return (long) (dateTime - TZNotification_Android.Jan1st1970).TotalMilliseconds;
  }
}
