// Stand-in for the device's local notifications: each one is kept with its id and due time, and
// printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public static class NotificationManager
    {
        public static readonly List<(int id, DateTime due, string title, string message)> Pending = new List<(int, DateTime, string, string)>();
        static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            Pending.Add((++lastId, DateTime.Now + delay, title, message));
            Engine.Say($"notification in {delay.TotalDays} days:{title}: {message}");
            return lastId;
        }

        public static void Cancel(int id) => Pending.RemoveAll(n => n.id == id);

        public static void CancelAll() => Pending.Clear();
    }
}
