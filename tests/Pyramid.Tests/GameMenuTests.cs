using System.Linq;
using UnityEngine;
using Xunit;

public class GameMenuTests : Table
{
	static string Deal()
	{
		// Sorted by place, so two deals compare equal only card for card.
		return string.Join(",", Cards("Pyramid").OrderBy(c => c.x).ThenBy(c => c.y).Select(c => c.Rank + "_" + c.Suit));
	}

	[Fact]
	public void GameMenuStartsNewOrSameDealsOpensScreensAndStorePagesAndClosesOutside()
	{
		PlayerPrefs.SetInt("WinningStreak", 3);
		Launch(2);
		string deal = Deal();
		// One move first, so that restart has something to take back.
		Tap(At(6, 1));

		Tap("btn_03");
		Tap("RESTART GAME");
		Player.Frames(3);
		Assert.Equal(deal, Deal());
		Assert.Equal(0, Number("Move"));
		// Restarting the same deal keeps the streak, while a new game resets it (below).
		Assert.Equal(3, PlayerPrefs.GetInt("WinningStreak", 0));

		Tap("btn_03");
		foreach (string store in new[] { "solitaire", "freecell", "spider" })
		{
			Tap(store);
			Assert.Equal("market://details?id=com.mileto." + store, Application.openedURL);
		}
		Tap("SCORES");
		Assert.Contains("SCORES ❖", Screen());
		Assert.DoesNotContain("RESTART GAME", Screen());
		Tap("bt_close");

		Tap("btn_03");
		Tap("STATS");
		Assert.Contains("STATISTICS", Screen());
		Tap("bt_close");

		Tap("btn_03");
		// A tap outside the panel closes the menu.
		TapOutside();
		Assert.DoesNotContain("RESTART GAME", Screen());

		Tap("btn_03");
		Tap("NEW GAME");
		Player.Frames(3);
		Assert.NotEqual(deal, Deal());
		Assert.Equal(0, PlayerPrefs.GetInt("WinningStreak", -1));
		Assert.Empty(Scene.Errors);
	}
}
