/*
 * Records a cleared round and shows its result screen. UpdateResult adds this round's score to a
 * top-ten list and folds the score, moves, time and streak into counters kept in
 * SecurityPlayerPrefs. It then sends the best saved score to the Social leaderboard, signing in
 * first if needed. ShowResult builds the whole result panel in code from _tick, _move, _score and
 * the saved streak values, so it must run after UpdateResult. Its buttons restart the game or open
 * the scores and stats views, and PlayParticle moves and replays one shared particle system.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using System;
using System.Linq;

public partial class Game : MonoBehaviour
{
    // Utility
    //----------------------------------------------------------------

    void UpdateResult()
    {


        // The current UTC time is the key and the score is the value. The new entry is added
        // before the list is trimmed, so a score below the current tenth is dropped again at once.
        _records.Add (DateTime.UtcNow, _score);
        // Entries are sorted by score, highest first, and only ten are kept. Example: with ten
        // saved records whose lowest is 500, a new 300 makes eleven, and the 300 is cut.
        // OrderByDescending is stable, so among equal scores the entries that came first in the
        // old dictionary survive.
        _records = _records.OrderByDescending (pair => pair.Value).Take (10).ToDictionary (pair => pair.Key, pair => pair.Value);

        // Each record is written as score@time followed by a bar, so the string ends with a
        // trailing bar. DateTime.ToString() uses the current culture's format.
        string text = string.Empty;
        foreach (KeyValuePair<DateTime, int> record in _records)
            text += record.Value.ToString () + "@" + record.Key.ToString () + "|";

        // The whole list is rewritten on each win, not appended to.
        SecurityPlayerPrefs.SetString ("Records", text);

        // A cleared round counts as a win; Resume already counted it as a play at its first move.
        // The counter is read, incremented and written back, so a missing key starts from 0.
        SecurityPlayerPrefs.SetInt ("WinCount", SecurityPlayerPrefs.GetInt ("WinCount", 0) + 1);

        // The total is read and written as a long, so the running sum of int scores has more room
        // than an int.
        SecurityPlayerPrefs.SetLong ("TotalScore", SecurityPlayerPrefs.GetLong ("TotalScore", 0) + _score);

        // The best score is the larger of the saved value and this round's score; a missing key
        // starts at 0.
        SecurityPlayerPrefs.SetInt ("BestScore", Mathf.Max (SecurityPlayerPrefs.GetInt ("BestScore", 0), _score));

        // The default is int.MaxValue, so the first recorded win always becomes the best move
        // count.
        SecurityPlayerPrefs.SetInt ("BestMove", Mathf.Min (SecurityPlayerPrefs.GetInt ("BestMove", int.MaxValue), _move));

        // Integer division turns ticks into whole seconds; for example 1,234,567,890 ticks gives
        // 123. The default long.MaxValue makes the first win always qualify. Only a strictly
        // shorter time replaces the saved one.
        if (SecurityPlayerPrefs.GetLong ("BestTime", long.MaxValue) > _tick / TimeSpan.TicksPerSecond) {
            SecurityPlayerPrefs.SetLong ("BestTime", _tick / TimeSpan.TicksPerSecond);
        }

        // The streak goes up by one for each cleared round; this code never resets it.
        SecurityPlayerPrefs.SetInt ("WinningStreak", SecurityPlayerPrefs.GetInt ("WinningStreak", 0) + 1);

        // This reads back the streak written just above, so the longest streak includes this win.
        // Example: streak 5 and longest 5 become 6 and 6; streak 3 and longest 5 become 4 and 5.
        SecurityPlayerPrefs.SetInt ("LongestWinningStreak", Mathf.Max (SecurityPlayerPrefs.GetInt ("LongestWinningStreak", 0), SecurityPlayerPrefs.GetInt ("WinningStreak", 0)));



        // When the player is signed out, the report waits for the Authenticate callback. If
        // sign-in fails, nothing is reported or stored for this round.
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate ((bool success) => {
                if (success) {
                    // true.ToString() stores the text "True".
                    SecurityPlayerPrefs.SetString ("Authenticated", true.ToString ());
                    UpdateLeaderboard ();
                }
            });
        } else
            UpdateLeaderboard ();


        string name = _game [0].ToString ();
        for (int t = 1; t < _game.Count; ++t)
            name += ":" + _game [t];

        // Runs after every stat above has been written. The leaderboard report finishes through
        // its own callback.
        ClearHistory ();
    }

    /// <summary>
    /// Sends the saved BestScore, not this round's score, so a weaker round re-reports the previous
    /// best. The authentication check makes a call while signed out do nothing.
    /// </summary>
    void UpdateLeaderboard ()
    {
        if (Social.localUser.authenticated) {
            // The outcome is only logged; a failed report is not retried.
            Social.Active.ReportScore (SecurityPlayerPrefs.GetInt ("BestScore", 0), "YOUR_LEADERBOARD_ID", (bool success) => {
                if (success)
                    Debug.Log ("ReporotScore: Success");
                else
                    Debug.Log ("ReporotScore: Fail");
            });
        }
    }

    /// <summary>
    /// Builds the panel from scratch on each call. All pieces sit under one root, view, so
    /// destroying that root removes the overlay, the card and the buttons together.
    /// </summary>
    void ShowResult ()
    {
        // SetParent with false keeps the local position, so the root sits at the centre of
        // gameView.
        GameObject view = new GameObject ();
        view.transform.SetParent (gameView.transform, false);
        view.transform.localPosition = new Vector3 (0, 0f, 0);

        GameObject button;
        GameObject obj = new GameObject ();
        // A black image at 25% alpha, sized by W_WIDTH and W_HEIGHT around the centre, dims the
        // game behind the card.
        obj.AddComponent<Image> ().color = new Color (Color.black.r, Color.black.g, Color.black.b, 0.25f);
        obj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2.0f, -W_HEIGHT / 2.0f);
        obj.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH / 2.0f, W_HEIGHT / 2.0f);
        obj.transform.SetParent (view.transform, false);
        obj.transform.localPosition = new Vector3 (0, 0f, 0);

        GameObject back = new GameObject ();
        back.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_white");
        back.GetComponent<Image> ().type = Image.Type.Sliced;
        back.GetComponent<Image> ().color = new Color (0f, 0.5f, 0f);
        back.AddComponent<Outline> ();
        // A new RectTransform has centre anchors, so these offsets give the card a 700 by 800 box
        // centred on view.
        back.GetComponent<RectTransform> ().offsetMax = new Vector2 (350.0f, 400.0f);
        back.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350.0f, -400.0f);
        back.transform.SetParent (view.transform, false);




        GameObject text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (TITLE_FONT);
        text.GetComponent<Text> ().text = "❖❖ ALL CLEARED ❖❖";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = new Color (0.85f, 0.5f, 0f);
        text.GetComponent<Text> ().fontSize = 60;
        text.AddComponent<Outline> ().effectColor = new Color (0, 0, 0, 0.5f);
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -50);
        text.transform.SetParent (back.transform, false);
        // The rect is read right after its offsets are set, so its height is 800 and the title
        // sits at 400 - 60 = 340.
        text.transform.localPosition = new Vector3 (0f, back.GetComponent<RectTransform> ().rect.size.y / 2.0f - 60, 0f);

        // The first row sits at 400 - 160 = 240. Each later row moves down 100: Time at 240, Moves
        // at 140, Score at 40 and Winning Streak at -60.
        float y = back.GetComponent<RectTransform> ().rect.size.y / 2.0f - 160.0f;

        GameObject line = new GameObject ();
        line.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/list_line");
        line.GetComponent<Image> ().type = Image.Type.Sliced;
        line.GetComponent<Image> ().color = new Color (0f, 0.25f, 0f, 0.5f);
        line.GetComponent<RectTransform> ().offsetMax = new Vector2 (300.0f, 1.0f);
        line.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300.0f, -1.0f);
        line.transform.SetParent (back.transform, false);
        // The only divider above a row is this one at y + 50 = 290. Every row then gets a divider
        // at y - 50, which is also where the next row's top edge falls.
        line.transform.localPosition = new Vector3 (0, y + 50f, 0f);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "Time";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
        text.GetComponent<Text> ().color = new Color (1.0f, 1.0f, 0f, 0.75f);
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
        text.transform.SetParent (back.transform, false);
        // Labels are left-aligned in a 600-wide box. Values are right-aligned in a 560-wide box at
        // the same y, so values end 20 units inside the label edge.
        text.transform.localPosition = new Vector3 (0, y, 0f);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        // Whole seconds are split into minutes and seconds, with seconds padded by D2; 123 seconds
        // shows as 2:03. Minutes are not wrapped into hours, so 3725 seconds shows as 62:05.
        text.GetComponent<Text> ().text = (_tick / TimeSpan.TicksPerSecond / 60).ToString ("D") + ":" + (_tick / TimeSpan.TicksPerSecond % 60).ToString ("D2");
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
        text.transform.SetParent (back.transform, false);
        text.transform.localPosition = new Vector3 (0, y, 0f);

        line = new GameObject ();
        line.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/list_line");
        line.GetComponent<Image> ().type = Image.Type.Sliced;
        line.GetComponent<Image> ().color = new Color (0f, 0.25f, 0f, 0.5f);
        line.GetComponent<RectTransform> ().offsetMax = new Vector2 (300.0f, 1.0f);
        line.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300.0f, -1.0f);
        line.transform.SetParent (back.transform, false);
        line.transform.localPosition = new Vector3 (0, y - 50f, 0f);



        // Moves down one row spacing; the divider and row offsets stay relative to y.
        y -= 100.0f;

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "Moves";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
        text.GetComponent<Text> ().color = new Color (1.0f, 1.0f, 0f, 0.75f);
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
        text.transform.SetParent (back.transform, false);
        text.transform.localPosition = new Vector3 (0, y, 0f);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        // N0 adds culture group separators and no decimals; 12345 shows as 12,345 in an English
        // culture.
        text.GetComponent<Text> ().text = (_move).ToString ("N0");
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
        text.transform.SetParent (back.transform, false);
        text.transform.localPosition = new Vector3 (0, y, 0f);

        line = new GameObject ();
        line.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/list_line");
        line.GetComponent<Image> ().type = Image.Type.Sliced;
        line.GetComponent<Image> ().color = new Color (0f, 0.25f, 0f, 0.5f);
        line.GetComponent<RectTransform> ().offsetMax = new Vector2 (300.0f, 1.0f);
        line.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300.0f, -1.0f);
        line.transform.SetParent (back.transform, false);
        line.transform.localPosition = new Vector3 (0, y - 50f, 0f);



        y -= 100.0f;

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "Score";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
        text.GetComponent<Text> ().color = new Color (1.0f, 1.0f, 0f, 0.75f);
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -40);
        text.transform.SetParent (back.transform, false);
        text.transform.localPosition = new Vector3 (0, y, 0f);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = (_score).ToString ("N0");
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleRight;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 40;
        text.AddComponent<Outline> ();
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (280, 40);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-280, -40);
        text.transform.SetParent (back.transform, false);
        text.transform.localPosition = new Vector3 (0, y, 0f);

        line = new GameObject ();
        line.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/list_line");
        line.GetComponent<Image> ().type = Image.Type.Sliced;
        line.GetComponent<Image> ().color = new Color (0f, 0.25f, 0f, 0.5f);
        line.GetComponent<RectTransform> ().offsetMax = new Vector2 (300.0f, 1.0f);
        line.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300.0f, -1.0f);
        line.transform.SetParent (back.transform, false);
        line.transform.localPosition = new Vector3 (0f, y - 50f, 0f);



        y -= 100.0f;

        text = new GameObject();
        text.AddComponent<Text>().font = (Font)Resources.Load(COMMON_FONT);
        text.GetComponent<Text>().text = "Winning Streak";
        text.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        text.GetComponent<Text>().color = new Color(1.0f, 1.0f, 0f, 0.75f);
        text.GetComponent<Text>().fontSize = 40;
        text.AddComponent<Outline>();
        text.GetComponent<RectTransform>().offsetMax = new Vector2(300, 40);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-300, -40);
        text.transform.SetParent(back.transform, false);
        text.transform.localPosition = new Vector3(0, y, 0f);

        // This is evaluated after UpdateResult has already written the streak values, so it reads
        // the post-win numbers: the streak is a new best when the longest streak is now this one.
        // A streak of 1 never counts as a new best.
        bool newWinningStreak = SecurityPlayerPrefs.GetInt("WinningStreak", 0) > 1 && SecurityPlayerPrefs.GetInt("LongestWinningStreak", 0) <= SecurityPlayerPrefs.GetInt("WinningStreak", 0);
        // The highlight and the NEW BEST tag are added only for a new longest streak. The tag sits
        // at y + 50, the height of the divider above this row.
        if (newWinningStreak)
        {
            // This 640 by 80 highlight is created before the value text. Later siblings draw on
            // top, so the number stays visible over it.
            line = new GameObject();
            line.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
            line.GetComponent<Image>().type = Image.Type.Sliced;
            line.GetComponent<Image>().color = new Color(0.85f, 0.5f, 0f);
            line.GetComponent<RectTransform>().offsetMax = new Vector2(320.0f, 40.0f);
            line.GetComponent<RectTransform>().offsetMin = new Vector2(-320.0f, -40.0f);
            line.transform.SetParent(back.transform, false);
            line.transform.localPosition = new Vector3(0, y, 0f);

            text = new GameObject();
            text.AddComponent<Text>().font = (Font)Resources.Load(COMMON_FONT);
            text.GetComponent<Text>().text = "NEW BEST";
            text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            text.GetComponent<Text>().color = new Color(0.85f, 0.5f, 0f);
            text.GetComponent<Text>().fontSize = 35;
            text.AddComponent<Outline>().effectColor = new Color(0, 0, 0, 0.5f);
            text.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
            text.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
            text.transform.SetParent(back.transform, false);
            text.transform.localPosition = new Vector3(0, y + 50, 0f);
        }

        text = new GameObject();
        text.AddComponent<Text>().font = (Font)Resources.Load(COMMON_FONT);
        // This is the streak UpdateResult already saved, so it includes this win.
        text.GetComponent<Text>().text = (SecurityPlayerPrefs.GetInt("WinningStreak", 0)).ToString("N0");
        text.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        text.GetComponent<Text>().color = Color.white;
        text.GetComponent<Text>().fontSize = 40;
        text.AddComponent<Outline>();
        text.GetComponent<RectTransform>().offsetMax = new Vector2(280, 40);
        text.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -40);
        text.transform.SetParent(back.transform, false);
        text.transform.localPosition = new Vector3(0, y, 0f);

        line = new GameObject();
        line.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/list_line");
        line.GetComponent<Image>().type = Image.Type.Sliced;
        line.GetComponent<Image>().color = new Color(0f, 0.25f, 0f, 0.5f);
        line.GetComponent<RectTransform>().offsetMax = new Vector2(300.0f, 1.0f);
        line.GetComponent<RectTransform>().offsetMin = new Vector2(-300.0f, -1.0f);
        line.transform.SetParent(back.transform, false);
        line.transform.localPosition = new Vector3(0f, y - 50f, 0f);

        // A larger gap of 120 separates the stats from the buttons, so the first button row sits
        // at -180.
        y -= 120.0f;


#region PLAY AGAIN
        // Each button is 300 by 100, and its Image is also used as the Button's target graphic.
        button = new GameObject ();
        button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_blue");
        button.GetComponent<Image> ().type = Image.Type.Sliced;
        button.AddComponent<Outline> ();
        button.GetComponent<RectTransform> ().offsetMax = new Vector2 (150.0f, 50.0f);
        button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150.0f, -50.0f);
        button.AddComponent<Button> ().image = button.GetComponent<Image> ();
        // REPLAY calls StartGame with false, then destroys view, which removes this whole panel.
        button.GetComponent<Button> ().onClick.AddListener (() => {
            PlaySound (buttonSound);
            ShowBetweenGames (true, false);
            StartGame (false, string.Empty);
            Destroy (view);
        });
        // The local position is set before SetParent with worldPositionStays false, so it ends up
        // relative to back. Buttons at x of -160 and 160, each 300 wide, leave a 20-unit gap
        // between them.
        button.transform.localPosition = new Vector3 (-160f, y, 0f);
        button.transform.SetParent (back.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "REPLAY";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 45;
        text.AddComponent<Outline> ().effectColor = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (150, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150, -50);
        text.transform.SetParent (button.transform, false);
        text.transform.localPosition = new Vector3 (0, 0f, 0f);
#endregion
        
#region NEW GAME
        button = new GameObject ();
        button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_blue");
        button.GetComponent<Image> ().type = Image.Type.Sliced;
        button.AddComponent<Outline> ();
        button.GetComponent<RectTransform> ().offsetMax = new Vector2 (150.0f, 50.0f);
        button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150.0f, -50.0f);
        button.AddComponent<Button> ().image = button.GetComponent<Image> ();
        button.GetComponent<Button> ().onClick.AddListener (() => {
            PlaySound (buttonSound);
            ShowBetweenGames (true, false);
            // Same as REPLAY except that StartGame gets true.
            StartGame (true, string.Empty);
            Destroy (view);
        });
        button.transform.localPosition = new Vector3 (160f, y, 0f);
        button.transform.SetParent (back.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "NEW GAME";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = new Color (1.0f, 1.0f, 0.0f);
        text.GetComponent<Text> ().fontSize = 45;
        text.AddComponent<Outline> ().effectColor = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (150, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150, -50);
        text.transform.SetParent (button.transform, false);
        text.transform.localPosition = new Vector3 (0, 0f, 0f);
#endregion

        // The second button row sits at -300, so the buttons' bottom edge at -350 stays inside the
        // card's bottom at -400.
        y -= 120.0f;

#region RECORDS
        button = new GameObject ();
        button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_orange");
        button.GetComponent<Image> ().type = Image.Type.Sliced;
        button.AddComponent<Outline> ();
        button.GetComponent<RectTransform> ().offsetMax = new Vector2 (150.0f, 50.0f);
        button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150.0f, -50.0f);
        button.AddComponent<Button> ().image = button.GetComponent<Image> ();
        // This button does not destroy view, so the result panel stays in place while ShowRecords
        // runs.
        button.GetComponent<Button> ().onClick.AddListener (() => {
            PlaySound (buttonSound);
            ShowRecords ();
        });
        button.transform.localPosition = new Vector3 (-160f, y, 0f);
        button.transform.SetParent (back.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load (COMMON_FONT);
        text.GetComponent<Text> ().text = "SCORES";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 45;
        text.AddComponent<Outline> ().effectColor = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (150, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150, -50);
        text.transform.SetParent (button.transform, false);
        text.transform.localPosition = new Vector3 (0, 0f, 0f);
#endregion

#region STATS
        button = new GameObject ();
        button.AddComponent<Image> ().sprite = Resources.Load<Sprite>("Images/bt_orange");
        button.GetComponent<Image> ().type = Image.Type.Sliced;
        button.AddComponent<Outline> ();
        button.GetComponent<RectTransform> ().offsetMax = new Vector2 (150.0f, 50.0f);
        button.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150.0f, -50.0f);
        button.AddComponent<Button> ().image = button.GetComponent<Image> ();
        // Like SCORES, this leaves the result panel in place and calls ShowStats.
        button.GetComponent<Button> ().onClick.AddListener (() => {
            PlaySound (buttonSound);
            ShowStats ();
        });
        button.transform.localPosition = new Vector3 (160f, y, 0f);
        button.transform.SetParent (back.transform, false);

        text = new GameObject ();
        text.AddComponent<Text> ().font = (Font)Resources.Load(COMMON_FONT);
        text.GetComponent<Text> ().text = "STATS";
        text.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
        text.GetComponent<Text> ().color = Color.white;
        text.GetComponent<Text> ().fontSize = 45;
        text.AddComponent<Outline> ().effectColor = Color.black;
        text.GetComponent<RectTransform> ().offsetMax = new Vector2 (150, 50);
        text.GetComponent<RectTransform> ().offsetMin = new Vector2 (-150, -50);
        text.transform.SetParent (button.transform, false);
        text.transform.localPosition = new Vector3 (0, 0f, 0f);
#endregion
    }

    /// <summary>
    /// One shared particle object is moved to the given point in its parent's local space and
    /// played. Calling this again moves and restarts the same system, so only one burst at a time
    /// comes from it.
    /// </summary>
    public void PlayParticle (Vector3 position)
    {
        __particle.transform.localPosition = position;
        __particle.GetComponent<ParticleSystem> ().Play ();
    }
}
