/*
 * Builds the options panel at runtime out of Unity UI objects, all under one "Settings" root, so
 * destroying that root removes the whole panel. ShowSettings sets Paused, then lays a dimmed
 * full-screen backdrop and a green panel over gameView. It stacks six 100-unit rows: sound, music,
 * stock-run count, auto hint, rules and links to other games. The toggles write straight into
 * shared Game fields and save them through SecurityPlayerPrefs. The stock-run buttons instead ask
 * through ShowConfirm and restart through StartGame. Every close path destroys the root object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

using Tapjoy;

public partial class Game : MonoBehaviour 
{
	/// <summary>
	/// Every call builds a new panel with no check for an open one, so two calls stack two panels.
	/// gameView must exist, since the root is parented to it.
	/// </summary>
	void ShowSettings()
	{
		Paused = true;

		GameObject view = new GameObject("Settings");
		// Passing false to SetParent keeps the local values, so every position set below is in the
		// parent's local space.
		view.transform.SetParent(gameView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);

		GameObject bt_off, transparent, title, item;


		// Full-screen backdrop at 50% black. It is a Button, so a tap anywhere on it closes the
		// panel.
		GameObject titlebg = new GameObject();
		Image titlebg_image = titlebg.AddComponent<Image>();
		titlebg_image.color = new Color(0, 0, 0, 0.5f);
		
		// A new UI object's anchors sit at the centre, so these offsets set the size directly:
		// W_WIDTH by W_HEIGHT, centred.
		titlebg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
		titlebg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);

		Button titlebg_button = titlebg.AddComponent<Button>();
		titlebg_button.onClick.AddListener(() => {   
			PlaySound(buttonSound, 1f, 0);
			Destroy(view);
		});
		titlebg_button.image = titlebg_image;
		
		// The backdrop is parented before the panel, so the panel draws above it. Unity's raycast
		// then gives taps on the panel to the panel, and only taps outside the panel reach the
		// backdrop's close handler.
		titlebg.transform.SetParent(view.transform, false);
		titlebg.transform.localPosition = new Vector3(0, 0, 0);
		
		GameObject titleui = new GameObject();
		titleui.AddComponent<Image>().sprite = Resources.Load("Images/bt_white", typeof(Sprite)) as Sprite;
		// Sliced keeps the sprite's borders unstretched while the panel is resized to 700 by 750.
		titleui.GetComponent<Image>().type = Image.Type.Sliced;
		titleui.GetComponent<Image>().color = new Color(0, 0.5f, 0);

		
		titleui.GetComponent<RectTransform>().offsetMax = new Vector2(350, 375);
		titleui.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -375);
		titleui.transform.SetParent(view.transform, false);
		
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(TITLE_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "❖ OPTIONS ❖";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		title.GetComponent<Text>().color = new Color(0,0.1f,0);
		title.GetComponent<Text>().fontSize = 60;
		Outline titleOutline = title.AddComponent<Outline>();
		titleOutline.effectColor = new Color(0,1,0,0.25f);
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
		title.transform.SetParent(titleui.transform, false);
		// Reads the rect after its offsets are set, so the height is 750. The title then sits at
		// 750/2 - 60 = 315, near the top edge.
		title.transform.localPosition = new Vector3(0, titleui.GetComponent<RectTransform>().rect.size.y/2-60, 0);
		
		
		// Every row is placed at y = ((lines-1)/2 - line) * 100. With 6 rows the centres fall at
		// 250, 150, 50, -50, -150 and -250, symmetric about the viewport's centre. Changing lines
		// without changing the rows moves every row.
		int lines = 6;
		int line = 0;
		

		GameObject scrollView = new GameObject("ScrollView");
		scrollView.transform.SetParent(titleui.transform, false);
		scrollView.transform.localPosition = new Vector3(0, -70, 0);

		GameObject scrollViewport = new GameObject();
		scrollViewport.AddComponent<Image>().color = Color.clear;
		// Integer math: 100*6/2 + 5 = 305, so the viewport is 700 by 610, leaving 5 units beyond
		// the outer rows.
		scrollViewport.GetComponent<RectTransform>().offsetMax = new Vector2(350, 100 * lines / 2 + 5);
		scrollViewport.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -100 * lines / 2 - 5);
		scrollViewport.transform.SetParent(scrollView.transform, false);
		// 340 - 305 = 35 inside scrollView, which itself sits at -70 in the panel. The viewport
		// centre is therefore at -35 and its top edge at 270, just under the title.
		scrollViewport.transform.localPosition = new Vector3(0, (340 - (100 * lines / 2 + 5)) , 0);



		GameObject lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		// The top separator sits at 2.5*100 + 50 = 300, the upper edge of the first row. Each
		// later separator is placed at its row's centre minus 50, before line++, so it falls
		// between that row and the next.
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f) * 100 + 50, 0);
		
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Sound";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		// x = 60 leaves room on the left for the row icon at -280.
		title.transform.localPosition = new Vector3(60, ((lines-1) / 2.0f - line) * 100, 0);

		//static
		item = new GameObject();
		item.AddComponent<Image>().sprite = Resources.Load("Images/list_icon_sound", typeof(Sprite)) as Sprite;
		item.GetComponent<Image>().SetNativeSize();
		item.transform.SetParent(scrollViewport.transform, false);
		item.transform.localPosition = new Vector3(-280, ((lines-1) / 2.0f - line) * 100, 0);



		// The toggle pattern: the bt_off image is the Toggle's background, and a bt_on child
		// becomes Toggle.graphic. The Toggle shows that child only while isOn, so the "on" art
		// covers the "off" art.
		bt_off = new GameObject();
		bt_off.AddComponent<Image>().sprite = Resources.Load("Images/bt_off", typeof(Sprite)) as Sprite;
		bt_off.GetComponent<Image>().SetNativeSize();
		bt_off.AddComponent<Toggle>().image = bt_off.GetComponent<Image>();
		bt_off.transform.SetParent(scrollViewport.transform, false);
		bt_off.transform.localPosition = new Vector3(240, ((lines-1) / 2.0f - line) * 100, 0);
		
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/bt_on", typeof(Sprite)) as Sprite;
		transparent.GetComponent<Image>().SetNativeSize();
		transparent.transform.SetParent(bt_off.transform, false);
		bt_off.GetComponent<Toggle>().graphic = transparent.GetComponent<Image>();

		// isOn is set before the listener is added, so applying the stored state fires no handler:
		// no click sound and no save.
		bt_off.GetComponent<Toggle>().isOn = isSound;
		bt_off.GetComponent<Toggle>().onValueChanged.AddListener((bool ison) => { 
			isSound = ison;
			// Stored through bool.ToString, so the saved text is "True" or "False".
			SecurityPlayerPrefs.SetString("isSound", isSound.ToString());
			PlaySound(buttonSound, 1f, 0);
		});
		
		lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line)  * 100 - 50, 0);
		
		// Moves to the next row. The label, icon and toggle after this all use the new line value.
		line++;
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Music";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		title.transform.localPosition = new Vector3(60, ((lines-1) / 2.0f - line) * 100, 0);
		
		//static
		item = new GameObject();
		item.AddComponent<Image>().sprite = Resources.Load("Images/list_icon_bgm", typeof(Sprite)) as Sprite;
		item.GetComponent<Image>().SetNativeSize();
		item.transform.SetParent(scrollViewport.transform, false);
		item.transform.localPosition = new Vector3(-280, ((lines-1) / 2.0f - line) * 100, 0);
		
		
		
		bt_off = new GameObject();
		bt_off.AddComponent<Image>().sprite = Resources.Load("Images/bt_off", typeof(Sprite)) as Sprite;
		bt_off.GetComponent<Image>().SetNativeSize();
		bt_off.AddComponent<Toggle>().image = bt_off.GetComponent<Image>();
		bt_off.transform.SetParent(scrollViewport.transform, false);
		bt_off.transform.localPosition = new Vector3(240, ((lines-1) / 2.0f - line) * 100, 0);
		
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/bt_on", typeof(Sprite)) as Sprite;
		transparent.GetComponent<Image>().SetNativeSize();
		transparent.transform.SetParent(bt_off.transform, false);
		bt_off.GetComponent<Toggle>().graphic = transparent.GetComponent<Image>();
		
		bt_off.GetComponent<Toggle>().isOn = isMusic;
		bt_off.GetComponent<Toggle>().onValueChanged.AddListener((bool ison) => { 
			isMusic = ison;
			SecurityPlayerPrefs.SetString("isMusic", isMusic.ToString());
			PlaySound(buttonSound, 1f, 0);
			// The music follows the toggle at once, starting or stopping musicSource, not just on
			// the next game.
			if (isMusic) {
				musicSource.Play();
			} else {
				musicSource.Stop();
			}
		});
		
		lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line)  * 100 - 50, 0);
		
		line++;
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Stock Runs";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		// x = 0 because this row has no icon. The right side of the row holds the three count
		// buttons.
		title.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100, 0);
		
		

		
		//action
		for (int s = 0; s < 3; s++) {
			// c takes 1, 3 and 5 for s = 0, 1 and 2. It is copied into a loop-body local because
			// the lambdas capture variables, and a for-loop's s is one variable shared by all
			// iterations. Capturing s would make every button see 3 once the loop ends.
			int c = s * 2 + 1;
			transparent = new GameObject();
			// Each count button has its own sprite, bt_white_0 to bt_white_2, sliced to 100 by 70.
			transparent.AddComponent<Image>().sprite = Resources.Load("Images/bt_white_" + s, typeof(Sprite)) as Sprite;
			transparent.GetComponent<Image>().type = Image.Type.Sliced;
			transparent.GetComponent<RectTransform>().offsetMax = new Vector2(50, 35);
			transparent.GetComponent<RectTransform>().offsetMin = new Vector2(-50, -35);
			Button transparent_button = transparent.AddComponent<Button>();
			transparent_button.onClick.AddListener(() => { 
				// Compared with _dealt_runs, the count of the game in play. Tapping the button
				// that matches it does nothing, not even the click sound.
				if (_dealt_runs != c) {
					PlaySound(buttonSound, 1f, 0);
					// For example, c = 1 gives "...start new game with 1 Stock Run." and c = 3
					// gives "...with 3 Stock Runs."
					ShowConfirm("Change Stock Runs", "Quit current game and start new game with " + c +(c == 1? " Stock Run." : " Stock Runs."), "OK", "CANCEL", (bool ok)=> {
						if (ok) {
							// Only on OK is the count saved, the game restarted and the panel
							// closed. Cancel leaves the panel open and the setting unchanged.
							SecurityPlayerPrefs.SetInt("Runs", c);
							StartGame(true, string.Empty);
							Destroy(view);
						}
					}, false);
				}
			});
			transparent_button.image = transparent.GetComponent<Image>();
			transparent.transform.SetParent(scrollViewport.transform, false);
			// x = 240 - 100*(2 - s) places the buttons at 40, 140 and 240. The last one lines up
			// with the toggles in the other rows.
			transparent.transform.localPosition = new Vector3(240 - 100 * (2- s), ((lines-1) / 2.0f - line) * 100, 0);
			// The highlight reads the saved "Runs" value with a default of 5: the count the game in
			// play was dealt with, which StartGame and LoadGame keep in _dealt_runs for the tap
			// check above.
			if (SecurityPlayerPrefs.GetInt("Runs", DEFAULT_RUNS) == c) {
				// The yellow tint marks the saved count. This can differ from _dealt_runs, which
				// is the count the tap check above uses.
				transparent.GetComponent<Image>().color = Color.yellow;
			}
			title = new GameObject();
			title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
			// The number label is a child of its button, so it moves with it. Its 80 by 80 box is
			// centred on the 100 by 70 button.
			title.GetComponent<Text>().text = "" + c;
			title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			title.GetComponent<Text>().color = new Color(0,0,0,0.75f);
			title.GetComponent<Text>().fontSize = 40;
			
			title.GetComponent<RectTransform>().offsetMax = new Vector2(40, 40);
			title.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -40);
			title.transform.SetParent(transparent.transform, false);
		}


		lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100 - 50, 0);
		
		line++;
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "Auto Hint";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		title.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100, 0);
		
		bt_off = new GameObject();
		bt_off.AddComponent<Image>().sprite = Resources.Load("Images/bt_off", typeof(Sprite)) as Sprite;
		bt_off.GetComponent<Image>().SetNativeSize();
		bt_off.AddComponent<Toggle>().image = bt_off.GetComponent<Image>();
		bt_off.transform.SetParent(scrollViewport.transform, false);
		bt_off.transform.localPosition = new Vector3(240, ((lines-1) / 2.0f - line) * 100, 0);
		
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/bt_on", typeof(Sprite)) as Sprite;
		transparent.GetComponent<Image>().SetNativeSize();
		transparent.transform.SetParent(bt_off.transform, false);
		bt_off.GetComponent<Toggle>().graphic = transparent.GetComponent<Image>();
		
		// Same order as the sound row: the stored state is applied before the listener exists, so
		// nothing is saved on open.
		bt_off.GetComponent<Toggle>().isOn = _auto_hint;
		bt_off.GetComponent<Toggle>().onValueChanged.AddListener((bool ison) => { 
			PlaySound(buttonSound, 1f, 0);
			_auto_hint = ison;
			
			// Saved as "True" or "False" under the "AutoHint" key.
			SecurityPlayerPrefs.SetString("AutoHint", _auto_hint.ToString());
		});
		
		lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line)  * 100 - 50, 0);
		
		line++;
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "How To Play";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		// x = 60 again, to clear the help icon at -280.
		title.transform.localPosition = new Vector3(60, ((lines-1) / 2.0f - line) * 100, 0);
		
		//static
		item = new GameObject();
		item.AddComponent<Image>().sprite = Resources.Load("Images/list_icon_help", typeof(Sprite)) as Sprite;
		item.GetComponent<Image>().SetNativeSize();
		item.transform.SetParent(scrollViewport.transform, false);
		item.transform.localPosition = new Vector3(-280, ((lines-1) / 2.0f - line) * 100, 0);
		
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "<color=#ffff00bf>▶\uFE0E▶\uFE0E▶\uFE0E</color>";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		title.transform.localPosition = new Vector3(240, ((lines-1) / 2.0f - line) * 100, 0);
		
		// An invisible 600 by 80 button over the whole row. It is created after the row's label,
		// icon and arrows, so it draws on top and takes taps anywhere on the row. Color.clear
		// still leaves the Image a raycast target.
		transparent = new GameObject();
		transparent.AddComponent<Image>().color = Color.clear;
		transparent.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		transparent.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		Button help_transparent = transparent.AddComponent<Button>();
		help_transparent.image = transparent.GetComponent<Image>();
		// The options panel is destroyed before ShowRules, so the rules do not open layered over
		// it.
		help_transparent.onClick.AddListener(() => {  
			PlaySound(buttonSound, 1f, 0);
			Destroy(view);
			ShowRules();
		});
		transparent.transform.SetParent(scrollViewport.transform, false);
		transparent.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100, 0);
		
		lineup = new GameObject();
		lineup.AddComponent<Image>().sprite = Resources.Load("Images/list_line", typeof(Sprite)) as Sprite;
		lineup.GetComponent<Image>().type = Image.Type.Sliced;
		lineup.GetComponent<Image>().color = new Color(0,0.25f,0,0.5f);
		
		lineup.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
		lineup.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
		lineup.transform.SetParent(scrollViewport.transform, false);
		lineup.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100 - 50, 0);
		
		line++;
		title = new GameObject();
		title.AddComponent<Text>().font = Resources.Load(COMMON_FONT, typeof(Font)) as Font;
		title.GetComponent<Text>().text = "More Games";
		title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		title.GetComponent<Text>().color = Color.white;
		title.GetComponent<Text>().fontSize = 40;
		title.AddComponent<Outline>();
		
		title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
		title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
		title.transform.SetParent(scrollViewport.transform, false);
		title.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100, 0);
		
		
		//action
		transparent = new GameObject();
		// Three 80 by 80 icons sit at x = 0, 120 and 240 in the last row. Each opens the
		// MOREGAMES_URL entry under its own key.
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/solitaire", typeof(Sprite)) as Sprite;
		transparent.GetComponent<RectTransform>().offsetMax = new Vector2(40, 40);
		transparent.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -40);
		Button moregames_button = transparent.AddComponent<Button>();
		moregames_button.image = transparent.GetComponent<Image>();
		moregames_button.onClick.AddListener(() => {   
			PlaySound(buttonSound, 1f, 0);
			Application.OpenURL(MOREGAMES_URL["solitaire"]);
		});
		transparent.transform.SetParent(scrollViewport.transform, false);
		transparent.transform.localPosition = new Vector3(0, ((lines-1) / 2.0f - line) * 100, 0);
		
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/freecell", typeof(Sprite)) as Sprite;
		transparent.GetComponent<RectTransform>().offsetMax = new Vector2(40, 40);
		transparent.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -40);
		Button moregames_button2 = transparent.AddComponent<Button>();
		moregames_button2.image = transparent.GetComponent<Image>();
		moregames_button2.onClick.AddListener(() => {
			PlaySound(buttonSound, 1f, 0);
			Application.OpenURL(MOREGAMES_URL["freecell"]);
		});
		transparent.transform.SetParent(scrollViewport.transform, false);
		transparent.transform.localPosition = new Vector3(120, ((lines-1) / 2.0f - line) * 100, 0);
		
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/spider", typeof(Sprite)) as Sprite;
		transparent.GetComponent<RectTransform>().offsetMax = new Vector2(40, 40);
		transparent.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -40);
		Button moregames_button3 = transparent.AddComponent<Button>();
		moregames_button3.image = transparent.GetComponent<Image>();
		moregames_button3.onClick.AddListener(() => {
			PlaySound(buttonSound, 1f, 0);
			Application.OpenURL(MOREGAMES_URL["spider"]);
		});
		transparent.transform.SetParent(scrollViewport.transform, false);
		transparent.transform.localPosition = new Vector3(240, ((lines-1) / 2.0f - line) * 100, 0);
		line++;

		// Parented to the panel itself, not the viewport, so its position is measured from the
		// panel's centre.
		transparent = new GameObject();
		transparent.AddComponent<Image>().sprite = Resources.Load("Images/bt_close", typeof(Sprite)) as Sprite;
		transparent.GetComponent<Image>().SetNativeSize();
		
		Button close_button = transparent.AddComponent<Button>();
		close_button.onClick.AddListener(() => {
			PlaySound(buttonSound, 1f, 0);
			Destroy(view);
		});
		transparent.GetComponent<Button>().image = transparent.GetComponent<Image>();
		
		transparent.transform.SetParent(titleui.transform, false);
		// (700/2 - 50, 750/2 - 50) = (300, 325), which places the close button just inside the
		// panel's top-right corner.
		transparent.transform.localPosition = new Vector3(titleui.GetComponent<RectTransform>().rect.size.x / 2f - 50f, titleui.GetComponent<RectTransform>().rect.size.y / 2f - 50f, 0);
	}
}
