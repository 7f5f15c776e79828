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

	protected Table()
	{
		Environment.SetEnvironmentVariable("PYRAMID_DATA_PATH", Path.Combine(Data, "data"));
		Environment.SetEnvironmentVariable("PYRAMID_CACHE_PATH", Path.Combine(Data, "cache"));
		Scene.Unload();
		Scene.Errors.Clear();
	}

	public void Dispose()
	{
		Scene.Unload();
		Directory.Delete(Data, true);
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
