/*
 * Builds a modal theme picker entirely from UI objects created in code, and applies the player's
 * choice of card face, card back and background. ShowThemeMenu pauses the game and puts everything
 * under one "Theme" root: a dimming backdrop, a green frame with a title, three labelled rows of
 * thumbnail buttons each with a yellow highlight, and a close button. The backdrop and the close
 * button both destroy that root and call ShowBetweenGames. Each thumbnail's handler passes the
 * current values for the other two settings and only its own row's highlight to ChangeTheme.
 * ChangeTheme re-themes every entry of the four card lists or swaps the background only when a
 * value differs, stores changed values through SecurityPlayerPrefs, and repositions whichever
 * highlights it was given.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour {
	
	private void ShowThemeMenu () {
		Paused = true;
		GameObject view = new GameObject("Theme");
		// Passing false keeps the local offsets and positions below relative to gameView instead
		// of preserving a world position.
		view.transform.SetParent (gameView.transform, false);
		view.transform.localPosition = new Vector3 (0, 0, 0);

		GameObject part;
		
		GameObject button, label, highlight;
		
		// Full-screen backdrop spanning W_WIDTH × W_HEIGHT at 1/4 alpha, acting as a button so a
		// tap outside the frame closes the menu. The frame is added later as a sibling, so it
		// draws on top and takes clicks inside its own area.
		part = new GameObject ();
		part.AddComponent<Image> ().color = new Color (0, 0, 0, 1f / 4f);
		part.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2, -W_HEIGHT / 2);
		part.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH / 2, W_HEIGHT / 2);
		part.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f, 0f);
			Destroy (view);
			ShowBetweenGames(false, true);
		});
		part.GetComponent<Button> ().image = part.GetComponent<Image> ();
		part.transform.SetParent (view.transform, false);
		part.transform.localPosition = new Vector3 (0, 0, 0);
		
		GameObject frame = new GameObject ();
		frame.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_white");
		frame.GetComponent<Image> ().type = Image.Type.Sliced;
		frame.GetComponent<Image> ().color = new Color (0, .5f, 0);
		frame.AddComponent<Outline> ();
		frame.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 380);
		frame.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -380);
		frame.transform.SetParent (view.transform, false);
		// With a half height of 380, this centre puts the frame's bottom edge exactly
		// BANNER_HEIGHT + 3 above the bottom of the screen.
		frame.transform.localPosition = new Vector3 (0, -W_HEIGHT / 2 + 380 + BANNER_HEIGHT + 3, 0);
		
		// headline
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (TITLE_FONT, typeof(Font));
		label.GetComponent<Text> ().text = "❖ THEME ❖";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		label.GetComponent<Text> ().color = new Color (0, 0.1f, 0);
		label.GetComponent<Text> ().fontSize = 60;
		Outline outlineTheme = label.AddComponent<Outline> ();
		outlineTheme.effectColor = new Color (0, 1, 0, 1f / 4f);
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		label.transform.SetParent (frame.transform, false);
		// rect.size.y is 760 from the offsets above, so the title centre lands at 380 - 50 = 330,
		// 50 below the frame's top edge.
		label.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 50, 0);
		

		// FACES
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT, typeof(Font));
		label.GetComponent<Text> ().text = "Card Faces";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		label.GetComponent<Text> ().color = Color.white;
		label.GetComponent<Text> ().fontSize = 40;
		label.AddComponent<Outline> ();
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (320, 30);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-320, -30);
		label.transform.SetParent (frame.transform, false);
		// Each row places its label at top - 120 - k·220 and its strip 105 lower, with k = 0, 1, 2
		// for faces, backs and backgrounds; for faces that is label y = 260 and strip y = 155.
		label.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50, 0);
		
		// The Mask clips children to this 630 × 200 area; with showMaskGraphic false, the Image it
		// relies on is not drawn.
		GameObject cards = new GameObject ("ScrollView");
		cards.AddComponent<Mask> ().showMaskGraphic = false;
		cards.AddComponent<Image> ();
		cards.GetComponent<RectTransform> ().offsetMax = new Vector2 (315, 100);
		cards.GetComponent<RectTransform> ().offsetMin = new Vector2 (-315, -100);
		cards.transform.SetParent (frame.transform, false);
		cards.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 105, 0);
		
		// Transparent content panel that holds the row's thumbnails and its highlight.
		part = new GameObject ();
		part.AddComponent<Image> ().color = Color.clear;
		part.GetComponent<RectTransform> ().offsetMax = new Vector2 (315, 100);
		part.GetComponent<RectTransform> ().offsetMin = new Vector2 (-315, -100);
		part.transform.SetParent (cards.transform, false);
		part.transform.localPosition = new Vector3 (0, 0, 0);
		
		// The highlight is 98 × 142, 8 larger on every side than an 82 × 126 thumbnail. Value n
		// maps to slot n - 1, matching the button formula (i - 2.5)·105; face 1 gives -262.5 and
		// face 6 gives 262.5.
		highlight = new GameObject ("Highlight");
		highlight.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/highlight");
		highlight.GetComponent<Image> ().color = Color.yellow;
		highlight.GetComponent<Image> ().type = Image.Type.Sliced;
		highlight.GetComponent<RectTransform> ().offsetMax = new Vector2 (49, 71);
		highlight.GetComponent<RectTransform> ().offsetMin = new Vector2 (-49, -71);
		highlight.transform.SetParent (part.transform);
		highlight.transform.localPosition = new Vector3 ((_theme_face - 1 - 2.5f) * 105, 0);
		
		// Separate alias because `highlight` is reassigned for later rows. Lambdas capture
		// variables, not values, so without it every face button would move the background row's
		// highlight.
		GameObject face_highlight = highlight;
		
		for (int i = 0; i < THEME_FACES; i++) {
			// A per-iteration copy, because a for-loop variable is shared across iterations;
			// capturing i would make every button see THEME_FACES.
			int face = i + 1;
			button = new GameObject ();
			button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/Cards/" + (i + 1) + "/1_1");
			button.GetComponent<RectTransform> ().offsetMax = new Vector2 (41, 63);
			button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-41, -63);
			button.AddComponent<Button> ().image = button.GetComponent<Image> ();
			button.GetComponent<Button>().onClick.AddListener(() => {
				PlaySound (buttonSound, 1f, 0f);
				// _theme_back and _theme_bg are read at click time, so the other settings stay as
				// they currently are, and only the face highlight is passed to move.
				ChangeTheme(face, face_highlight, _theme_back, null, _theme_bg, null);
			});
			button.transform.SetParent (part.transform, false);
			button.transform.localPosition = new Vector3 ((i - 2.5f) * 105, 0);
		}
		
		// Moved to last sibling so it draws over the thumbnails created after it; otherwise they
		// would cover it.
		highlight.transform.SetAsLastSibling ();
		
		// BACKS
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT, typeof(Font));
		label.GetComponent<Text> ().text = "Card Backs";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		label.GetComponent<Text> ().color = Color.white;
		label.GetComponent<Text> ().fontSize = 40;
		label.AddComponent<Outline> ();
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (320, 30);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-320, -30);
		label.transform.SetParent (frame.transform, false);
		label.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 220, 0);
		
		cards = new GameObject ("ScrollView");
		cards.AddComponent<Mask> ().showMaskGraphic = false;
		cards.AddComponent<Image> ();
		cards.GetComponent<RectTransform> ().offsetMax = new Vector2 (315, 100);
		cards.GetComponent<RectTransform> ().offsetMin = new Vector2 (-315, -100);
		cards.transform.SetParent (frame.transform, false);
		cards.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 220 - 105, 0);
		
		part = new GameObject ();
		part.AddComponent<Image> ().color = Color.clear;
		part.GetComponent<RectTransform> ().offsetMax = new Vector2 (315, 100);
		part.GetComponent<RectTransform> ().offsetMin = new Vector2 (-315, -100);
		part.transform.SetParent (cards.transform, false);
		part.transform.localPosition = new Vector3 (0, 0, 0);
		
		highlight = new GameObject ("Highlight");
		highlight.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/highlight");
		highlight.GetComponent<Image> ().color = Color.yellow;
		highlight.GetComponent<Image> ().type = Image.Type.Sliced;
		highlight.GetComponent<RectTransform> ().offsetMax = new Vector2 (49, 71);
		highlight.GetComponent<RectTransform> ().offsetMin = new Vector2 (-49, -71);
		highlight.transform.SetParent (part.transform);
		// Same slot formula as the face row, driven by the stored back value.
		highlight.transform.localPosition = new Vector3 ((_theme_back - 1 - 2.5f) * 105, 0);
		
		GameObject back_highlight = highlight;
		
		for (int i = 0; i < THEME_BACKS; i++) {
			int back = i + 1;
			button = new GameObject ();
			button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/Cards/back_0" + (i + 1));
			button.GetComponent<RectTransform> ().offsetMax = new Vector2 (41, 63);
			button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-41, -63);
			button.AddComponent<Button> ().image = button.GetComponent<Image> ();
			button.GetComponent<Button>().onClick.AddListener(() => {
				PlaySound (buttonSound, 1f, 0f);
				// Only the back changes; face and background are re-sent unchanged, so ChangeTheme
				// skips them.
				ChangeTheme(_theme_face, null, back, back_highlight, _theme_bg, null);
			});
			button.transform.SetParent (part.transform, false);
			button.transform.localPosition = new Vector3 ((i - 2.5f) * 105, 0);
		}
		
		highlight.transform.SetAsLastSibling ();
		
		// BACKGROUNDS
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT, typeof(Font));
		label.GetComponent<Text> ().text = "Backgrounds";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		label.GetComponent<Text> ().color = Color.white;
		label.GetComponent<Text> ().fontSize = 40;
		label.AddComponent<Outline> ();
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (320, 30);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-320, -30);
		label.transform.SetParent (frame.transform, false);
		label.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 440, 0);
		
		cards = new GameObject ("ScrollView");
		cards.AddComponent<Mask> ().showMaskGraphic = false;
		cards.AddComponent<Image> ();
		cards.GetComponent<RectTransform> ().offsetMax = new Vector2 (315, 100);
		cards.GetComponent<RectTransform> ().offsetMin = new Vector2 (-315, -100);
		cards.transform.SetParent (frame.transform, false);
		cards.transform.localPosition = new Vector3 (0, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 50 - 440 - 105, 0);
		
		// This content is 840 wide, wider than the 630 mask, and shifted 105 right. Its left edge
		// therefore sits at -315, flush with the mask. The first thumbnail's centre is (0 -
		// 3.5)·105 + 105 = -262.5 in mask space, lining up with the first slot of the rows above.
		part = new GameObject ();
		part.AddComponent<Image> ().color = Color.clear;
		part.GetComponent<RectTransform> ().offsetMax = new Vector2 (420, 100);
		part.GetComponent<RectTransform> ().offsetMin = new Vector2 (-420, -100);
		part.transform.SetParent (cards.transform, false);
		part.transform.localPosition = new Vector3 (105, 0, 0);
		// The ScrollRect drags the oversized content; with vertical off, the background strip only
		// slides sideways.
		cards.AddComponent<ScrollRect> ().content = part.GetComponent<RectTransform> ();
		cards.GetComponent<ScrollRect> ().vertical = false;
		
		highlight = new GameObject ("Highlight");
		highlight.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/highlight");
		highlight.GetComponent<Image> ().color = Color.yellow;
		highlight.GetComponent<Image> ().type = Image.Type.Sliced;
		highlight.GetComponent<RectTransform> ().offsetMax = new Vector2 (49, 71);
		highlight.GetComponent<RectTransform> ().offsetMin = new Vector2 (-49, -71);
		highlight.transform.SetParent (part.transform);
		// Uses 3.5 instead of 2.5 to match the button positions in this wider content, so
		// background n stays centred under its thumbnail even while scrolled.
		highlight.transform.localPosition = new Vector3 ((_theme_bg - 1 - 3.5f) * 105, 0);
		
		GameObject bg_highlight = highlight;
		
		for (int i = 0; i < THEME_BGS; i++) {
			int background = i + 1;
			button = new GameObject ();
			button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/Backgrounds/thumb_0" + (i + 1));
			button.GetComponent<RectTransform> ().offsetMax = new Vector2 (41, 63);
			button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-41, -63);
			button.AddComponent<Button> ().image = button.GetComponent<Image> ();
			button.GetComponent<Button>().onClick.AddListener(() => {
				PlaySound (buttonSound, 1f, 0f);
				ChangeTheme(_theme_face, null, _theme_back, null, background, bg_highlight);
			});
			button.transform.SetParent (part.transform, false);
			// Slots sit 105 apart and are centred on the content panel, e.g. i = 7 gives 367.5.
			button.transform.localPosition = new Vector3 ((i - 3.5f) * 105, 0);
		}
		
		highlight.transform.SetAsLastSibling ();
		
		// "<" and ">" are plain Text stretched three times vertically at x = ±330, just outside
		// the strip edges. They have no Button and only hint that the row scrolls. Their y is 380
		// - 655 = -275, 10 above the strip centre at -285.
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT, typeof(Font));
		label.GetComponent<Text> ().text = "<";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		label.GetComponent<Text> ().color = new Color (0, 0.25f, 0);
		label.GetComponent<Text> ().fontSize = 40;
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (30, 30);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-30, -30);
		label.transform.SetParent (frame.transform, false);
		label.transform.localScale = new Vector3 (1, 3, 1);
		label.transform.localPosition = new Vector3 (-330, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 60 - 440 - 85, 0);
		
		label = new GameObject ();
		label.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT, typeof(Font));
		label.GetComponent<Text> ().text = ">";
		label.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		label.GetComponent<Text> ().color = new Color (0, 0.25f, 0);
		label.GetComponent<Text> ().fontSize = 40;
		label.GetComponent<RectTransform> ().offsetMax = new Vector2 (30, 30);
		label.GetComponent<RectTransform> ().offsetMin = new Vector2 (-30, -30);
		label.transform.SetParent (frame.transform, false);
		label.transform.localScale = new Vector3 (1, 3, 1);
		label.transform.localPosition = new Vector3 (330, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 70 - 60 - 440 - 85, 0);

		// close button
		button = new GameObject ();
		button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_close");
		button.GetComponent<Image> ().SetNativeSize ();
		button.AddComponent<Button> ().onClick.AddListener (() => {
			PlaySound (buttonSound, 1f, 0f);
			Destroy (view);
			ShowBetweenGames(false, true);
		});
		button.GetComponent<Button> ().image = button.GetComponent<Image> ();
		button.transform.SetParent (frame.transform, false);
		// Placed 50 in from the frame's top-right corner, at (300, 330).
		button.transform.localPosition = new Vector3 (frame.GetComponent<RectTransform> ().rect.size.x / 2 - 50, frame.GetComponent<RectTransform> ().rect.size.y / 2 - 50, 0);
	}
	
	/// <summary>
	/// Each value is compared with the stored field, and unchanged values skip both the visual
	/// update and the write to storage. A call that repeats the current values therefore only moves
	/// highlights. Face and back are handled together because each list entry's ChangeTheme takes
	/// both.
	/// </summary>
	private void ChangeTheme (int face, GameObject face_highlight, int back, GameObject back_highlight, int bg, GameObject bg_highlight) {
		// All four lists are walked so every entry, wherever it sits, switches to the new face and
		// back at once.
		if (face != _theme_face || back != _theme_back) {
			for (int i = 0; i < __foundation.Count; i++) {
				__foundation[i].ChangeTheme (face, back);
			}
			for (int i = 0; i < __pyramid.Count; i++) {
				__pyramid[i].ChangeTheme (face, back);
			}
			for (int i = 0; i < __stock.Count; i++) {
				__stock[i].ChangeTheme (face, back);
			}
			for (int i = 0; i < __waste.Count; i++) {
				__waste[i].ChangeTheme (face, back);
			}
			// The fields are updated only after every entry has been re-themed, and both keys are
			// written together.
			_theme_face = face;
			_theme_back = back;
			SecurityPlayerPrefs.SetInt("ThemeFace", _theme_face);
			SecurityPlayerPrefs.SetInt("ThemeBack", _theme_back);
		}
		if (bg != _theme_bg) {
			// The full background sprite is "bg_0" plus the number, unlike the "thumb_0"
			// thumbnails shown in the menu.
			__bg.GetComponent<Image> ().sprite = Resources.Load<Sprite>("Images/Backgrounds/bg_0" + bg);
			_theme_bg = bg;
			SecurityPlayerPrefs.SetInt("ThemeBG", _theme_bg);
		}
		
		// A null highlight is skipped, which is how each row's handler leaves the other rows'
		// highlights alone. For example, back 3 moves to (3 - 1 - 2.5)·105 = -52.5.
		if (face_highlight != null) {
			face_highlight.transform.localPosition = new Vector3 ((face - 1 - 2.5f) * 105, 0);
		}
		if (back_highlight != null) {
			back_highlight.transform.localPosition = new Vector3 ((back - 1 - 2.5f) * 105, 0);
		}
		if (bg_highlight != null) {
			// Measured in the scrolling content's space, so background 8 sits at (8 - 1 - 3.5)·105
			// = 367.5.
			bg_highlight.transform.localPosition = new Vector3 ((bg - 1 - 3.5f) * 105, 0);
		}
	}
}
