/*
 * Implements the notification interface with empty bodies, so on this platform every call returns
 * without doing anything.
 */
using System;

public class TZNotification_iOS : TZNotificationInterface
{
    public void OnApplicationPause()
    {
    }

    public void Intialize()
    {
    }

    public void ClearNotification()
    {
    }

    public void RegistPushNotification()
    {
    }

    public void UnRegistPushNotification()
    {
    }

    public void RegistLocalNotification(int notiID, string titleText, string bodyText, DateTime fireDate)
    {
    }
}
