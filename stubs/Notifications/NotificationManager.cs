// Stand-in for the notification asset (Assets.SimpleAndroidNotifications): the one call that
// schedules a local notification after a delay. It records and prints the notification; nothing
// is shown by a device.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>The notifications scheduled so far, in order.</summary>
        public static readonly List<(TimeSpan delay, string title, string message)> scheduled =
            new List<(TimeSpan, string, string)>();

        public static void Send(TimeSpan delay, string title, string message)
        {
            scheduled.Add((delay, title, message));
            Scene.output.WriteLine("notification in " + delay.ToString(@"hh\:mm\:ss") + ": " + title + " - " + message);
        }
    }
}
