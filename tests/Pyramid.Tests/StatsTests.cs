/*
 * Seeds the statistics keys in PlayerPrefs, opens STATS from btn_03 and checks each value shown.
 * Then checks that reset shows zeros and deletes BestTime.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StatsTests : Table
{
	[Fact]
	public void StatsShowTheSavedCountsAndBestsAndReset()
	{
		PlayerPrefs.SetInt("WinCount", 3);
		PlayerPrefs.SetInt("PlayCount", 4);
		PlayerPrefs.SetInt("WinningStreak", 2);
		PlayerPrefs.SetInt("LongestWinningStreak", 5);
		PlayerPrefs.SetString("BestTime", "125");
		PlayerPrefs.SetInt("BestMove", 41);
		PlayerPrefs.SetInt("BestScore", 12345);
		Launch();
		Tap("btn_03");
		Tap("STATS");

		string screen = Screen();
		// The win rate is 3 wins of 4 games, 75%, and the BestTime of 125 seconds shows as 2:05.
		foreach (string value in new[] { "Games Won\n  3", "Win Rate\n  " + 0.75f.ToString("P0"), "Games Played\n  4", "Winning Streak\n  2",
			"Longest Winning Streak\n  5", "Fastest Win\n  2:05", "Fewest Moves\n  41", "Best Score\n  " + 12345.ToString("N0") })
			Assert.Contains(value, screen);

		Tap("RESET");
		Tap("REMOVE NOW");
		screen = Screen();
		Assert.Contains("Games Won\n  0", screen);
		Assert.Contains("Fastest Win\n  0:00", screen);
		Assert.Contains("Best Score\n  0", screen);
		Assert.False(PlayerPrefs.HasKey("BestTime"));
	}
}
