/*
 * Builds an in-game menu entirely from code-created Unity UI objects, and decides after a game
 * whether to show an ad and a rating prompt. ShowGameMenu sets Paused and hangs a "GameMenu" root
 * under gameView, with a dimming backdrop, a green panel, game-link icons and five action buttons.
 * Each button handler captures that root and destroys it when its action replaces the menu. The
 * new-game and restart handlers call ShowBetweenGames before StartGame, so an ad can appear before
 * the next deal. Button handlers other than the backdrop and links ignore taps while isLoading is
 * true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class Game : MonoBehaviour {

    /// <summary>
    /// Creates a fresh menu tree on every call. Children are added in drawing order, so later
    /// siblings render above and take clicks before earlier ones.
    /// </summary>
    void ShowGameMenu() {
        Paused = true;
        // Handlers capture this root, so one Destroy(menu) removes the backdrop, panel and every
        // button under it.
        GameObject menu = new GameObject("GameMenu");
        menu.transform.SetParent(gameView.transform, false);
        menu.transform.localPosition = new Vector3(0, 0, 0);

        {
            // Full-screen translucent backdrop of size W_WIDTH by W_HEIGHT, added first so it sits
            // beneath the panel. A tap outside the panel reaches it and closes the menu; this
            // handler does not change Paused.
            GameObject o = new GameObject();
            o.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
            o.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2f, -W_HEIGHT / 2f);
            o.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2f, W_HEIGHT / 2f);
            o.AddComponent<Button>().onClick.AddListener(() => {
                PlaySound(buttonSound);
                Destroy(menu);
            });
            // Pointing the Button at this Image makes the button's pressed and highlight tints act
            // on the backdrop.
            o.GetComponent<Button>().image = o.GetComponent<Image>();
            o.transform.SetParent(menu.transform, false);
        }
        {
            GameObject bg = new GameObject();
            bg.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
            bg.GetComponent<Image>().type = Image.Type.Sliced;
            bg.GetComponent<Image>().color = new Color(0f, 0.5f, 0f);
            bg.AddComponent<Outline>();
            bg.transform.SetParent(menu.transform, false);
            // Panel is 700 by 730 units around its center. With the default centered anchors, its
            // rect.height read below is 730.
            bg.GetComponent<RectTransform>().offsetMax = new Vector2(350f, 365f);
            bg.GetComponent<RectTransform>().offsetMin = new Vector2(-350f, -365f);
            // The center sits at -W_HEIGHT/2 + 365 + BANNER_HEIGHT + 3. Subtracting the 365
            // half-height puts the bottom edge 3 units above a strip of BANNER_HEIGHT at the
            // bottom of the view.
            bg.transform.localPosition = new Vector3(0f, -W_HEIGHT / 2f + 365f + BANNER_HEIGHT + 3f, 0f);

            // o is reused for each of the five buttons. No handler reads o, so reassigning it does
            // not affect earlier buttons.
            GameObject pyramid, o, sol, freec, spider;
            {
                // Four icons in a row at x = -240, -80, 80 and 240, 160 apart, each at 730/2 - 100
                // = 265 above the panel center. Only the last three get a Button; the pyramid icon
                // is a plain image.
                pyramid = new GameObject();
                pyramid.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/pyramid");
                // The icon is sized to its sprite's native pixel size, so spacing assumes sprites
                // narrower than 160 units.
                pyramid.GetComponent<Image>().SetNativeSize();
                pyramid.transform.SetParent(bg.transform, false);
                pyramid.transform.localPosition = new Vector3(-240f, bg.GetComponent<RectTransform>().rect.height / 2f - 100f, 0f);

                sol = new GameObject();
                sol.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/solitaire");
                sol.GetComponent<Image>().SetNativeSize();
                sol.AddComponent<Button>().image = sol.GetComponent<Image>();
                sol.GetComponent<Button>().onClick.AddListener(() => {
                    PlaySound(buttonSound);
                    // Opens the link stored under this key; the menu stays open.
                    Application.OpenURL(MOREGAMES_URL["solitaire"]);
                });
                sol.transform.SetParent(bg.transform, false);
                sol.transform.localPosition = new Vector3(-80f, bg.GetComponent<RectTransform>().rect.height/2f - 100f, 0f);

                freec = new GameObject();
                freec.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/freecell");
                freec.GetComponent<Image>().SetNativeSize();
                freec.AddComponent<Button>().image = freec.GetComponent<Image>();
                freec.GetComponent<Button>().onClick.AddListener(() => {
                    PlaySound(buttonSound);
                    Application.OpenURL(MOREGAMES_URL["freecell"]);
                });
                freec.transform.SetParent(bg.transform, false);
                freec.transform.localPosition = new Vector3(80f, bg.GetComponent<RectTransform>().rect.height/2f - 100f, 0f);

                spider = new GameObject();
                spider.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/spider");
                spider.GetComponent<Image>().SetNativeSize();
                spider.AddComponent<Button>().image = spider.GetComponent<Image>();
                spider.GetComponent<Button>().onClick.AddListener(() => {
                    PlaySound(buttonSound);
                    Application.OpenURL(MOREGAMES_URL["spider"]);
                });
                spider.transform.SetParent(bg.transform, false);
                spider.transform.localPosition = new Vector3(240f, bg.GetComponent<RectTransform>().rect.height/2f - 100f, 0f);
            }
            {
                o = new GameObject();
                o.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
                o.GetComponent<Image>().type = Image.Type.Sliced;
                o.AddComponent<Outline>();
                o.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                o.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                o.AddComponent<Button>().image = o.GetComponent<Image>();
                o.GetComponent<Button>().onClick.AddListener(() => {
                    // While loading, the tap is ignored entirely, with no sound, and the menu
                    // stays.
                    if (isLoading) {
                        return;
                    }
                    PlaySound(buttonSound);
                    // random is left false, so when ads are enabled this tries to show one on
                    // every new game. win is false, so no rating prompt appears here.
                    ShowBetweenGames(false);
                    StartGame(true, string.Empty);
                    Destroy(menu);
                    // Choosing a new game resets the saved winning streak. The restart button
                    // below does not.
                    SecurityPlayerPrefs.SetInt("WinningStreak", 0);
                });

                // Button rows are measured from the panel bottom (-365): this one is at y = 125,
                // scores and stats at -5, leaderboard at -135, restart at -265. Position is set
                // before SetParent(…, false), which keeps it as a local offset inside bg.
                o.transform.localPosition = new Vector3(0f, -bg.GetComponent<RectTransform>().rect.height / 2f + 490, 0f);
                o.transform.SetParent(bg.transform, false);

                // The label copies the button's 600 by 100 size and is centered, so the text is
                // aligned within the whole button.
                GameObject t = new GameObject();
                t.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                t.GetComponent<Text>().text = "NEW GAME";
                t.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                t.GetComponent<Text>().color = Color.white;
                t.GetComponent<Text>().fontSize = 50;
                t.AddComponent<Outline>().effectColor = Color.black;
                t.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                t.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                t.transform.SetParent(o.transform, false);
                t.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            {
                // Scores and stats are 290 units wide, centered at x = -155 and 155. This leaves a
                // 20-unit gap, and together they span the same 600 units as the full-width
                // buttons.
                o = new GameObject();
                o.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
                o.GetComponent<Image>().type = Image.Type.Sliced;
                o.AddComponent<Outline>();
                o.GetComponent<RectTransform>().offsetMax = new Vector2(145f, 50f);
                o.GetComponent<RectTransform>().offsetMin = new Vector2(-145f, -50f);
                o.AddComponent<Button>().image = o.GetComponent<Image>();
                o.GetComponent<Button>().onClick.AddListener(() => {
                    if (isLoading) {
                        return;
                    }
                    PlaySound(buttonSound);
                    // The menu is destroyed before the records screen opens, so the two are never
                    // shown together.
                    Destroy(menu);
                    ShowRecords();
                });
                o.transform.localPosition = new Vector3(-155, -bg.GetComponent<RectTransform>().rect.height / 2f + 360, 0f);
                o.transform.SetParent(bg.transform, false);

                GameObject t = new GameObject();
                t.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                t.GetComponent<Text>().text = "SCORES";
                t.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                t.GetComponent<Text>().color = Color.white;
                t.GetComponent<Text>().fontSize = 48;
                t.AddComponent<Outline>();
                t.GetComponent<RectTransform>().offsetMax = new Vector2(145f, 50f);
                t.GetComponent<RectTransform>().offsetMin = new Vector2(-145f, -50f);
                t.transform.SetParent(o.transform, false);
                t.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            {
                o = new GameObject();
                o.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
                o.GetComponent<Image>().type = Image.Type.Sliced;
                o.AddComponent<Outline>();
                o.GetComponent<RectTransform>().offsetMax = new Vector2(145f, 50f);
                o.GetComponent<RectTransform>().offsetMin = new Vector2(-145f, -50f);
                o.AddComponent<Button>().image = o.GetComponent<Image>();
                o.GetComponent<Button>().onClick.AddListener(() => {
                    if (isLoading) {
                        return;
                    }
                    PlaySound(buttonSound);
                    // Same order as for scores: the menu is removed, then the stats screen opens.
                    Destroy(menu);
                    ShowStats();
                });
                o.transform.localPosition = new Vector3(155, -bg.GetComponent<RectTransform>().rect.height / 2f + 360, 0f);
                o.transform.SetParent(bg.transform, false);

                GameObject t = new GameObject();
                t.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                t.GetComponent<Text>().text = "STATS";
                t.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                t.GetComponent<Text>().color = Color.white;
                t.GetComponent<Text>().fontSize = 48;
                t.AddComponent<Outline>();
                t.GetComponent<RectTransform>().offsetMax = new Vector2(145f, 50f);
                t.GetComponent<RectTransform>().offsetMin = new Vector2(-145f, -50f);
                t.transform.SetParent(o.transform, false);
                t.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            {
                o = new GameObject();
                o.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_orange");
                o.GetComponent<Image>().type = Image.Type.Sliced;
                o.AddComponent<Outline>();
                o.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                o.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                o.AddComponent<Button>().image = o.GetComponent<Image>();
                o.GetComponent<Button>().onClick.AddListener(() => {
                    if (isLoading) {
                        return;
                    }
                    PlaySound(buttonSound);
                    // Unlike the other actions, this one keeps the menu open behind whatever the
                    // leaderboard call shows.
                    OnLeaderBoard();
                });
                o.transform.localPosition = new Vector3(0f, -bg.GetComponent<RectTransform>().rect.height / 2f + 230, 0f);
                o.transform.SetParent(bg.transform, false);

                GameObject t = new GameObject();
                t.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                t.GetComponent<Text>().text = "LEADERBOARD";
                t.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                t.GetComponent<Text>().color = Color.white;
                t.GetComponent<Text>().fontSize = 50;
                t.AddComponent<Outline>().effectColor = Color.black;
                t.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                t.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                t.transform.SetParent(o.transform, false);
                t.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            {
                o = new GameObject();
                o.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
                o.GetComponent<Image>().type = Image.Type.Sliced;
                o.AddComponent<Outline>();
                o.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                o.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                o.AddComponent<Button>().image = o.GetComponent<Image>();
                o.GetComponent<Button>().onClick.AddListener(() => {
                    if (isLoading) {
                        return;
                    }
                    PlaySound(buttonSound);
                    ShowBetweenGames(false);
                    // Passes false where new game passes true and keeps the winning streak. It
                    // also tries to show an ad first.
                    StartGame(false, string.Empty);
                    Destroy(menu);
                });
                o.transform.localPosition = new Vector3(0f, -bg.GetComponent<RectTransform>().rect.height / 2f + 100, 0f);
                o.transform.SetParent(bg.transform, false);

                GameObject t = new GameObject();
                t.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
                t.GetComponent<Text>().text = "RESTART GAME";
                t.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                t.GetComponent<Text>().color = Color.white;
                t.GetComponent<Text>().fontSize = 50;
                t.AddComponent<Outline>().effectColor = Color.black;
                t.GetComponent<RectTransform>().offsetMax = new Vector2(300f, 50f);
                t.GetComponent<RectTransform>().offsetMin = new Vector2(-300f, -50f);
                t.transform.SetParent(o.transform, false);
                t.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Called between games. It may show one interstitial or video ad and, after a win, possibly a
    /// rating prompt.
    /// </summary>
    void ShowBetweenGames(bool win, bool random = false) {
        if (isNoAD == false) {
			// With random false, every call tries to show an ad. With random true, _ads is
			// incremented on each call and only every fifth passes: for example 4→5 shows, 5→6
			// through 8→9 do not, and 9→10 shows. The short-circuit means _ads only counts calls
			// with random true.
			if (random == false || (++_ads) % 5 == 0) {
                // Prefers the AdMob interstitial component on this object when it is active and
                // loaded. Otherwise it falls back to the Unity Ads "video" placement; if neither
                // is ready, no ad is shown and no retry happens.
                GoogleMobileAdsScript ad = gameObject.GetComponent<GoogleMobileAdsScript>();
                if (ad.isActiveAndEnabled == true && ad.IsInterstitialLoaded) {
                    ad.ShowInterstitial();
                }
                else if (Advertisement.IsReady("video")) {
                    Debug.Log("Advertisement.IsReady");
                    Advertisement.Show("video");
                }
            }
		}

        // The rating prompt is considered only after a win and only while isReview is false.
        if (win && isReview == false) {
            // Range(int, int) excludes its maximum, so values run 0–98. Twenty of those 99 pass,
            // about a 20% chance, and only once PlayCount exceeds 10.
            if (UnityEngine.Random.Range(0, 99) < 20 && SecurityPlayerPrefs.GetInt("PlayCount", 0) > 10) {
                // OnReview runs only on confirmation. "Later" does nothing, so the prompt can
                // return on a later win while isReview stays false.
                ShowConfirm ("Enjoying Pyramid?", "Please rate us or \nleave us a review!!\n<size=60><color=#ff9900>★★★★★</color></size>", "Rate Now", "Later", ok => {
                    if (ok) {
                        OnReview();
                    }
                }, false);
	        }
	    }
    }
};
