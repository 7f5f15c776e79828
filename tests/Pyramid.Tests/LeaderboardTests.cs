using UnityEngine;
using Xunit;

public class LeaderboardTests : Table
{
	[Fact]
	public void LeaderboardSignsInReportsTheBestScoreAndShowsIt()
	{
		PlayerPrefs.SetInt("BestScore", 1234);
		Launch();
		Tap("btn_03");

		string printed = Printed(() => Tap("LEADERBOARD"));

		Assert.Contains("Play Games: signed in", printed);
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 1234", printed);
		// A successful sign-in is kept as the string "True", and that is what turns on sign-in at
		// the next launch.
		Assert.Equal("True", PlayerPrefs.GetString("Authenticated", ""));
	}

	[Fact]
	public void SignInAtLaunchOnlyAfterAnEarlierSuccess()
	{
		Assert.DoesNotContain("signed in", Printed(() => Launch()));
		PlayerPrefs.SetString("Authenticated", "True");
		Assert.Contains("Play Games: signed in", Printed(() => Launch()));
	}
}
