/*
 * Checks the saved game file across launches. A relaunch restores the piles, score, move count,
 * clock, stock runs and undo history. A file holding another serialized type, or an allowed type
 * that is not a game, is discarded and a fresh deal starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : Table
{
	/// <summary>
	/// Lists each pile's cards in board order as rank_suit, adding e to exposed cards outside the
	/// foundation, so two boards can be compared as one string.
	/// </summary>
	static string Piles()
	{
		return string.Join(" ", new[] { "Pyramid", "Stock", "Waste", "Foundation" }.Select(p => string.Join(",", Cards(p).OrderBy(c => c.x).ThenBy(c => c.y).Select(c => c.Rank + "_" + c.Suit + (c.exposed && p != "Foundation" ? "e" : "")))));
	}

	[Fact]
	public void NextLaunchResumesTheSavedGameWithItsHistory()
	{
		Launch(2);
		Tap(At(6, 1));
		Tap("DRAW");
		Player.Frames(9);
		string piles = Piles();
		int score = Number("Score"), time = Seconds();

		// A different seed shows that the cards come from the save and not from a new deal.
		Launch(3);
		Assert.Equal(piles, Piles());
		Assert.Equal(score, Number("Score"));
		Assert.Equal(2, Number("Move"));
		Assert.Equal(time, Seconds());
		Assert.Equal("4", StockRuns());

		Tap("btn_05");
		Assert.Empty(Cards("Waste"));
		Tap("btn_05");
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.Empty(Scene.Errors);
	}

	[Serializable]
	public class Intruder
	{
		public int[] game = new int[52];
	}

	[Fact]
	public void ASaveNamingAnotherTypeIsRefusedAndANewGameDealt()
	{
		// Writes the file where the game reads its save, under the data folder Table points the
		// game to.
		Directory.CreateDirectory(Path.Combine(Data, "data"));
		using (FileStream file = File.Create(Path.Combine(Data, "data", "playinfo.dat")))
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(file, new Intruder());
#pragma warning restore SYSLIB0011

		Launch();
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.Equal(24, Cards("Stock").Count);

		// A save holding a type the binder allows, but not a game, is dropped too.
		using (FileStream file = File.Create(Path.Combine(Data, "data", "playinfo.dat")))
#pragma warning disable SYSLIB0011
			new BinaryFormatter().Serialize(file, "a note");
#pragma warning restore SYSLIB0011

		Launch();
		Assert.Equal(28, Cards("Pyramid").Count);
		Assert.Empty(Scene.Errors);
	}
}
