/*
 * Builds and runs the modal score board. ShowRecords pauses play and creates all of the board's UI
 * in code under one root object placed under gameView: a dimming mask, a green panel with a title,
 * a vertical scrolling list, and two buttons. Ranks 1 to 10 and their separators are fixed rows.
 * Each entry of _records fills the next row with a score and a date, and the newest entry is
 * highlighted if it was set today. Closing hands control to ShowBetweenGames, while a confirmed
 * reset calls RemoveRecords and rebuilds the board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = System.Random;

public partial class Game : MonoBehaviour {
  /// <summary>
  /// Every widget is sized through offsetMin and offsetMax around its centre. For example, the
  /// panel spans -350..350 by -470..470, a 700 by 940 rect that later positions read back through
  /// rect.size.
  /// </summary>
  private void ShowRecords() {
    Paused = true;

    // This is the root of the whole board, so destroying it on close or reset removes every object
    // created below in one call.
    GameObject newView = new GameObject();
    newView.transform.SetParent(gameView.transform, false);
    newView.transform.localPosition = new Vector3(0, 0, 0);

    GameObject mask = new GameObject();
    mask.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
    mask.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
    mask.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
    // Clicking anywhere on the dimmed backdrop closes the board the same way the close button
    // does.
    mask.AddComponent<Button>().onClick.AddListener(delegate {
      PlaySound(buttonSound);
      Destroy(newView);
      ShowBetweenGames(false, true);
    });
    mask.GetComponent<Button>().image = mask.GetComponent<Image>();
    mask.transform.SetParent(newView.transform, false);
    mask.transform.localPosition = new Vector3(0, 0, 0);

    GameObject wood = new GameObject();
    wood.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
    wood.GetComponent<Image>().type = Image.Type.Sliced;
    wood.GetComponent<Image>().color = new Color(0, 0.5f, 0);
    wood.AddComponent<Outline>();
    wood.GetComponent<RectTransform>().offsetMax = new Vector2(350f, 470f);
    wood.GetComponent<RectTransform>().offsetMin = new Vector2(-350f, -470f);
    wood.transform.SetParent(newView.transform, false);

    GameObject title = new GameObject();
    title.AddComponent<Text>().font = Resources.Load<Font>(TITLE_FONT);
    title.GetComponent<Text>().text = "❖ SCORES ❖";
    title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
    title.GetComponent<Text>().color = new Color(0, 0.1f, 0);
    title.GetComponent<Text>().fontSize = 60;
    title.AddComponent<Outline>().effectColor = new Color(0, 1, 0, 0.25f);
    title.GetComponent<RectTransform>().offsetMax = new Vector2(300, 50);
    title.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -50);
    title.transform.SetParent(wood.transform, false);
    // 940 / 2 - 60 puts the title centre at y = 410, which is 60 units below the panel's top edge.
    title.transform.localPosition = new Vector3(0, wood.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

    GameObject scroll = new GameObject("ScrollView");
    // The mask clips the list to the 700 by 720 viewport. Setting showMaskGraphic to false keeps
    // the Image that serves as the clipping shape from being drawn.
    scroll.AddComponent<Mask>().showMaskGraphic = false;
    scroll.AddComponent<Image>();
    scroll.GetComponent<RectTransform>().offsetMax = new Vector2(350, 360);
    scroll.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -360);
    scroll.transform.SetParent(wood.transform, false);
    scroll.transform.localPosition = new Vector3(0, 0, 0);

    GameObject bar = new GameObject("ScrollBar");
    bar.AddComponent<Image>().color = Color.clear;
    bar.GetComponent<RectTransform>().offsetMax = new Vector2(5, 310);
    bar.GetComponent<RectTransform>().offsetMin = new Vector2(-5, -310);
    // The bar is 620 tall and sits at x = 330, near the panel's right edge. The ScrollRect set up
    // below moves and sizes its handle to match the scroll position.
    bar.AddComponent<Scrollbar>().direction = Scrollbar.Direction.BottomToTop;
    bar.transform.SetParent(wood.transform, false);
    bar.transform.localPosition = new Vector3(330, 0, 0);

    GameObject handle = new GameObject();
    handle.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line_1");
    handle.GetComponent<Image>().type = Image.Type.Sliced;
    handle.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
    handle.GetComponent<RectTransform>().offsetMax = new Vector2(5, 50);
    handle.GetComponent<RectTransform>().offsetMin = new Vector2(-5, -50);
    handle.transform.SetParent(bar.transform, false);
    bar.GetComponent<Scrollbar>().handleRect = handle.GetComponent<RectTransform>();

    GameObject content = new GameObject();
    content.AddComponent<Image>().color = Color.clear;
    content.GetComponent<RectTransform>().offsetMax = new Vector2(350, 505);
    content.GetComponent<RectTransform>().offsetMin = new Vector2(-350, -505);
    content.transform.SetParent(scroll.transform, false);
    // The content is 1010 tall and centred at y = -155, so its top edge sits at 505 - 155 = 350,
    // just inside the viewport's top at 360. The rest extends below and is scrolled into view.
    content.transform.localPosition = new Vector3(0, -155, 0);

    scroll.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
    scroll.GetComponent<ScrollRect>().horizontal = false;
    scroll.GetComponent<ScrollRect>().verticalScrollbar = bar.GetComponent<Scrollbar>();

    GameObject line = new GameObject();
    line.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
    line.GetComponent<Image>().type = Image.Type.Sliced;
    line.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
    line.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
    line.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
    line.transform.SetParent(content.transform, false);
    // The top separator sits at y = 500, half a row above the first row centre at 450.
    line.transform.localPosition = new Vector3(0, 500, 0);

    // Rank labels are drawn for ten rows regardless of how many records exist. Row i is centred at
    // (4.5 - i) * 100, so i = 0 gives 450 and i = 9 gives -450, with a separator 50 below each
    // row.
    for (int i = 0; i < 10; i ++) {
      title = new GameObject();
      title.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      title.GetComponent<Text>().text = (i + 1).ToString();
      title.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
      title.GetComponent<Text>().color = new Color(1, 1, 0, 0.75f);
      title.GetComponent<Text>().fontSize = 37;
      title.AddComponent<Outline>();
      title.GetComponent<RectTransform>().offsetMax = new Vector2(40, 50);
      title.GetComponent<RectTransform>().offsetMin = new Vector2(-40, -50);
      title.transform.SetParent(content.transform, false);
      title.transform.localPosition = new Vector3(-250, (4.5f - i) * 100, 0);

      line = new GameObject();
      line.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
      line.GetComponent<Image>().type = Image.Type.Sliced;
      line.GetComponent<Image>().color = new Color(0, 0.25f, 0, 0.5f);
      line.GetComponent<RectTransform>().offsetMax = new Vector2(300, 1);
      line.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -1);
      line.transform.SetParent(content.transform, false);
      line.transform.localPosition = new Vector3(0, (4.5f - i) * 100 - 50, 0);
    }

    // j counts the rows filled from _records in its enumeration order. selected holds the row
    // index of the latest date seen so far.
    int j = 0;
    int selected = 0;
    foreach (KeyValuePair<DateTime, int> record in _records) {
      title = new GameObject();
      title.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      // N0 prints the score with no decimals and with the current culture's group separators, so
      // 12345 becomes 12,345 where the comma is the separator.
      title.GetComponent<Text>().text = record.Value.ToString("N0");
      title.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
      title.GetComponent<Text>().color = Color.white;
      title.GetComponent<Text>().fontSize = 37;
      title.AddComponent<Outline>().effectColor = Color.black;
      title.GetComponent<RectTransform>().offsetMax = new Vector2(100, 40);
      title.GetComponent<RectTransform>().offsetMin = new Vector2(-100, -40);
      title.transform.SetParent(content.transform, false);
      title.transform.localPosition = new Vector3(-200, (4.5f - j) * 100, 0);

      title = new GameObject();
      title.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
      // The date text is formatted from the key as stored, without the ToLocalTime conversion used
      // in the highlight test.
      title.GetComponent<Text>().text = record.Key.ToString();
      title.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
      title.GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.5f);
      title.GetComponent<Text>().fontSize = 35;
      title.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
      title.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
      title.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
      title.transform.SetParent(content.transform, false);
      title.transform.localPosition = new Vector3(0, (4.5f - j) * 100, 0);
      // This keeps selected on the newest key. If rows 0, 1 and 2 hold Monday, Wednesday and
      // Tuesday, row 1 replaces 0, row 2 does not beat row 1, and selected ends at 1. ElementAt
      // walks the dictionary from its start on each call.
      if (record.Key > _records.ElementAt(selected).Key) selected = j;

      j ++;
    }

    // The j > 0 check avoids calling ElementAt on an empty dictionary, which would throw. The UTC
    // key is compared as local time, strictly after local midnight today, so only a score set
    // today gets the highlight.
    if (j > 0 && _records.ElementAt(selected).Key.ToLocalTime() > DateTime.Today) {
      line = new GameObject();
      line.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
      line.GetComponent<Image>().type = Image.Type.Sliced;
      line.GetComponent<RectTransform>().offsetMax = new Vector2(310, 45);
      line.GetComponent<RectTransform>().offsetMin = new Vector2(-310, -45);
      line.transform.SetParent(content.transform, false);
      // The highlight uses the same row formula as the text, so selected = 1 centres it at y =
      // 350.
      line.transform.localPosition = new Vector3(0, (4.5f - selected) * 100, 0);
    }

    GameObject remove = new GameObject();
    remove.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_green");
    remove.GetComponent<Image>().type = Image.Type.Sliced;
    remove.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
    remove.AddComponent<Outline>();
    remove.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 40f);
    remove.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -40f);
    remove.AddComponent<Button>().image = remove.GetComponent<Image>();
    // Nothing changes until the dialog reports ok, and cancelling leaves the board open as it is.
    remove.GetComponent<Button>().onClick.AddListener(delegate {
      PlaySound(buttonSound);
      ShowConfirm("Remove All Stats?", "Are you sure to remove all records?",
        "REMOVE NOW", "CANCEL",
        delegate(bool ok) {
          if (ok) {
            // Records are cleared first, then the old board is destroyed and ShowRecords builds a
            // new one, which fills no rows and shows no highlight.
            RemoveRecords();
            Destroy(newView);
            ShowRecords();
          }
        });
    });
    // The position is set before parenting, and SetParent with false keeps it as the local
    // position inside the panel. That gives x = -200 and y = -470 + 70 = -400, near the bottom
    // left.
    remove.transform.localPosition = new Vector3(-200, -wood.GetComponent<RectTransform>().rect.size.y / 2 + 70, 0);
    remove.transform.SetParent(wood.transform, false);

    title = new GameObject();
    title.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
    title.GetComponent<Text>().text = "RESET";
    title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
    title.GetComponent<Text>().fontSize = 40;
    title.GetComponent<Text>().color = new Color(1, 1, 1, 0.75f);
    title.AddComponent<Outline>();
    title.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 40f);
    title.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -40f);
    title.transform.SetParent(remove.transform, false);
    title.transform.localPosition = new Vector3(0, 0, 0);

    GameObject button = new GameObject();
    button.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_close");
    button.GetComponent<Image>().SetNativeSize();
    button.AddComponent<Button>().onClick.AddListener(delegate {
      PlaySound(buttonSound);
      Destroy(newView);
      ShowBetweenGames(false, true);
    });
    button.GetComponent<Button>().image = button.GetComponent<Image>();
    button.transform.SetParent(wood.transform, false);
    // With the 700 by 940 panel this is (300, 420), the top right corner inset by 50 on each axis.
    button.transform.localPosition = new Vector3(wood.GetComponent<RectTransform>().rect.size.x / 2 - 50,
      wood.GetComponent<RectTransform>().rect.size.y / 2 - 50, 0);
  }

  /// <summary>
  /// Replaces the in-memory dictionary with a new empty one and stores an empty string under the
  /// Records key through SecurityPlayerPrefs.
  /// </summary>
  private void RemoveRecords() {
    _records = new Dictionary<DateTime, int>();
    SecurityPlayerPrefs.SetString("Records", string.Empty);
  }
}
