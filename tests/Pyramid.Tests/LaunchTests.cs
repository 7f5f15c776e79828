using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : Table
{
	[Fact]
	public void LaunchDealsTheTable()
	{
		Launch();

		var pyramid = Cards("Pyramid");
		var stock = Cards("Stock");
		Assert.Equal(28, pyramid.Count);
		// Column 6 is the bottom row, and its 7 cards are the only ones free and face up.
		Assert.Equal(7, pyramid.Count(c => c.x == 6 && c.exposed && FaceUp(c)));
		Assert.Equal(21, pyramid.Count(c => c.x < 6 && !c.exposed));
		// 52 less the 28 dealt to the pyramid.
		Assert.Equal(24, stock.Count);
		Assert.True(stock.Last().exposed && FaceUp(stock.Last()));
		string screen = Screen();
		Assert.Contains("Time : 0:00", screen);
		Assert.Contains("Score : 0", screen);
		Assert.Contains("Move : 0", screen);
		Assert.Empty(Scene.Errors);
	}
}
