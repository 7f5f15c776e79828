/*
 * Plays seed 2 to a win using the game's own hints. Checks the celebration, the result panel, the
 * saved stats and records, the interstitial ad shown on replay, and when the review prompt
 * appears.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class WinTests : Table
{
	[Fact]
	public void WinCelebratesThenShowsAndSavesTheResultCountedOnceAsPlayed()
	{
		Launch(2);
		PlayByHints();
		Assert.Empty(Cards("Pyramid"));
		// Half a second after the last card, the congratulations image is up. Score, moves and
		// time are read here, three frames-seconds before the result panel is checked.
		Player.Frames(0.5f);
		Assert.Contains(Scene.All(), g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Image>()?.sprite?.name == "congratulations");
		int score = Number("Score"), moves = Number("Move"), seconds = Seconds();

		Player.Frames(3);
		string screen = Screen();
		foreach (string text in new[] { "ALL CLEARED", "Time", "Moves", "Score", "Winning Streak", "REPLAY", "NEW GAME", "SCORES", "STATS" })
			Assert.Contains(text, screen);
		// A first win sets every best, yet the panel does not say NEW BEST. The replayed win below
		// does.
		Assert.DoesNotContain("NEW BEST", screen);
		Assert.StartsWith(score + "@", PlayerPrefs.GetString("Records", ""));
		Assert.Equal(1, PlayerPrefs.GetInt("WinCount", 0));
		Assert.Equal(score, PlayerPrefs.GetInt("BestScore", 0));
		Assert.Equal(moves, PlayerPrefs.GetInt("BestMove", 0));
		Assert.Equal(seconds.ToString(), PlayerPrefs.GetString("BestTime", ""));
		Assert.Equal(1, PlayerPrefs.GetInt("WinningStreak", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("LongestWinningStreak", 0));

		Tap("STATS");
		Assert.Contains("Games Played\n  1", Screen());
		Assert.Contains("Win Rate\n  " + 1f.ToString("P0"), Screen());
		Tap("bt_close");

		int shown = InterstitialAd.Shown;
		Tap("REPLAY");
		// REPLAY shows exactly one interstitial ad, as counted by InterstitialAd.Shown.
		Assert.Equal(shown + 1, InterstitialAd.Shown);
		Player.Frames(3);
		PlayByHints();
		Player.Frames(4);
		Assert.Contains("NEW BEST", Screen());
		Assert.Equal(2, PlayerPrefs.GetInt("LongestWinningStreak", 0));
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void ReviewIsAskedAfterAWinWithMoreThanTenPlaysUntilRated()
	{
		Launch(2);
		// Ten earlier plays become eleven once this win is counted, which passes the more-than-ten
		// condition for the prompt.
		PlayerPrefs.SetInt("PlayCount", 10);
		PlayByHints();
		Player.Frames(4);
		// Reseeds Unity's random generator, so whatever REPLAY draws from it is the same on every
		// run.
		UnityEngine.Random.InitState(14);
		Tap("REPLAY");
		Assert.Contains("Enjoying Pyramid?", Screen());

		Tap("Rate Now");
		Assert.Equal("market://details?id=com.mileto.pyramid", Application.openedURL);
		Assert.Equal("True", PlayerPrefs.GetString("isReview1.0", ""));

		Player.Frames(3);
		PlayByHints();
		Player.Frames(4);
		UnityEngine.Random.InitState(14);
		Tap("REPLAY");
		// Once Rate Now has stored isReview1.0, the same reseeded replay no longer asks.
		Assert.DoesNotContain("Enjoying Pyramid?", Screen());
	}
}
