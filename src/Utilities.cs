using System;
using System.Collections.Generic;

/// <summary>
/// Local notifications: queued by AddNotification and handed to the phone's notification service
/// together by SendNotification.
/// </summary>
public static class Utilities
{
	class Notification
	{
		public int id;
		public long delay;
		public string title;
		public string text;
	}

	static List<Notification> _queue = new List<Notification>();

	public static void AddNotification(int id, long delaySeconds, string title, string text)
	{
		_queue.Add(new Notification { id = id, delay = delaySeconds, title = title, text = text });
	}

	public static void SendNotification()
	{
		DateTime now = DateTime.Now;
		for (int i = 0; i < _queue.Count; i++)
		{
			NotificationService.Schedule(_queue[i].id, now.AddSeconds(_queue[i].delay), _queue[i].title, _queue[i].text);
		}
		_queue.Clear();
	}
}
