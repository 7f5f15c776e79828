// The start, standing in for the Unity player: it loads the game's scene as Unity would, runs the
// frame loop and takes typed commands, one a line: show, tap N, drag N M, wait S, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	const float STEP = 1f / 60;

	/// <summary>
	/// Sets the scene up: a 1080 x 1920 screen at 420 dpi, the main camera, and under a root object
	/// the "Game" object with its ads script, the game and the game's sound clips, then activated.
	/// </summary>
	public static Game Launch()
	{
		UnityEngine.Screen.width = 1080;
		UnityEngine.Screen.height = 1920;
		UnityEngine.Screen.dpi = 420;
		new GameObject("Main Camera").AddComponent<Camera>().orthographic = true;
		GameObject root = new GameObject("Root");
		GameObject holder = new GameObject("Game");
		holder.transform.SetParent(root.transform, false);
		holder.SetActive(false);
		holder.AddComponent<GoogleMobileAdsScript>();
		Game game = holder.AddComponent<Game>();
		foreach (FieldInfo clip in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(AudioClip)))
			clip.SetValue(game, AudioClip.Create(clip.Name, 1, 1, 44100, false));
		holder.SetActive(true);
		return game;
	}

	public static void Main()
	{
		Launch();
		Frames(3);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0)
				continue;
			Execute(line.Trim());
			Frames(1);
			Console.Write(Show());
		}
	}

	/// <summary>Runs one typed command; an unknown one is said to be so.</summary>
	public static void Execute(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		List<Component> clickables = Clickables();
		Func<int, Component> pick = i => int.Parse(words[i]) - 1 < clickables.Count ? clickables[int.Parse(words[i]) - 1] : null;
		switch (words[0])
		{
			case "show": break;
			case "tap": Tap(pick(1)); break;
			case "drag": Drag(pick(1), pick(2)); break;
			case "wait": Frames(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "pause": Scene.Pause(true); break;
			case "resume": Scene.Pause(false); break;
			default: Console.WriteLine("Commands: show, tap N, drag N M, wait S, pause, resume, quit"); break;
		}
	}

	/// <summary>Runs frames of 1/60 s for that many seconds of game time.</summary>
	public static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / STEP); i++)
			Scene.Step(STEP);
	}

	/// <summary>Every active Button, Toggle and pointer handler, in scene order.</summary>
	public static List<Component> Clickables()
	{
		List<Component> found = new List<Component>();
		foreach (GameObject go in Scene.All().Where(g => g.activeInHierarchy))
		{
			Component c = (Component)go.GetComponent<Selectable>() ?? go.GetComponent<IPointerClickHandler>() as Component;
			if (c != null && (!(c is Behaviour b) || b.enabled))
				found.Add(c);
		}
		return found;
	}

	/// <summary>A clickable's first active text, or else its sprite (a card's face or back), or else its object's name.</summary>
	public static string Name(Component c)
	{
		Text text = c.GetComponentInChildren<Text>();
		if (text != null && text.text.Length > 0)
			return text.text;
		Image image = c.GetComponent<Image>();
		if (image == null || image.sprite == null)
			image = Images(c.gameObject).LastOrDefault(i => i.enabled && i.sprite != null);
		return image != null && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name) ? image.sprite.name : c.gameObject.name;
	}

	static IEnumerable<Image> Images(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (!child.activeInHierarchy)
				continue;
			Image image = child.GetComponent<Image>();
			if (image != null)
				yield return image;
			foreach (Image inner in Images(child))
				yield return inner;
		}
	}

	/// <summary>A tap: a Button's onClick when interactable, a Toggle flips, a pointer handler's OnPointerClick.</summary>
	public static void Tap(Component c)
	{
		Scene.Run(() =>
		{
			if (c is Button button && button.interactable)
				button.onClick.Invoke();
			else if (c is Toggle toggle && toggle.interactable)
				toggle.isOn = !toggle.isOn;
			else if (c is IPointerClickHandler handler)
				handler.OnPointerClick(new PointerEventData { position = Pixel(c) });
		});
	}

	/// <summary>A drag that begins on one clickable, moves to another's position and ends there.</summary>
	public static void Drag(Component from, Component to)
	{
		Scene.Run(() =>
		{
			(from as IBeginDragHandler)?.OnBeginDrag(new PointerEventData { position = Pixel(from) });
			(from as IDragHandler)?.OnDrag(new PointerEventData { position = Pixel(to) });
			(from as IEndDragHandler)?.OnEndDrag(new PointerEventData { position = Pixel(to) });
		});
	}

	static Vector2 Pixel(Component c)
	{
		return Camera.main.WorldToScreenPoint(c.transform.position);
	}

	/// <summary>The screen as text: the active texts, then the clickables numbered with their positions, lit ones marked.</summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder("Texts:\n");
		foreach (GameObject go in Scene.All().Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && text.text.Length > 0)
				screen.Append("  ").Append(text.text.Replace("\n", " ")).Append('\n');
		}
		screen.Append("Clickables:\n");
		List<Component> clickables = Clickables();
		for (int i = 0; i < clickables.Count; i++)
		{
			Vector3 at = clickables[i].transform.position;
			screen.Append(string.Format(CultureInfo.InvariantCulture, "  {0}. {1} ({2:0}, {3:0}){4}\n", i + 1, Name(clickables[i]), at.x, at.y, Lit(clickables[i]) ? " lit" : ""));
		}
		return screen.ToString();
	}

	/// <summary>Whether a clickable's Highlight child image is shown, as a hint or a drag lights it.</summary>
	static bool Lit(Component c)
	{
		return Enumerable.Range(0, c.transform.childCount).Select(c.transform.GetChild)
			.Any(t => t.gameObject.name == "Highlight" && t.gameObject.activeInHierarchy && t.GetComponent<Image>() is Image image && image.enabled);
	}
}
