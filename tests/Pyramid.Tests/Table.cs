using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh data folder for each test, and the game launched through the player's scene set-up,
/// driven as the player drives it.
/// </summary>
public abstract class Table : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "pyramid-tests", Guid.NewGuid().ToString("N"));
	static readonly string zone = Environment.GetEnvironmentVariable("TZ");

	protected Table()
	{
		Environment.SetEnvironmentVariable("PYRAMID_DATA_PATH", Path.Combine(Data, "data"));
		Environment.SetEnvironmentVariable("PYRAMID_CACHE_PATH", Path.Combine(Data, "cache"));
		Scene.Unload();
		Scene.Errors.Clear();
	}

	public virtual void Dispose()
	{
		Scene.Unload();
		Directory.Delete(Data, true);
		Zone(zone);
	}

	/// <summary>Puts the machine's local time in that time zone (TZ) until the test ends.</summary>
	protected static void Zone(string id)
	{
		Environment.SetEnvironmentVariable("TZ", id);
		TimeZoneInfo.ClearCachedData();
	}

	/// <summary>Launches the game (again, on the same saved data) and lets the deal finish.</summary>
	protected Game Launch(int seed = 1)
	{
		Scene.Unload();
		UnityEngine.Random.InitState(seed);
		Game game = Player.Launch();
		Player.Frames(3);
		return game;
	}

	protected static string Screen() { return Player.Show(); }

	protected static List<Card> Cards(string pile)
	{
		return Scene.All().First(g => g.name == pile && g.activeInHierarchy).GetComponentsBelow<Card>();
	}

	/// <summary>The runs left, as the stock shows them.</summary>
	protected static string StockRuns()
	{
		return Scene.All().First(g => g.name == "Stock").GetComponentInChildren<UnityEngine.UI.Text>().text;
	}

	protected static Card At(int x, int y)
	{
		return Cards("Pyramid").Single(c => c.x == x && c.y == y);
	}

	/// <summary>A number the screen shows after its label, e.g. Number("Score") for "Score : 1,050".</summary>
	protected static int Number(string label)
	{
		return int.Parse(System.Text.RegularExpressions.Regex.Match(Screen(), label + @" : ([0-9,]+)").Groups[1].Value.Replace(",", ""));
	}

	/// <summary>What an action changes the score by, less the 2 points the clock takes each tenth second.</summary>
	protected static int Gain(Action action)
	{
		int score = Number("Score"), tenths = Seconds() / 10;
		action();
		return Number("Score") - score + 2 * (Seconds() / 10 - tenths);
	}

	protected static int Seconds()
	{
		var time = System.Text.RegularExpressions.Regex.Match(Screen(), @"Time : (\d+):(\d\d)");
		return int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
	}

	protected static bool FaceUp(Card card) { return card.transform.GetChild(1).gameObject.activeSelf; }

	protected static Component Clickable(string name)
	{
		return Player.Clickables().Last(c => Player.Name(c) == name);
	}

	/// <summary>Taps the clickable of that name (the last one shown, the one on top) and runs a second of frames.</summary>
	protected static void Tap(string name)
	{
		Player.Tap(Clickable(name));
		Player.Frames(1);
	}

	protected static void Tap(Component c)
	{
		Player.Tap(c);
		Player.Frames(1);
	}

	/// <summary>A tap outside the panel on top: on its full-screen backdrop.</summary>
	protected static void TapOutside()
	{
		Tap(Player.Clickables().Last(c => ((RectTransform)c.transform).rect.width >= 750));
	}

	/// <summary>A tap on the unnamed hit area of a settings row, found by the row's label.</summary>
	protected static void TapRow(string label)
	{
		float y = Scene.All().Last(g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Text>()?.text == label).transform.position.y;
		Tap(Player.Clickables().Last(c => Player.Name(c) == "New Game Object" && c.transform.position.y == y));
	}

	protected static T Field<T>(Game game, string name)
	{
		return (T)typeof(Game).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
	}

	/// <summary>The pyramid card the hint lit, or null.</summary>
	protected static Card Lit()
	{
		return Cards("Pyramid").LastOrDefault(c => c.Highlight.enabled);
	}

	protected static bool DrawLit()
	{
		return Clickable("DRAW").transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled;
	}

	/// <summary>Plays by the game's own hint (menu 4): taps the lit card, or DRAW when it is lit, until neither is.</summary>
	protected static void PlayByHints(int moves = 500)
	{
		for (int i = 0; i < moves && Cards("Pyramid").Count > 0; i++)
		{
			Tap("btn_04");
			if (Lit() == null && !DrawLit())
			{
				// The menu does nothing while cards still move, as after a recycle.
				Player.Frames(1);
				Tap("btn_04");
			}
			if (Lit() != null)
				Tap(Lit());
			else if (DrawLit())
				Tap("DRAW");
			else
				return;
		}
	}

	/// <summary>What the game and the stand-ins print on standard output while the action runs.</summary>
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}
}

static class SceneExtensions
{
	public static List<T> GetComponentsBelow<T>(this GameObject go)
	{
		List<T> found = new List<T>();
		for (int i = 0; i < go.transform.childCount; i++)
		{
			T t = go.transform.GetChild(i).GetComponent<T>();
			if (t != null)
				found.Add(t);
		}
		return found;
	}
}
