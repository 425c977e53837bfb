/*
 * Plain settings holder for one Android notification: id, delay, texts, icons, and sound,
 * vibration and light flags, the last three defaulting to on.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public String Title;
        public String Message;
        public String Ticker;
        public NotificationIcon  SmallIcon;
        public Color SmallIconColor;
        public String LargeIcon;
        public Boolean Sound = true;
        public Boolean Vibrate = true;
        public Boolean Light = true;
    }
}
