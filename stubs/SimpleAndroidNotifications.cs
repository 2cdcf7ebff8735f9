// Stand-in for the "Simple Android Notifications" plug-in (Assets.SimpleAndroidNotifications). Not its code; written from this game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>Bell is the stock icon; notifyiconsmall is the project's own drawable.</summary>
    public enum NotificationIcon { Bell, notifyiconsmall }

    public sealed class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message;
        public Color SmallIconColor;
        public NotificationIcon SmallIcon;
    }

    public static class NotificationManager
    {
        private static int lastId;

        /// <summary>Notifications scheduled since the last CancelAll or Engine.Reset, in order.</summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        static NotificationManager()
        {
            Engine.Resetting += () => { Scheduled.Clear(); lastId = 0; };
        }

        /// <summary>Prints the delay rounded to whole seconds (d.hh:mm:ss) and returns a new increasing id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var rounded = TimeSpan.FromSeconds(Math.Round(delay.TotalSeconds));
            Scheduled.Add(new ScheduledNotification
            {
                Id = ++lastId, Delay = rounded, Title = title, Message = message,
                SmallIconColor = smallIconColor, SmallIcon = smallIcon
            });
            Engine.Print($"[notification] scheduled in {rounded:c} \"{title}\" \"{message}\"");
            return lastId;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Engine.Print("[notification] cancel all");
        }
    }
}
