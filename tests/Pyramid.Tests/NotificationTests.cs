using System;
using System.Linq;
using Xunit;

public class NotificationTests : Table
{
	[Fact]
	public void PauseSchedulesTheRemindersAndTheComingHolidays()
	{
		Launch();
		NotificationService.Pending.Clear();
		DateTime now = DateTime.Now;
		Player.Execute("pause");

		// Each reminder id goes with the hours after the pause at which it fires, give or take six
		// minutes (0.1 h).
		int[] reminders = { 6060, 246060, 3, 5, 7, 10, 14, 21, 30 };
		int[] hours = { 1, 24, 72, 120, 168, 240, 336, 504, 720 };
		for (int i = 0; i < reminders.Length; i++)
			Assert.InRange((NotificationService.Pending[reminders[i]].FireTime - now).TotalHours, hours[i], hours[i] + 0.1);

		string[] holidays = { "01-01", "02-14", "03-17", "07-04", "10-31", "12-24", "12-25" };
		for (int i = 0; i < holidays.Length; i++)
		{
			DateTime fire = NotificationService.Pending[101 + i].FireTime;
			DateTime day = DateTime.Parse(now.Year + "-" + holidays[i]);
			// A holiday already past this year is scheduled for the next.
			if (day + fire.TimeOfDay < now)
				day = day.AddYears(1);
			Assert.Equal(day, fire.Date);
		}
		// Pausing schedules nothing beyond these.
		Assert.Equal(reminders.Length + holidays.Length, NotificationService.Pending.Count);
	}

	[Fact]
	public void HolidaysFallFromNoonToEightPmLocalOffUtc()
	{
		// This zone is 14 hours ahead of UTC, so a time taken in UTC falls outside the window.
		Zone("Pacific/Kiritimati");
		Launch();
		NotificationService.Pending.Clear();
		Player.Execute("pause");
		for (int id = 101; id <= 107; id++)
			Assert.InRange(NotificationService.Pending[id].FireTime.TimeOfDay.TotalHours, 11.99, 20.01);
	}
}
