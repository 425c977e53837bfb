// Stand-in for the Simple Android Notifications plug-in: the phone's schedule is a list of NotificationParams.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        /// <summary>
        /// Only records the notification; the plug-in schedules a real Android notification that
        /// shows after the delay.
        /// </summary>
        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            NotificationParams notification = new NotificationParams
            {
                Id = Scheduled.Count + 1,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor
            };
            Scheduled.Add(notification);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }
    }
}
