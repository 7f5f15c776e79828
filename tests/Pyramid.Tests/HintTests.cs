using System.Linq;
using UnityEngine;
using Xunit;

public class HintTests : Table
{
	[Fact]
	public void HintLightsAMoveByItselfAndOnMenuUntilNoValidMove()
	{
		Launch(1);
		Player.Frames(1);
		Assert.True(Lit() != null || DrawLit());

		Tap("btn_04");
		Card[] lit = Cards("Pyramid").Concat(Cards("Stock")).Concat(Cards("Waste")).Where(c => c.Highlight.enabled).ToArray();
		Assert.True(lit.Length == 1 ? lit[0].Rank == 13 : lit.Sum(c => c.Rank) == 13);

		PlayByHints();
		Assert.NotEmpty(Cards("Pyramid"));
		Assert.Contains("No Valid Move", Screen());
		Tap("RESTART");
		Player.Frames(3);
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.Empty(Scene.Errors);
	}
}
