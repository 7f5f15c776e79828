using UnityEngine;
using Xunit;

public class SettingsTests : Table
{
	[Fact]
	public void StockRunsAsksSavesAndDealsAnew()
	{
		Launch();
		Tap("btn_01");
		Tap("3");
		Assert.Contains("Change Stock Runs", Screen());
		Tap("OK");
		Player.Frames(3);

		Assert.Equal(3, PlayerPrefs.GetInt("Runs", 0));
		Assert.Equal("2", StockRuns());
		Assert.DoesNotContain("OPTIONS", Screen());

		Tap("btn_01");
		Tap("3");
		Assert.DoesNotContain("Change Stock Runs", Screen());

		Tap("1");
		Tap("CANCEL");
		Assert.DoesNotContain("Change Stock Runs", Screen());
		Assert.Equal(3, PlayerPrefs.GetInt("Runs", 0));
		Assert.Equal(24, Cards("Stock").Count);
		Assert.Empty(Scene.Errors);
	}
}
