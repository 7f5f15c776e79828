/*
 * Seeds the Records preference with score@date entries separated by |, then opens the scores
 * screen through btn_03 and SCORES. Checks which records are listed, which row is highlighted,
 * what reset clears, and which stored entries are dropped when the game starts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoresTests : Table
{
	static void OpenScores()
	{
		Tap("btn_03");
		Tap("SCORES");
	}

	/// <summary>Whether the highlight lies on the record's row.</summary>
	static bool Lit(DateTime record)
	{
		// Finds the single active text showing the record's date, then looks for a highlight image
		// with the same parent at the same height.
		Text when = Scene.All().Single(g => g.activeInHierarchy && g.GetComponent<Text>()?.text == record.ToString()).GetComponent<Text>();
		return Scene.All().Any(g => g.activeInHierarchy && g.GetComponent<Image>()?.sprite?.name == "highlight"
			&& g.transform.parent == when.transform.parent && g.transform.position.y == when.transform.position.y);
	}

	[Fact]
	public void ScoresListsTheTenBestLightsTodaysLatestAndResets()
	{
		DateTime today = DateTime.UtcNow.AddSeconds(-2), old = new DateTime(2025, 3, 1, 10, 0, 0);
		// Eleven records scoring 1,000 to 11,000 on past days, plus today's 2,500, make twelve.
		// The best ten run from 11,000 down to 2,500, so 2,000 and 1,000 fall off.
		string records = string.Join("|", Enumerable.Range(1, 11).Select(i => (1000 * i) + "@" + old.AddDays(i)));
		PlayerPrefs.SetString("Records", records + "|2500@" + today + "|");
		Launch();
		OpenScores();

		string screen = Screen();
		foreach (int score in new[] { 11000, 10000, 9000, 8000, 7000, 6000, 5000, 4000, 3000, 2500 })
			Assert.Contains(score.ToString("N0"), screen);
		Assert.DoesNotContain(2000.ToString("N0"), screen);
		Assert.Contains(today.ToString(), screen);
		Assert.True(Lit(today));

		Tap("RESET");
		Assert.Contains("Are you sure to remove all records?", Screen());
		Tap("REMOVE NOW");
		Assert.DoesNotContain(11000.ToString("N0"), Screen());
		// Reset leaves the key in place but empty, so the null default is not returned.
		Assert.Equal("", PlayerPrefs.GetString("Records", null));
	}

	[Fact]
	public void TodaysRecordIsLitOffUtc()
	{
		// Kept in UTC, a record set after local midnight there reads as yesterday's.
		Zone("Pacific/Kiritimati");
		// Takes the instant halfway between local midnight and now, then converts it to UTC. In a
		// zone this far ahead of UTC, that instant can fall on the previous UTC day.
		DateTime won = (DateTime.Today + (DateTime.Now - DateTime.Today) / 2).ToUniversalTime();
		PlayerPrefs.SetString("Records", "2500@" + won + "|");
		Launch();
		OpenScores();
		Assert.True(Lit(won));
	}

	[Fact]
	public void StartDropsMalformedNonPositiveFutureAndRepeatedRecords()
	{
		DateTime old = new DateTime(2025, 3, 1, 10, 0, 0);
		// Only the first entry is valid. 8000 lacks a date, 0 and -5 are not positive, 9000 is
		// dated two days ahead, and 6000 repeats the first entry's date.
		PlayerPrefs.SetString("Records", "7000@" + old + "|8000|0@" + old.AddDays(1) + "|-5@" + old.AddDays(2)
			+ "|9000@" + DateTime.UtcNow.AddDays(2) + "|6000@" + old + "|");
		Launch();
		OpenScores();

		string screen = Screen();
		Assert.Contains(7000.ToString("N0"), screen);
		foreach (string dropped in new[] { 8000.ToString("N0"), 9000.ToString("N0"), 6000.ToString("N0"), old.AddDays(1).ToString(), old.AddDays(2).ToString() })
			Assert.DoesNotContain(dropped, screen);
		Assert.Empty(Scene.Errors);
	}
}
