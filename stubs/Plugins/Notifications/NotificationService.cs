// Stand-in for the phone's notification service: keeps the pending notifications by id, a new one
// replacing a pending one of the same id, and prints what is scheduled.
using System;
using System.Collections.Generic;

public static class NotificationService
{
    public class Notification
    {
        public int Id;
        public DateTime FireTime;
        public string Title;
        public string Text;
    }

    /// <summary>The notifications waiting to fire, by id.</summary>
    public static readonly Dictionary<int, Notification> Pending = new Dictionary<int, Notification>();

    public static void Schedule(int id, DateTime fireTime, string title, string text)
    {
        Pending[id] = new Notification { Id = id, FireTime = fireTime, Title = title, Text = text };
        Console.WriteLine("Notification " + id + " at " + fireTime.ToString("yyyy-MM-dd HH:mm") + ": " + title + " - " + text);
    }
}
