using System.Collections.Generic;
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
		// Each lit card's name begins with its rank, before the underscore.
		int[] lit = Screen().Split('\n').Where(l => l.EndsWith(" lit")).Select(l => int.Parse(l.Trim().Split(' ')[1].Split('_')[0])).ToArray();
		// One lit card must be a king; two lit cards must add up to 13.
		Assert.True(lit.Length == 1 ? lit[0] == 13 : lit.Sum() == 13);

		PlayByHints();
		Assert.NotEmpty(Cards("Pyramid"));
		Assert.Contains("No Valid Move", Screen());
		Tap("RESTART");
		Player.Frames(3);
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void HintOffersNoValidMoveWhenNoCardIsLeftToDrawOrRecycle()
	{
		Game game = Launch(1);
		Tap("DRAW");
		// The stock and the waste played out and one card left in the pyramid, with recycles left.
		Card last = Cards("Pyramid").First(c => c.exposed && c.Rank < 13);
		Field<List<Card>>(game, "__stock").Clear();
		Field<List<Card>>(game, "__waste").Clear();
		Field<List<Card>>(game, "__pyramid").RemoveAll(c => c != last);

		Tap("btn_04");
		// Recycles are left but there is nothing to recycle, so DRAW must not light.
		Assert.False(DrawLit());
		Assert.Contains("No Valid Move", Screen());
	}
}
