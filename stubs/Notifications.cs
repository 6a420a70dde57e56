// Stand-in for the device's local notifications: each one is kept with its due time and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public static class NotificationManager
    {
        public static readonly List<(DateTime due, string title, string message)> Pending = new List<(DateTime, string, string)>();

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            Pending.Add((DateTime.Now + delay, title, message));
            Engine.Say($"notification in {delay.TotalDays} days:{title}: {message}");
        }

        public static void CancelAll() => Pending.Clear();
    }
}
