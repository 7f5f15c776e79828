/*
 * Holds the game's saved-state types and MonoBehaviour handlers for dialogs, social screens,
 * timing and notifications. PlayInfo records a deal as an int array, plus a snapshot of every
 * card's pile and position that UpdateStatus takes from the four pile lists, along with score,
 * move count, elapsed ticks and runs; MoveInfo entries collect in its history. ShowConfirm builds
 * a modal two-button dialog in code and reports the choice through a callback. Update advances the
 * play clock, lowers the score every ten seconds and asks for a play-info save. OnApplicationPause
 * schedules local reminders on pause and checks a stored timestamp on resume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Tapjoy;
using MiniJSON;

public partial class Game : MonoBehaviour
{
    #region SERIALIZABLE
    /// <summary>
    /// Serializable snapshot of one game: the deal, per-card placement, counters and the move
    /// history.
    /// </summary>
    [Serializable]
    class PlayInfo
    {
		public int[] game;
        public CardInfo[] cards;
        public int score;
        public int move;
        /// <summary>
        /// Elapsed play time in 100-nanosecond ticks, the same unit Update adds to _tick.
        /// </summary>
        public long tick;
        public int runs;
        public List<MoveInfo> history;

        public PlayInfo() { }
        /// <summary>
        /// Starts a fresh record for a deal: the counters and history are reset, but runs and cards
        /// keep whatever they held before.
        /// </summary>
        public void Init(int[] cards) 
        { 
            game = cards;
            score = 0;
            move = 0;
            tick = 0;
            history = new List<MoveInfo>();
        }
        /// <summary>
        /// Rebuilds the cards array from scratch, so a card that is in none of the four lists is
        /// left null.
        /// </summary>
        public void UpdateStatus(List<Card> stock, List<Card> waste,
            List<Card> pyramid, List<Card> foundation,
            int s, int m, long t, int r)
        {
            // The array is indexed by each card's Index, so every Index must lie in 0..51 or the
            // assignment throws; if two piles hold the same Index, the pile written later wins, in
            // the order stock, waste, pyramid, foundation.
            this.cards = new CardInfo[52];

            for (int i = 0; i < stock.Count; i++)
            {
                // Stock and waste cards have no board coordinates, so x and y are stored as -1;
                // place is the card's position within its list.
                CardInfo c = new CardInfo { 
                    index = stock[i].Index, 
                    status = stock[i].status, 
                    place = i,
                    x = -1,
                    y = -1
                };
                this.cards[stock[i].Index] = c;
            }

            for (int i = 0; i < waste.Count; i++)
            {
                CardInfo c = new CardInfo { 
                    index = waste[i].Index, 
                    status = waste[i].status,
                    place = i,
                    x = -1,
                    y = -1
                };
                this.cards[waste[i].Index] = c;
            }

            for (int i = 0; i < pyramid.Count; i++)
            {
                // Pyramid cards keep their x and y from the Card, so a restore can put each card
                // back in its slot.
                CardInfo c = new CardInfo { 
                    index = pyramid[i].Index,
                    status = pyramid[i].status,
                    place = i,
                    x = pyramid[i].x,
                    y = pyramid[i].y
                };
                this.cards[pyramid[i].Index] = c;
            }

            for (int i = 0; i < foundation.Count; i++)
            {
                CardInfo c = new CardInfo { 
                    index = foundation[i].Index,
                    status = foundation[i].status,
                    place = i,
                    x = foundation[i].x,
                    y = foundation[i].y
                };
                this.cards[foundation[i].Index] = c;
            }

            this.score = s;
            this.move = m;
            this.tick = t;
            this.runs = r;
        }
        /// <summary>
        /// Updates only the counters and leaves the card snapshot and history untouched, for saves
        /// where no card has moved.
        /// </summary>
        public void UpdateStatus(int s, int m, long t, int r)
        {
            this.score = s;
            this.move = m;
            this.tick = t;
            this.runs = r;
        }
    };

    /// <summary>
    /// One history entry: a type code and two card values, stored as given.
    /// </summary>
    [Serializable]
    class MoveInfo
    {
        public int type;
        public int card1;
        public int card2;
        public MoveInfo(int t, int c1, int c2) 
        {
            type = t;
            card1 = c1;
            card2 = c2;
        }
    }

    [Serializable]
    public class CardInfo
    {
        public int index;
        public int status;
        /// <summary>
        /// Position of the card inside the pile list it was taken from, as set by UpdateStatus.
        /// </summary>
        public int place;
        public int x;
        public int y;

        public CardInfo() { }
    };
    #endregion
    #region EXTENSION
	/// <summary>
	/// Builds a modal dialog from new GameObjects: a half-transparent full-screen backdrop holds a
	/// box with a title, a body and two buttons. The right button (ok) passes true to the callback,
	/// the left one (cancel) passes false, and both then destroy the backdrop, which removes the
	/// whole dialog because every other piece is its child. With x set, a small close button also
	/// destroys it but never calls the callback.
	/// </summary>
	private void ShowConfirm(string title, string body, string ok, string cancel, 
		Action<bool> callback, bool x = false)
	{
		GameObject bg = new GameObject();
		bg.AddComponent<Image>().canvasRenderer.SetColor(new Color(0f, 0f, 0f, 0.5f));
		// The backdrop spans W_WIDTH by W_HEIGHT around the centre of gameView, covering the view
		// and taking touches meant for what lies behind it.
		bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
		bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
		bg.transform.SetParent(gameView.transform, false);
		bg.transform.localPosition = new Vector3(0, 0, 0);

		GameObject box = new GameObject();
		box.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
		box.GetComponent<Image>().type = Image.Type.Sliced;
		box.AddComponent<Outline>();
		box.GetComponent<RectTransform>().offsetMax = new Vector2(280, 200);
		box.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -200);
		box.transform.SetParent(bg.transform, false);
		box.transform.localPosition = new Vector3(0, 0, 0);

		GameObject text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = title;
		text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text>().fontSize = 45;
		text.GetComponent<Text>().color = Color.black;
		text.GetComponent<RectTransform>().offsetMax = new Vector2(280, 50);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -50);
		text.transform.SetParent(box.transform, false);
		// With the box's 560 by 400 rect, the title sits at y = 400 / 2 - 60 = 140.
		text.transform.localPosition = new Vector3(0, box.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = body;
		text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text>().fontSize = 37;
		text.GetComponent<Text>().color = new Color(0f, 0f, 0f, 0.75f);
		text.GetComponent<RectTransform>().offsetMax = new Vector2(250, 100);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-250, -100);
		text.transform.SetParent(box.transform, false);
		text.transform.localPosition = new Vector3(0, 20, 0);

		GameObject button = new GameObject();
		button.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
		button.GetComponent<Image>().type = Image.Type.Sliced;
		button.GetComponent<RectTransform>().offsetMax = new Vector2(130, 50);
		button.GetComponent<RectTransform>().offsetMin = new Vector2(-130, -50);
		button.AddComponent<Button>().image = button.GetComponent<Image>();
		button.GetComponent<Button>().onClick.AddListener(() =>
			{
				PlaySound(buttonSound, 1f);
				if (callback != null)
				{
					callback(true);
				}
				Destroy(bg);
			});
		// Places the ok button at x = 135, y = 400 / 2 * -1 + 70 = -130, to the right of the
		// cancel button at x = -135.
		button.transform.localPosition = new Vector3(135, - box.GetComponent<RectTransform>().rect.size.y / 2 + 70, 0);
		button.transform.SetParent(box.transform, false);

		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = ok;
		text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 40;
		text.GetComponent<Text>().lineSpacing = 0.8f;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(125, 50);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-125, -50);
		text.transform.SetParent(button.transform, false);
		text.transform.localPosition = new Vector3(0, 0, 0);

		button = new GameObject();
		button.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_green");
		button.GetComponent<Image>().type = Image.Type.Sliced;
		button.GetComponent<RectTransform>().offsetMax = new Vector2(130, 50);
		button.GetComponent<RectTransform>().offsetMin = new Vector2(-130, -50);
		button.AddComponent<Button>().image = button.GetComponent<Image>();
		button.GetComponent<Button>().onClick.AddListener(() =>
			{
				PlaySound(buttonSound, 1f);
				if (callback != null)
				{
					callback(false);
				}
				Destroy(bg);
			});
		button.transform.localPosition = new Vector3(-135, - box.GetComponent<RectTransform>().rect.size.y / 2 + 70, 0);
		button.transform.SetParent(box.transform, false);

		text = new GameObject();
		text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		text.GetComponent<Text>().text = cancel;
		text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		text.GetComponent<Text>().color = Color.white;
		text.GetComponent<Text>().fontSize = 40;
		text.GetComponent<Text>().lineSpacing = 0.8f;
		text.AddComponent<Outline>();
		text.GetComponent<RectTransform>().offsetMax = new Vector2(125, 50);
		text.GetComponent<RectTransform>().offsetMin = new Vector2(-125, -50);
		text.transform.SetParent(button.transform, false);
		text.transform.localPosition = new Vector3(0, 0, 0);

        // Optional close button in the top-right corner: (560 / 2 - 50, 400 / 2 - 50) = (230,
        // 150).
        if (x) 
        {
			GameObject X = new GameObject();
			X.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
			X.GetComponent<Image>().type = Image.Type.Sliced;
			X.GetComponent<RectTransform>().offsetMax = new Vector2(33, 33);
			X.GetComponent<RectTransform>().offsetMin = new Vector2(-33, -33);
			X.AddComponent<Button>().onClick.AddListener(() =>
				{
					PlaySound(buttonSound, 1f);
					Destroy(bg);
				});
			X.GetComponent<Button>().image = X.GetComponent<Image>();
			X.transform.SetParent(box.transform, false);
			X.transform.localPosition = new Vector3(box.GetComponent<RectTransform>().rect.size.x / 2 - 50, box.GetComponent<RectTransform>().rect.size.y / 2 - 50, 0);

			text = new GameObject();
			text.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
			text.GetComponent<Text>().text = "X";
			text.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			text.GetComponent<Text>().color = new Color(0f, 0f, 0f, 0.66f);
			text.GetComponent<Text>().fontSize = 50;
			text.GetComponent<RectTransform>().offsetMax = new Vector2(33, 33);
			text.GetComponent<RectTransform>().offsetMin = new Vector2(-33, -33);
			text.transform.SetParent(X.transform, false);
			text.transform.localPosition = new Vector3(0, 0, 0);
			text.transform.localScale = new Vector3(1f, 0.9f, 1f);
		}

		// The popup sound plays once at 0.35 volume after the dialog is built.
		PlaySound(popupSound, 0.35f);
	}

    /// <summary>
    /// If the user is not signed in, it signs in first. On success it saves the flag, refreshes the
    /// leaderboard and calls itself again, and that call now takes the else branch and opens the
    /// board. If sign-in fails, nothing is shown.
    /// </summary>
    private void OnLeaderBoard()
    {
        Debug.Log("OnLeaderBoard");
        
        PlaySound(buttonSound, 1f);
        
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => 
                {
                    if (success)
                    {
                        SecurityPlayerPrefs.SetString("Authenticated", true.ToString());
                        UpdateLeaderboard();
                        OnLeaderBoard();
                    }
                });
        }
        else
           PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }
    
    /// <summary>
    /// Same sign-in-then-retry path as OnLeaderBoard, ending in the achievements screen.
    /// </summary>
    private void OnAchievement()
    {
        Debug.Log("OnAchievement");
        
        PlaySound(buttonSound, 1f);
        
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => 
                {
                    if (success)
                    {
                        SecurityPlayerPrefs.SetString("Authenticated", true.ToString());
                        UpdateLeaderboard();
                        OnAchievement();
                    }
                });
        }
        else
            Social.ShowAchievementsUI();
    }

    private void OnReview()
    { 
        PlaySound(buttonSound, 1f);
        
		Application.OpenURL(REVIEW_URL_ANDROID);
       
        // The key includes PROJECT_VERSION, so the reviewed flag is stored separately for each
        // version.
        isReview = true;
        SecurityPlayerPrefs.SetString("isReview" + PROJECT_VERSION, isReview.ToString());
    }
    #endregion
    /// <summary>
    /// Runs each frame. The idle-hint timer advances whenever a game is on, even while _paused is
    /// set; the clock and score only advance while not paused.
    /// </summary>
    void Update()
    {
        if (isPlaying)
        {
            if (_auto_hint)
            {
                _timer_idle += Time.deltaTime;
                if (_timer_idle >= IDLE_TIME)
                {
                    _timer_idle = 0;
                    ShowHint();
                }
            }
            if (!_paused)
            {
                long oldTick = _tick;
                // _tick counts 100-nanosecond ticks (10,000,000 per second). A 0.016 s frame adds
                // 160,000, truncated to an int.
                _tick += (int)(Time.deltaTime * 10000000);
                // Only when a whole second is crossed: going from 119,900,000 to 120,060,000 moves
                // from second 11 to second 12, and the label becomes "Time : 0:12".
                if (oldTick / 10000000 < _tick / 10000000)
                {
                    __time.text = "Time : " + _tick / 10000000 / 60 + ":" + (_tick / 10000000 % 60).ToString("D2");
                    // Every tenth second, 2 points are taken off, never below zero (1 becomes 0),
                    // and UpdatePlayInfo(true) is called.
                    if (_tick / 10000000 % 10 == 0)
                    {
                        _score = Mathf.Max(0, _score - 2);
                        __score.text = "Score : " + _score.ToString("N0");
                        UpdatePlayInfo(true);
                    }
                }
            }
        }
        
        // The wall clock uses a 12-hour format with AM/PM and the invariant culture, so it does
        // not depend on the device locale.
        if (__clock != null)
            __clock.text = DateTime.Now.ToString("hh:mm tt", CultureInfo.InvariantCulture);
    }
    
    /// <summary>
    /// On pause it schedules reminders and dated greetings and then sends them; on resume it checks
    /// whether the banner info is due for a refresh.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // The second argument is a delay in seconds: 3600 is one hour and 86400 one day, and
            // the later calls step up to 2592000, thirty days.
            Utilities.AddNotification(6060, 3600, PROJECT_NAME, "★Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(246060, 86400, PROJECT_NAME, "️♠Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(3, 259200, PROJECT_NAME, "️️♣Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(5, 432000, PROJECT_NAME, "️️♥Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(7, 604800, PROJECT_NAME, "️♦Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(10, 864000, PROJECT_NAME, "️★Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(14, 1209600, PROJECT_NAME, "️♠Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(21, 1814400, PROJECT_NAME, "️️♣Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");
            Utilities.AddNotification(30, 2592000, PROJECT_NAME, "️♦Time to play ♦️♥️♣️♠Pyramid Solitaire!!!");

            //Notification
            ArrayList notices = new ArrayList();
            // Each entry is "id|date|text"; an "xxxx" year stands for a date that repeats every
            // year.
            notices.Add("101|xxxx-01-01|️♠Happy New Year!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
            notices.Add("102|xxxx-02-14|️♠Happy Valentine's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
            notices.Add("103|xxxx-03-17|️♠Celebrate St. Patrick's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire now!");
            notices.Add("104|xxxx-07-04|️♠Happy 4th of July!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
            notices.Add("105|xxxx-10-31|️♠Happy Halloween!! Come & Play ♦️♥️♣️♠Pyramid Solitaire wishes scary BIG win!");
            notices.Add("106|xxxx-12-24|️♠Merry Christmas!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
            notices.Add("107|xxxx-12-25|️♠Merry Christmas!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");

			notices.Add("185|2018-11-22|️♠Happy Thanksgiving!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("191|2019-02-05|️♠Happy Lunar New Year!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
			notices.Add("192|2019-04-21|️♠Happy Easter!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
			notices.Add("193|2019-05-12|️♠Happy Mother's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("194|2019-06-16|️♠Happy Father's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("195|2019-11-28|️♠Happy Thanksgiving!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("201|2020-01-25|️♠Happy Lunar New Year!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
			notices.Add("202|2020-04-12|️♠Happy Easter!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!!");
			notices.Add("203|2020-05-10|️♠Happy Mother's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("204|2020-06-21|️♠Happy Father's Day!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");
			notices.Add("205|2020-11-26|️♠Happy Thanksgiving!! Come & Play ♦️♥️♣️♠Pyramid Solitaire!");

            foreach (object v in notices)
            {
                string entry = v.ToString();
                string[] fields = entry.Split('|');
                // Entries without exactly three fields are skipped.
                if (fields.Length != 3)
                    continue;
                
                string text = fields[2];
                int id = int.Parse(fields[0]);
                DateTime time;
                if (fields[1].Contains("xxxx"))
                {
                    // Random.Range with int bounds returns 12 to 20, so the greeting lands between
                    // noon and 8 PM local time on that day.
                    time = DateTime.Parse(fields[1].Replace("xxxx", DateTime.Now.Year.ToString())).AddHours(UnityEngine.Random.Range(12,21));

                    // A holiday whose hour has passed this year, earlier in the year or earlier
                    // on the day itself, moves to next year.
                    if (time < DateTime.Now)
                        time = time.AddYears(1);
                }
                else
                {
                    // Entries with a fixed year are dropped once their time has passed, so they
                    // never roll over to another year.
                    time = DateTime.Parse(fields[1]).AddHours(UnityEngine.Random.Range(12,21));
                    if (time < DateTime.Now)
                        continue;
                }
                
                // The delay is the whole number of seconds from now until the chosen time.
                Utilities.AddNotification(id , (long)(time - DateTime.Now).TotalSeconds, PROJECT_NAME, text);
            }
            
            Utilities.SendNotification();
        }
        
        if (paused)
            return;
        
        // The stored value is a UTC time string. The first time it is empty, it is set to now, so
        // that resume does not start the fetch.
        string bannerTime = SecurityPlayerPrefs.GetString("banner", string.Empty);
        if (bannerTime.CompareTo(string.Empty) == 0)
        {
            bannerTime = DateTime.UtcNow.ToString();
            SecurityPlayerPrefs.SetString("banner", bannerTime);
        }
        
        // The coroutine starts only when the stored time is more than 4 hours old; this method
        // does not update the stored time itself.
        if (DateTime.Parse(bannerTime).AddHours(4).CompareTo(DateTime.UtcNow) < 0)
        {
            StartCoroutine(WWWBannerInfo());
        }
    }
    


    /// <summary>
    /// Maps the device language to a short code; both Chinese and ChineseSimplified give "zh",
    /// ChineseTraditional gives "tw", and any unlisted language falls back to "en".
    /// </summary>
    string Language()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return "zh";
            case SystemLanguage.Korean:
                return "ko";
            case SystemLanguage.Japanese:
                return "ja";
            case SystemLanguage.ChineseTraditional:
                return "tw";
            case SystemLanguage.Vietnamese:
                return "vi";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Arabic:
                return "ar";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.Spanish:
                return "es";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Turkish:
                return "tr";
        }
        return "en";
    }
}
