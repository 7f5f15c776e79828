using System;
using System.Globalization;
using System.IO;
using Xunit;

public class ClockTests : Table
{
	[Fact]
	public void ClockRunsWhilePlayingNotWhilePausedCostsTwoPointsATenthSecondAndSaves()
	{
		Launch(2);
		Player.Frames(5);
		Assert.Contains("Time : 0:00", Screen());

		// The first move starts the clock, so before it the clock still reads 0:00.
		Tap(At(6, 1));
		string save = Path.Combine(Data, "data", "playinfo.dat");
		// Deleted here so the check below can only pass if the game saves while it runs.
		File.Delete(save);
		Player.Frames(9.5f);
		Assert.Equal(10, Seconds());
		// 50 for the pair, less 2 for the first ten seconds.
		Assert.Equal(48, Number("Score"));
		Assert.True(File.Exists(save));

		Player.Execute("pause");
		Player.Frames(30);
		Player.Execute("resume");
		Assert.Equal(10, Seconds());
		Assert.Equal(48, Number("Score"));

		Tap("btn_03");
		Player.Frames(20);
		// The open menu holds the clock as well.
		Assert.True(Seconds() <= 11);
		Assert.Contains(DateTime.Now.ToString("hh:mm tt", CultureInfo.InvariantCulture), Screen());
	}

	[Fact]
	public void ScoreNeverDropsBelowZero()
	{
		Launch(2);
		Tap("DRAW");
		Player.Frames(10);
		Assert.Equal(0, Number("Score"));

		Tap(At(6, 1));
		Player.Frames(10);
		Assert.Equal(48, Number("Score"));
		Tap("btn_05");
		Assert.Equal(0, Number("Score"));
	}
}
