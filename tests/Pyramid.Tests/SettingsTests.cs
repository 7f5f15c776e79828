/*
 * Drives the options panel (btn_01) and the theme panel (btn_02). Checks that each choice is
 * written to PlayerPrefs, takes effect at once and survives a relaunch. Changing the stock runs
 * after play has begun asks for confirmation and then deals anew. The sound and music switches
 * silence their audio sources, and the menu rows open the rules and a store link.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Table
{
	[Fact]
	public void StockRunsAsksSavesAndDealsAnew()
	{
		Launch();
		Tap("btn_01");
		// Choosing 3 runs on a game already played asks before dealing again. After OK the stock
		// shows 2 runs left and the options panel closes.
		Tap("3");
		Assert.Contains("Change Stock Runs", Screen());
		Tap("OK");
		Player.Frames(3);

		Assert.Equal(3, PlayerPrefs.GetInt("Runs", 0));
		Assert.Equal("2", StockRuns());
		Assert.DoesNotContain("OPTIONS", Screen());

		// On the fresh deal, choosing the value already saved asks nothing.
		Tap("btn_01");
		Tap("3");
		Assert.DoesNotContain("Change Stock Runs", Screen());

		// Picking 1 and then CANCEL leaves the saved runs at 3 and the stock full.
		Tap("1");
		Tap("CANCEL");
		Assert.DoesNotContain("Change Stock Runs", Screen());
		Assert.Equal(3, PlayerPrefs.GetInt("Runs", 0));
		Assert.Equal(24, Cards("Stock").Count);

		// After a draw the game is relaunched from its save. Choosing 3, the saved value, still
		// asks nothing.
		Tap("DRAW");
		Launch();
		Tap("btn_01");
		Tap("3");
		Assert.DoesNotContain("Change Stock Runs", Screen());
		Assert.Empty(Scene.Errors);
	}

	static Toggle Switch(string label)
	{
		// The last active text with this label gives the row's height, and the one toggle at that
		// height is returned.
		float y = Scene.All().Last(g => g.activeInHierarchy && g.GetComponent<Text>()?.text == label).transform.position.y;
		return Player.Clickables().OfType<Toggle>().Single(t => t.transform.position.y == y);
	}

	[Fact]
	public void SoundMusicAndAutoHintSwitchAndAreSaved()
	{
		Game game = Launch();
		AudioSource sound = Field<AudioSource>(game, "audioSource"), music = Field<AudioSource>(game, "musicSource");
		Assert.True(music.isPlaying);
		Tap("btn_01");

		Tap(Switch("Sound"));
		int played = sound.played.Count;
		// With sound off, opening the theme panel adds nothing to the sound source's played list.
		// TapOutside then closes the panel.
		Tap("btn_02");
		Assert.Equal(played, sound.played.Count);
		TapOutside();
		Tap(Switch("Music"));
		Assert.False(music.isPlaying);
		Tap(Switch("Auto Hint"));
		Assert.Equal("False", PlayerPrefs.GetString("isSound", ""));
		Assert.Equal("False", PlayerPrefs.GetString("isMusic", ""));
		Assert.Equal("False", PlayerPrefs.GetString("AutoHint", ""));
		Tap(Switch("Music"));
		Assert.True(music.isPlaying);

		Tap("solitaire");
		Assert.Equal("market://details?id=com.mileto.solitaire", Application.openedURL);
		TapRow("How To Play");
		Assert.Contains("How to Play", Screen());
		Assert.DoesNotContain("OPTIONS", Screen());

		game = Launch();
		Assert.True(Field<AudioSource>(game, "musicSource").isPlaying);
		Player.Frames(20);
		// With Auto Hint off, twenty idle seconds light neither a pyramid card nor DRAW.
		Assert.Null(Lit());
		Assert.False(DrawLit());
		Tap("btn_01");
		Assert.False(Switch("Sound").isOn);
		Assert.True(Switch("Music").isOn);
		Assert.False(Switch("Auto Hint").isOn);
	}

	[Fact]
	public void RulesOpenAndClose()
	{
		Launch();
		Tap("btn_01");
		TapRow("How To Play");
		Assert.Contains("Game Rule", Screen());
		Tap("bt_close");
		Assert.DoesNotContain("How to Play", Screen());

		Tap("btn_01");
		TapRow("How To Play");
		TapOutside();
		Assert.DoesNotContain("How to Play", Screen());
	}

	[Fact]
	public void ThemeAppliesToEveryCardAndTheTableAndIsUsedAtTheNextLaunch()
	{
		Launch(2);
		Tap(At(6, 1));
		Tap("DRAW");
		Tap("btn_02");
		Assert.Contains("THEME", Screen());
		// Picks the third button named 1_1 on the theme panel, which the saved ThemeFace of 3 and
		// the sprite paths below show to be face set 3.
		Tap(Player.Clickables().OfType<Button>().Where(c => Player.Name(c) == "1_1").ElementAt(2));
		Tap("back_04");
		Tap("thumb_05");

		Assert.Equal(3, PlayerPrefs.GetInt("ThemeFace", 0));
		Assert.Equal(4, PlayerPrefs.GetInt("ThemeBack", 0));
		Assert.Equal(5, PlayerPrefs.GetInt("ThemeBG", 0));
		AssertTheme();

		Launch(2);
		AssertTheme();
	}

	static void AssertTheme()
	{
		foreach (Card card in new[] { "Pyramid", "Stock", "Waste", "Foundation" }.SelectMany(Cards))
		{
			// Child 1 of each card holds the face image and child 2 the back, as in Table's
			// FaceUp.
			Assert.Same(Resources.Load<Sprite>("Images/Cards/3/" + card.Rank + "_" + card.Suit), card.transform.GetChild(1).GetComponent<Image>().sprite);
			Assert.Same(Resources.Load<Sprite>("Images/Cards/back_04"), card.transform.GetChild(2).GetComponent<Image>().sprite);
		}
		Assert.Contains(Scene.All(), g => g.activeInHierarchy && g.GetComponent<Image>()?.sprite == Resources.Load<Sprite>("Images/Backgrounds/bg_05"));
	}
}
