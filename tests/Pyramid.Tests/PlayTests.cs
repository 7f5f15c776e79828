/*
 * Drives the seed-2 deal with taps, drags and undo (btn_05), and checks the pile counts, which
 * cards are exposed, and the score and move counters after each step. Table's Tap and Frames run
 * enough frames for animations to finish before each assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Table
{
	// Seed 2 deals the bottom row 12, 6, 7, 10, 13, 4, 1.
	const int SEED = 2;

	[Fact]
	public void TapMatchesAPairOrAKingAndShakesALoneCard()
	{
		Launch(SEED);
		Assert.False(At(5, 1).exposed);

		// At(6, 1) is the 6. Tapping it pairs it with the exposed 7 beside it (6 + 7 = 13), which
		// sends both to the foundation, uncovers At(5, 1) and scores 50.
		Tap(At(6, 1));
		Assert.Equal(2, Cards("Foundation").Count);
		Assert.Equal(26, Cards("Pyramid").Count);
		Assert.True(At(5, 1).exposed);
		Assert.Equal(50, Number("Score"));
		Assert.Equal(1, Number("Move"));

		// At(6, 4) is the king, which goes to the foundation on its own for another 50.
		Tap(At(6, 4));
		Assert.Equal(3, Cards("Foundation").Count);
		Assert.Equal(100, Number("Score"));
		Assert.Equal(2, Number("Move"));

		// The 10 has no exposed partner of rank 3, so tapping it only shakes it in place.
		Card lone = At(6, 3);
		Assert.DoesNotContain(Cards("Pyramid").Concat(Cards("Stock")), c => c.exposed && c.Rank + lone.Rank == 13);
		Vector3 place = lone.transform.localPosition;
		Player.Tap(lone);
		// After 0.05 s the card has moved off its place, and a second later it is back, with
		// nothing scored or counted.
		Player.Frames(0.05f);
		Assert.NotEqual(place, lone.transform.localPosition);
		Player.Frames(1);
		Assert.Equal(place, lone.transform.localPosition);
		Assert.Equal(26 - 1, Cards("Pyramid").Count);
		Assert.Equal(100, Number("Score"));
		Assert.Equal(2, Number("Move"));
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void DragOntoAPartnerMatchesAndElsewhereGoesBack()
	{
		Launch(SEED);
		Card six = At(6, 1);
		Vector3 place = six.transform.localPosition;

		// At(6, 5) is the 4, and 6 + 4 is not 13, so the card returns. At(6, 2) is the 7, which
		// completes the pair.
		Player.Drag(six, At(6, 5));
		Player.Frames(1);
		Assert.Equal(place, six.transform.localPosition);
		Assert.Equal(28, Cards("Pyramid").Count);

		Player.Drag(six, At(6, 2));
		Player.Frames(1);
		Assert.Equal(26, Cards("Pyramid").Count);
		Assert.Equal(50, Number("Score"));
	}

	[Fact]
	public void UndoTakesBackAMatchAndADrawThenAlertsMoveFirst()
	{
		Launch(SEED);
		Tap(At(6, 1));
		Tap("DRAW");
		Assert.Single(Cards("Waste"));

		// Undo reverses the latest action first: the draw here, then the match on the next tap.
		Tap("btn_05");
		Assert.Empty(Cards("Waste"));
		Assert.Equal(24, Cards("Stock").Count);
		Assert.True(Cards("Stock").Last().exposed);

		Tap("btn_05");
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.True(At(6, 1).exposed && At(6, 2).exposed);
		Assert.False(At(5, 1).exposed);
		Assert.Equal(0, Number("Score"));

		Tap("btn_05");
		Assert.Contains("Move First", Screen());
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void ClearingARowEarnsItsBonusAndUndoTakesItBack()
	{
		Launch(SEED);
		int gain = 0;
		// Plays one hinted move at a time while row 6 still has cards. Only the last move's gain
		// is kept, so 550 is the move that empties the row, with its bonus.
		while (Cards("Pyramid").Any(c => c.x == 6))
			gain = Gain(() => PlayByHints(1));
		Assert.Equal(550, gain);

		Assert.Equal(-550, Gain(() => Tap("btn_05")));
		Assert.Single(Cards("Pyramid"), c => c.x == 6);
	}
}
