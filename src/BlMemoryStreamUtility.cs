/*
 * Declares a stream direction enum and a notification contract whose local notifications take an
 * ID, title, body and fire time.
 */
using System;


public enum BlStreamType
{
	WriteType,
	ReadType,
}


public interface TZNotificationInterface
{
	void OnApplicationPause();

	//
	void Intialize();
	void ClearNotification();
	void RegistPushNotification();
	void UnRegistPushNotification();
	void RegistLocalNotification(int notiID, string titleText, string bodyText, DateTime fireDate);
}
