/*
 * Builds the statistics panel at runtime. It pauses play, creates one root object under gameView,
 * and fills it with a dimming cover, a green panel, a title and eight label/value rows whose
 * values come from SecurityPlayerPrefs. The rows are stacked with a running y offset, so the order
 * of the row blocks in ShowStats decides their order on screen. Three handlers close or rebuild
 * the panel: the cover and the close button both play buttonSound, destroy the root and call
 * ShowBetweenGames(false, true), while RESET asks through ShowConfirm and, if accepted, removes
 * the stats and calls ShowStats again. Every object hangs under the one root, so destroying it
 * removes the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Show statistics
	/// </summary>
	void ShowStats () {

		// Pauses play while the panel is up; none of the handlers in this method clear it, they
		// hand control to ShowBetweenGames instead.
		Paused = true;
		// Root of the whole panel, parented with worldPositionStays false and placed at the centre
		// of gameView; every handler below destroys only this object, which takes all its children
		// with it.
		var view = new GameObject ();
		view.transform.SetParent (this.gameView.transform, false);
		view.transform.localPosition = new Vector3 (0, 0, 0);

		// dark cover
		var cover = new GameObject ();
		// Black at 50% alpha dims the game behind the panel.
		cover.AddComponent<Image> ().color = new Color (0f, 0f, 0f, 0.5f);
		// With the default centred anchors these offsets make the cover exactly W_WIDTH by
		// W_HEIGHT around the root, so it covers the whole game area while the root sits at
		// gameView's centre.
		cover.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2f, -W_HEIGHT / 2f);
		cover.GetComponent<RectTransform> ().offsetMax = new Vector2 ( W_WIDTH / 2f,  W_HEIGHT / 2f);
		// Clicking the dimmed area closes the panel the same way the close button does. Because bg
		// is parented later under the same root, it draws above the cover and its Image takes
		// clicks on the panel itself, so only clicks outside the panel reach this button.
		cover.AddComponent<Button>().onClick.AddListener(()=>{
			PlaySound(buttonSound, 1f, 0f);
			// Destroy is deferred to the end of the frame, so the old panel still exists while
			// ShowBetweenGames runs in this same frame.
			Destroy (view);
			ShowBetweenGames(false, true);
		});
		// Makes the cover's own Image the button's target graphic so the button's tint states
		// apply to it.
		cover.GetComponent<Button>().image = cover.GetComponent<Image>();
		cover.transform.SetParent (view.transform, false);
		cover.transform.localPosition = new Vector3 (0, 0, 0);

		// green background
		var bg = new GameObject ();
		// A sliced white sprite tinted dark green forms the panel; slicing keeps the sprite's
		// borders from stretching at 700 by 1040.
		bg.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
		bg.GetComponent<Image> ().type = Image.Type.Sliced;
		bg.GetComponent<Image> ().color = new Color(0, 0.5f, 0);
		bg.AddComponent<Outline> ();
		// Offsets of ±350 and ±520 give a 700 by 1040 rect; the title, the first row, the RESET
		// button and the close button all read rect.size from here, so changing these moves them
		// with it.
		bg.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 350,  520);
		bg.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -520);
		bg.transform.SetParent (view.transform, false);

		// Title
		GameObject text;
		text = new GameObject ();
		// The title uses TITLE_FONT while every other text in the panel uses COMMON_FONT.
		text.AddComponent<Text> ().font = Resources.Load<Font> (TITLE_FONT);
		text.GetComponent<Text> ().text = "❖  STATISTICS  ❖";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text> ().color = new Color (0, 0.1f, 0f);
		text.GetComponent<Text> ().fontSize = 60;
		text.AddComponent<Outline> ().effectColor = new Color (0f, 1f, 0f, 0.25f);
		// The title box is 600 by 100, centred on the panel's x axis.
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  50);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		text.transform.SetParent (bg.transform, false);
		// Puts the title 60 units below the panel's top edge: with a 1040-high panel that is 520 -
		// 60 = 460.
		text.transform.localPosition = new Vector3 (0,  bg.GetComponent<RectTransform>().rect.size.y/2f - 60f, 0);

		// values
		var winCount     = SecurityPlayerPrefs.GetInt  ("WinCount", 0);
		// Each stat is read with 0 as the default, so a key that was never written shows as 0, or
		// as 0:00 for the time row.
		var playCount    = SecurityPlayerPrefs.GetInt  ("PlayCount", 0);
		var bestScore    = SecurityPlayerPrefs.GetInt  ("BestScore", 0);
		// Guards against division by zero: with no games played the rate is 0. The cast to float
		// avoids integer division, so 7 wins of 10 plays gives 0.7 rather than 0.
		var winRate      = (playCount > 0) ? (float)winCount / playCount : 0f;
		// Read with GetLong rather than GetInt; it is the only stat here held as a long.
		var bestTime     = SecurityPlayerPrefs.GetLong ("BestTime", 0);
		var bestMove     = SecurityPlayerPrefs.GetInt  ("BestMove", 0);
		var winStreak    = SecurityPlayerPrefs.GetInt  ("WinningStreak", 0);
		var bestStreak   = SecurityPlayerPrefs.GetInt  ("LongestWinningStreak", 0);

		// rows
		var r = bg.GetComponent<RectTransform>().rect.size.y / 2f - 160f;

		// row - won
		var divider      = new GameObject ();
		// Each divider is a 600 by 2 line from the list_line sprite, tinted translucent dark
		// green.
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		// r starts at 520 - 160 = 360 for a 1040-high panel, the centre of the first row. Only
		// this first divider sits above its row, at r + 50 = 410; every later divider is placed at
		// r - 50 before r drops by 100.
		divider.transform.localPosition = new Vector3 (0,  r + 50f, 0);

		// Labels use a 600-wide box aligned left, so their text starts at x = -300 inside the
		// panel.
		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Games Won";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f);
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// N0 formats with group separators and no decimals under the current culture, so 12345
		// becomes 12,345 in an English culture.
		text.GetComponent<Text> ().text = winCount.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		// Value boxes are 560 wide, 40 narrower than the label boxes, so right-aligned values end
		// at x = 280, 20 units inside where the label box ends; label and value share the same row
		// y.
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - win rate
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Each following row repeats this step: a divider halfway between the previous row and
		// this one, then r drops by 100. From r = 360 the divider lands at 310 and the Win Rate
		// row at 260.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Win Rate";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// P0 multiplies by 100 and rounds to a whole percent, so 0.7 shows as 70%; spacing and
		// sign placement follow the current culture.
		text.GetComponent<Text> ().text = winRate.ToString ("P0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - games
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Games Played row: divider at 210, row at 160.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Games Played";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = playCount.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - winning streaks
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Winning Streak row: divider at 110, row at 60.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Winning Streak";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// WinningStreak is shown as stored; this method never compares it with
		// LongestWinningStreak.
		text.GetComponent<Text> ().text = winStreak.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - longest winning streak
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Longest Winning Streak row: divider at 10, row at -40; from here on the rows sit below
		// the panel's centre.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Longest Winning Streak";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = bestStreak.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - fastest win
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Fastest Win row: divider at -90, row at -140.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Fastest Win";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// Splits bestTime into whole minutes and a two-digit remainder using integer division and
		// modulo on the long: 125 shows as 2:05, the default 0 as 0:00, and minutes are not
		// padded, so 754 gives 12:34.
		text.GetComponent<Text> ().text = (bestTime / 60).ToString ("D") + ":" + (bestTime % 60).ToString ("D2");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - fewest moves
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Fewest Moves row: divider at -190, row at -240.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Fewest Moves";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// When the key is absent this shows 0, the same as a stored 0.
		text.GetComponent<Text> ().text = bestMove.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		// row - best score
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Best Score row: divider at -290, row at -340.
		r -= 100f;

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "Best Score";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		text.GetComponent<Text> ().color = new Color (1, 1, 0, 0.75f); // gold
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);

		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = bestScore.ToString ("N0");
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
		text.GetComponent<Text> ().color = Color.white;
		text.GetComponent<Text> ().fontSize = 40;
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 280,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
		text.transform.SetParent (bg.transform, false);
		text.transform.localPosition = new Vector3 (0, r, 0);
		
		// row - last
		divider      = new GameObject ();
		divider.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/list_line");
		divider.GetComponent<Image> ().type = Image.Type.Sliced;
		divider.GetComponent<Image> ().color = new Color (0, 0.25f, 0, 0.5f);
		divider.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 300,  1);
		divider.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -1);
		divider.transform.SetParent (bg.transform, false);
		divider.transform.localPosition = new Vector3 (0,  r - 50f, 0);
		// Closing divider below the last row at -390; r ends at -440 and is not read after this.
		r -= 100f;

		GameObject btn;
		// RESET button: a 200 by 80 sliced green sprite drawn at half alpha.
		btn = new GameObject ();
		btn.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_green");
		btn.GetComponent<Image> ().type = Image.Type.Sliced;
		btn.GetComponent<Image> ().color = new Color (1, 1, 1, 0.5f);
		btn.AddComponent<Outline> ();
		btn.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 100,  40);
		btn.GetComponent<RectTransform> ().offsetMin = new Vector2 (-100, -40);
		btn.AddComponent<Button>().image = btn.GetComponent<Image>();
		// The click deletes nothing by itself; it only opens a confirmation through ShowConfirm
		// and passes a callback that receives the user's choice.
		btn.GetComponent<Button>().onClick.AddListener(()=>{
			PlaySound(buttonSound, 1f, 0f);

			// confirm
			ShowConfirm("Remove All Stats?", "Are you sure to remove all statistics?", "REMOVE NOW", "CANCEL", delegate(bool ok){
				// Cancel, with ok false, leaves the stats and this panel as they are.
				if(ok){
					// After RemoveStats the old root is destroyed and ShowStats runs again,
					// building a fresh panel whose rows re-read SecurityPlayerPrefs; the new call
					// also sets Paused again.
					RemoveStats();

					// restart
					Destroy(view);
					ShowStats();
				}
			}, false);
		});
		// Set before parenting, but SetParent with worldPositionStays false keeps this value as
		// the local position, so the button ends up at x = -200 and y = -520 + 70 = -450, the
		// bottom left of the panel.
		btn.transform.localPosition = new Vector3 (-200, -bg.GetComponent<RectTransform>().rect.size.y/2f + 70f, 0);
		btn.transform.SetParent (bg.transform, false);

		// The RESET label is a child of the button, so it moves with it and fills the same 200 by
		// 80 box.
		text = new GameObject ();
		text.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		text.GetComponent<Text> ().text = "RESET";
		text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text> ().fontSize = 40;
		text.GetComponent<Text> ().color = new Color (1, 1, 1, 0.75f);
		text.AddComponent<Outline> ();
		text.GetComponent<RectTransform> ().offsetMax = new Vector2 ( 100,  40);
		text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-100, -40);
		text.transform.SetParent (btn.transform, false);
		text.transform.localPosition = new Vector3 (0, 0,  0);

		// button
		btn = new GameObject ();
		// Close button: the bt_close sprite at its native pixel size, so its size follows the
		// image asset.
		btn.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_close");
		btn.GetComponent<Image> ().SetNativeSize ();
		// Same close path as the cover: sound, destroy the root, then ShowBetweenGames(false,
		// true).
		btn.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound(buttonSound, 1f, 0f);
			Destroy(view);
			ShowBetweenGames(false, true);
		});
		btn.GetComponent<Button> ().image = btn.GetComponent<Image>();
		btn.transform.SetParent (bg.transform, false);
		// Places the close button 50 units in from the panel's top-right corner: (350 - 50, 520 -
		// 50) = (300, 470).
		btn.transform.localPosition = new Vector3 (bg.GetComponent<RectTransform>().rect.size.x / 2f - 50,
			bg.GetComponent<RectTransform>().rect.size.y / 2f - 50,
			0);
	}
}
