using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawTests : Table
{
	static void DrawAll()
	{
		while (Cards("Stock").Count > 0)
			Tap("DRAW");
	}

	static string StockSprite()
	{
		return Scene.All().First(g => g.name == "Stock").transform.GetChild(0).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void DrawMovesTheStockTopThenRecyclesThenIsDisabled()
	{
		PlayerPrefs.SetInt("Runs", 2);
		Launch();
		// Runs set to 2 shows 1, because the stock counts the recycles left.
		Assert.Equal("1", StockRuns());
		Card top = Cards("Stock").Last();

		Tap("DRAW");
		Assert.Equal(top, Cards("Waste").Single());
		Assert.True(top.exposed && FaceUp(top));
		Assert.True(Cards("Stock").Last().exposed);
		Assert.Equal(1, Number("Move"));

		DrawAll();
		Assert.Equal(24, Cards("Waste").Count);
		// While a recycle is left, DRAW stays enabled even with an empty stock.
		Assert.True(Clickable("DRAW").GetComponent<Button>().interactable);

		Tap("DRAW");
		// The recycled cards take a frame to move back.
		Player.Frames(1);
		Assert.Equal(24, Cards("Stock").Count);
		Assert.Empty(Cards("Waste"));
		// Recycling keeps the order, so the first card drawn is back on top.
		Assert.Equal(top, Cards("Stock").Last());
		Assert.Equal("", StockRuns());
		// With no recycles left, the stock shows the ban sprite.
		Assert.Equal("card_ban", StockSprite());

		DrawAll();
		Assert.False(Clickable("DRAW").GetComponent<Button>().interactable);
		Tap("DRAW");
		// A tap on the disabled button draws nothing.
		Assert.Equal(24, Cards("Waste").Count);
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void UndoOfARecycleTurnsTheStockBackIntoTheWaste()
	{
		PlayerPrefs.SetInt("Runs", 2);
		Launch();
		DrawAll();
		Tap("DRAW");
		Player.Frames(1);

		Tap("btn_05");
		Player.Frames(1);
		Assert.Empty(Cards("Stock"));
		Assert.Equal(24, Cards("Waste").Count);
		Assert.True(Cards("Waste").Last().exposed);
		Assert.Equal("1", StockRuns());
		Assert.Equal("card_recycle", StockSprite());
	}

	[Fact]
	public void UndoEnablesDrawAgainWithNoRunsLeft()
	{
		PlayerPrefs.SetInt("Runs", 1);
		Launch();
		DrawAll();
		Assert.False(Clickable("DRAW").GetComponent<Button>().interactable);

		Tap("btn_05");
		Assert.True(Clickable("DRAW").GetComponent<Button>().interactable);
		Assert.Single(Cards("Stock"));
		Assert.Equal(23, Cards("Waste").Count);
	}
}
