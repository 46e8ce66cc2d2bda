using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

/// <summary>
/// Schedules the reminder that the daily challenge is ready again.
/// </summary>
public class NotificationSender : MonoBehaviour
{
	public void SendNotification(int seconds)
	{
		NotificationManager.Send(TimeSpan.FromSeconds(seconds),
			LanguageControllerScript.Instance.GetNotificationHeader(),
			LanguageControllerScript.Instance.GetNotificationMessage());
	}
}
