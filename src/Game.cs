/*
 * Sets up the main card-game component: Awake fixes a world size from the screen aspect, a banner
 * height, audio sources, ads and silent sign-in. Start then reads settings, themes and best scores
 * from SecurityPlayerPrefs, builds three world-space canvases and fills them through InitViews,
 * and finally restores a saved game or deals a new one. The pyramid, foundation, stock and waste
 * lists each hold cards, and each has a matching container object where its cards are placed.
 * Menu-bar buttons and the draw button route through OnMenu and OnDraw. Both are wired only after
 * InitViews runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GooglePlayGames;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Game : MonoBehaviour
{
	// MARK - Constants
	const string PROJECT_NAME = "Pyramid";
	const string PROJECT_ID = "pyramid";
	const string PROJECT_VERSION = "1.0";

	const string COMMON_FONT = "Fonts/Asap-Bold";
	const string TITLE_FONT = "Fonts/Alegreya-ExtraBold";
	const string NARROW_FONT = "Fonts/AsapCondensed-Bold";

	const string VENDOR_ID = "mileto";
	const string APPLE_ID = "0000000000";
	const string APP_ID = "com.mileto.pyramid";

	const string CROSS_URL = "https://cross.playmileto.com/cross/?title=mileto.pyramid";
	private const string REVIEW_URL_IOS = "itms-apps://itunes.apple.com/app/id0000000000";
	private const string REVIEW_URL_ANDROID = "market://details?id=com.mileto.pyramid";

	/// <summary>
	/// Maps short game keys to store links. It is not read anywhere in this part of the class.
	/// </summary>
	Dictionary<string, string> MOREGAMES_URL = new Dictionary<string, string>() {
		{"solitaire","market://details?id=com.mileto.solitaire"},
		{"freecell","market://details?id=com.mileto.freecell"},
		{"spider","market://details?id=com.mileto.spider"}
	};

	// SIZE
	private float S_WIDTH;
	private float S_HEIGHT;

	/// <summary>
	/// World size in canvas units, chosen in Awake so that the view is at least 750 wide and 1334
	/// tall. All layout positions below are derived from it.
	/// </summary>
	private float W_WIDTH;
	private float W_HEIGHT;

	/// <summary>
	/// Height the ad banner takes at the bottom, in world units. The menu bar is lifted by this
	/// amount.
	/// </summary>
	private float BANNER_HEIGHT;

	// THEME
	const int THEME_FACES = 6;
	const int THEME_BACKS = 6;
	const int THEME_BGS = 8;

	const int COLUMNS = 7;
	const int DECKS = 1;

	const int DEFAULT_RUNS = 5;

	float IDLE_TIME;

	// MARK - Sounds
	public AudioClip buttonSound;
	public AudioClip cardSound;
	public AudioClip flipSound;
	public AudioClip stackSound;
	public AudioClip popupSound;
	public AudioClip winSound;
	public AudioClip matchSound;
	public AudioClip bgSound;

	private AudioSource audioSource;
	private AudioSource musicSource;

	// MARK - Game
	GameObject gameView;
	GameObject panelView;
	GameObject bannerView;

	GameObject __bg;
	GameObject __particle;
	Text __clock;

	Text __time;
	Text __score;
	Text __move;

	private List<Card> __pyramid;
	public List<Card> __foundation;

	private List<Card> __stock;
	private List<Card> __waste;

	GameObject __pyramid_box;
	GameObject __foundation_box;
	GameObject __stock_box;
	GameObject __waste_box;

	Image __stock_img;
	Text __stock_runs;

	Image __draw_highlight;
	Button __draw_btn;

	Image __hint1;
	Image __hint2;

	List<int> _game;

	int _ads;
	int _score;
	int _move;
	long _tick;

	int _rows;
	int _runs;

	float _timer_idle;

	int _theme_face;
	int _theme_back;
	int _theme_bg;

	/// <summary>
	/// Setting this to false always calls Resume, even when the game was not paused.
	/// </summary>
	public bool Paused
	{
		get { return _paused; }
		set
		{
			_paused = value;
			if (!_paused)
			{
				Resume();
			}
		}
	}

	public bool Moving
	{
		get { return isMoving; }
	}

	/// <summary>
	/// Best scores keyed by the time they were set. Start keeps at most ten of them.
	/// </summary>
	Dictionary<DateTime, int> _records;
	bool _paused;
	bool _started;

	int _dealt_runs;

	bool _left_handed;
	bool _auto_hint;

	bool isPlaying;
	bool isMoving;
	bool isLoading;

	bool isSound;
	bool isMusic;

	bool isNoAD;
	bool isReview;

	bool isBanner;

	PlayInfo playInfo;

	void Awake()
	{
		UnityEngine.Physics.gravity = new UnityEngine.Vector3(0, 0, 0);

		S_WIDTH = UnityEngine.Screen.width;
		S_HEIGHT = UnityEngine.Screen.height;

		// Wider than the 750x1334 reference: height stays 1334 and width grows. For 1536x2048
		// (ratio 0.75), W_WIDTH = 1334 * 0.75 = 1000.5. Narrower screens keep width 750 and grow
		// height instead. For 1080x2340, W_HEIGHT = 750 * 2.1667 ≈ 1625.
		if (S_WIDTH / S_HEIGHT > 750f / 1334f)
		{
			W_WIDTH = 1334f * (S_WIDTH / S_HEIGHT);
			W_HEIGHT = 1334f;
		}
		else
		{
			W_WIDTH = 750f;
			W_HEIGHT = 750f * (S_HEIGHT / S_WIDTH);
		}

		// An orthographic size is half the visible height, so the camera spans exactly W_HEIGHT
		// units.
		UnityEngine.Camera.main.orthographicSize = W_HEIGHT / 2;

		// Screen height in density-independent units, with 160 dpi as the baseline.
		float RESOLUTION = UnityEngine.Screen.height * 160 / UnityEngine.Screen.dpi;

		// Tall screens (over 720 units) get a 90-unit banner, others a 50-unit one. The value is
		// converted to pixels and then to world units. With a height of 1920 px at 480 dpi,
		// RESOLUTION is 640, so the banner is 50 * 3 = 150 px. That gives 150 * W_HEIGHT / 1920 in
		// world units, about 104 when W_HEIGHT is 1334.
		if (RESOLUTION > 720) BANNER_HEIGHT = 90f * UnityEngine.Screen.dpi / 160f * W_HEIGHT / UnityEngine.Screen.height;
		else BANNER_HEIGHT = 50f * UnityEngine.Screen.dpi / 160f * W_HEIGHT / UnityEngine.Screen.height;

		GetComponent<GoogleMobileAdsScript>().InitAds(true);

		Debug.Log("BannerHeight: " + BANNER_HEIGHT);

		UnityEngine.Application.targetFrameRate = 60;

		if (S_HEIGHT > 1000)
		{
			UnityEngine.Time.fixedDeltaTime = 0.005f;
		}
		else
		{
			UnityEngine.Time.fixedDeltaTime = 0.005f;
		}

		// Two separate sources, so that effects and looping background music can play and be muted
		// independently.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		musicSource.loop = true;
		musicSource.volume = 0.35f;
		musicSource.clip = bgSound;

		PlayGamesPlatform.Activate();
		// Silent sign-in is tried only when an earlier sign-in was stored as successful. A failed
		// attempt leaves the stored flag unchanged.
		if (bool.Parse(SecurityPlayerPrefs.GetString("Authenticated", false.ToString())))
			UnityEngine.Social.localUser.Authenticate((bool success) => {

				if (success)
				{
					SecurityPlayerPrefs.SetString("Authenticated", true.ToString());
				}
			});
	}

	void Start()
	{
		isSound = bool.Parse(SecurityPlayerPrefs.GetString("isSound", true.ToString()));
		isMusic = bool.Parse(SecurityPlayerPrefs.GetString("isMusic", true.ToString()));
		// The review flag is keyed per version, so each new PROJECT_VERSION starts with it false.
		isReview = bool.Parse(SecurityPlayerPrefs.GetString("isReview" + PROJECT_VERSION, false.ToString()));

		isNoAD = false;
		_ads = 0;

		_left_handed = bool.Parse(SecurityPlayerPrefs.GetString("LeftHanded", false.ToString()));
		_auto_hint = bool.Parse(SecurityPlayerPrefs.GetString("AutoHint", true.ToString()));

		// Stored theme indices are capped at the number of available themes. The default is 1,
		// matching the one-based sprite names such as bg_01.
		_theme_face = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeFace", 1), THEME_FACES);
		_theme_back = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeBack", 1), THEME_BACKS);
		_theme_bg = Mathf.Min(SecurityPlayerPrefs.GetInt("ThemeBG", 1), THEME_BGS);

		// [score@date] entries separated by pipe
		_records = new Dictionary<DateTime, int>();
		string[] record_entries = SecurityPlayerPrefs.GetString("Records", string.Empty).Split('|');
		for (int i = 0; i < record_entries.Length; i++)
		{
			// An entry without '@' gives fewer than two parts and is skipped.
			string[] buffer = record_entries[i].Split('@');
			if (buffer.Length < 2) continue;

			DateTime timestamp = DateTime.Parse(buffer[1]);
			int score = int.Parse(buffer[0]);

			// Only positive scores with a past timestamp are kept. When two entries share a
			// timestamp, the first one read wins.
			if (score > 0 && timestamp < DateTime.UtcNow && !_records.ContainsKey(timestamp)) _records.Add(timestamp, score);
		}
		// Keeps the ten highest scores. Ties are decided by the order in which entries were read.
		_records = _records.OrderByDescending(pair => pair.Value).Take(10).ToDictionary(pair => pair.Key, pair => pair.Value);

		_game = new List<int>();

		// 카드 레이어 생성
		gameView = CreateView("GameView", 2);
		panelView = CreateView("PanelView", 1);
		bannerView = CreateView("BannerView", 3);

		InitViews();

		// Banner info is fetched from the second launch onward. The counter rises on every launch.
		int open_count = SecurityPlayerPrefs.GetInt("OpenCount", 0);
		if (open_count > 0)
		{
			StartCoroutine(WWWBannerInfo());
		}
		SecurityPlayerPrefs.SetInt("OpenCount", open_count + 1);

		if (isMusic)
		{
			musicSource.PlayDelayed(0.5f);
		}

		LoadPlayInfo();
		// A new game is dealt when there is no play info, or when LoadGame reports it could not
		// restore the saved one.
		if (playInfo == null)
		{
			StartGame(true, string.Empty);
		}
		else
		{
			if (!LoadGame())
			{
				StartGame(true, string.Empty);
			}
		}
	}

	GameObject CreateView(string name, int layer)
	{
		GameObject view = new GameObject(name);

		// A world-space canvas is sized by the orthographic camera. The GraphicRaycaster lets the
		// Buttons placed on it receive clicks.
		view.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
		view.GetComponent<Canvas>().sortingOrder = layer;
		view.AddComponent<GraphicRaycaster>();

		// The view becomes a sibling of this object under the same parent, not its child.
		view.GetComponent<RectTransform>().SetParent(transform.parent, false);

		return view;
	}

	void InitViews()
	{
		// 배경
		GameObject view = new GameObject();
		view.transform.SetParent(panelView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);

		GameObject bg = new GameObject();

		bg.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Backgrounds/bg_0" + _theme_bg);
		bg.GetComponent<Image>().SetNativeSize();

		bg.transform.SetParent(view.transform, false);
		// The background is scaled by the larger of the width and height ratios, so it covers the
		// whole view and crops the other axis. A 750x1334 image in a 1000.5x1334 world scales by
		// max(1.334, 1) = 1.334.
		bg.transform.localScale = Vector3.one * Mathf.Max(W_WIDTH / bg.GetComponent<RectTransform>().rect.size.x, W_HEIGHT / bg.GetComponent<RectTransform>().rect.size.y);
		__bg = bg;

		GameObject particle = new GameObject();
		// The system is stopped at once and set not to loop, so it only bursts when something
		// plays it. That burst is 100 particles per second for half a second.
		particle.AddComponent<ParticleSystem>().Stop();

		particle.GetComponent<ParticleSystemRenderer>().material = (Material)Resources.Load("star");
		particle.GetComponent<ParticleSystemRenderer>().sortingOrder = 1;

		ParticleSystem.MainModule main = particle.GetComponent<ParticleSystem>().main;
		ParticleSystem.EmissionModule emission = particle.GetComponent<ParticleSystem>().emission;
		ParticleSystem.ShapeModule shape = particle.GetComponent<ParticleSystem>().shape;

		main.playOnAwake = false;
		main.startSize = 20f;
		main.startSpeed = 200f;
		main.startLifetime = 0.5f;
		main.duration = 0.5f;
		main.loop = false;

		emission.rateOverTime = 100f;

		shape.radius = 50;
		shape.shapeType = ParticleSystemShapeType.ConeVolumeShell;

		particle.transform.SetParent(view.transform, false);
		// The particle origin sits near the upper left, 150 units below the top edge.
		particle.transform.localPosition = new Vector3(-298f, W_HEIGHT / 2f - 150f, 0f);
		__particle = particle;

		// Clock
		GameObject clock = new GameObject();

		clock.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		clock.GetComponent<Text>().text = string.Empty;
		clock.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
		clock.GetComponent<Text>().color = Color.white;
		clock.GetComponent<Text>().fontSize = 30;
		clock.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 30f);
		clock.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -50f);

		clock.transform.SetParent(view.transform, false);
		// Right-aligned with a 20-unit margin. The text box extends 100 units on each side of this
		// x, so its right edge sits 20 units from the world's right edge.
		clock.transform.localPosition = new Vector3(W_WIDTH / 2f - 100f - 20f, W_HEIGHT / 2f - 30f, 0f);
		__clock = clock.GetComponent<Text>();

		// 상단
		view = new GameObject();
		view.transform.SetParent(gameView.transform, false);
		view.transform.localPosition = new Vector3(0, 0, 0);


		GameObject time = new GameObject("Time");

		time.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		time.GetComponent<Text>().text = "Time: ";
		time.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		time.GetComponent<Text>().color = Color.white;
		time.GetComponent<Text>().fontSize = 30;

		time.AddComponent<Outline>();

		time.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 25f);
		time.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -25f);

		time.transform.SetParent(view.transform, false);
		// The time, score and move labels are spread across the top at -W_WIDTH/3, 0 and
		// +W_WIDTH/3, all 70 units below the top edge.
		time.transform.localPosition = new Vector3(-W_WIDTH / 3f, W_HEIGHT / 2f - 70f, 0f);
		__time = time.GetComponent<Text>();

		GameObject score = new GameObject("Score");

		score.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		score.GetComponent<Text>().text = "Score: 0";
		score.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		score.GetComponent<Text>().color = Color.white;
		score.GetComponent<Text>().fontSize = 30;

		score.AddComponent<Outline>();

		score.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 25f);
		score.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -25f);

		score.transform.SetParent(view.transform, false);
		score.transform.localPosition = new Vector3(0f, W_HEIGHT / 2f - 70f, 0f);
		__score = score.GetComponent<Text>();

		GameObject move = new GameObject("Move");

		move.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		move.GetComponent<Text>().text = "Move: 0";
		move.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		move.GetComponent<Text>().color = Color.white;
		move.GetComponent<Text>().fontSize = 30;

		move.AddComponent<Outline>();

		move.GetComponent<RectTransform>().offsetMax = new Vector2(100f, 25f);
		move.GetComponent<RectTransform>().offsetMin = new Vector2(-100f, -25f);

		move.transform.SetParent(view.transform, false);
		move.transform.localPosition = new Vector3(W_WIDTH / 3f, W_HEIGHT / 2f - 70f, 0f);
		__move = move.GetComponent<Text>();

		// foundation
		GameObject foundation = new GameObject("Foundation");
		foundation.transform.SetParent(view.transform, false);
		// The foundation container is placed 300 units below the lower edge of the world height.
		foundation.transform.localPosition = new Vector3(0, -W_HEIGHT / 2f - 300f, 0);

		__foundation_box = foundation;
		__foundation = new List<Card>();

		// pyramid
		GameObject pyramid = new GameObject("Pyramid");
		pyramid.transform.SetParent(view.transform, false);
		pyramid.transform.localPosition = new Vector3(0, 200, 0);

		__pyramid_box = pyramid;
		__pyramid = new List<Card>();

		// stock
		GameObject stock = new GameObject("Stock");
		stock.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/card_bg");
		stock.GetComponent<Image>().type = Image.Type.Sliced;
		stock.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		stock.GetComponent<RectTransform>().offsetMax = new Vector2(48f, 70f);
		stock.GetComponent<RectTransform>().offsetMin = new Vector2(-48f, -70f);

		stock.transform.SetParent(view.transform, false);
		stock.transform.localPosition = new Vector3(-120, -160f, 0);

		// A recycle icon and a counter text are children of the stock slot, so they move with it
		// and draw over its faded card outline.
		GameObject stock_img = new GameObject();
		stock_img.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/card_recycle");
		stock_img.GetComponent<Image>().type = Image.Type.Sliced;
		stock_img.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		stock_img.GetComponent<RectTransform>().offsetMax = new Vector2(35f, 35f);
		stock_img.GetComponent<RectTransform>().offsetMin = new Vector2(-35f, -35f);

		stock_img.transform.SetParent(stock.transform, false);
		stock_img.transform.localPosition = new Vector3(0f, 0f, 0);

		GameObject stock_runs = new GameObject();
		stock_runs.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		stock_runs.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		stock_runs.GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
		stock_runs.GetComponent<Text>().fontSize = 30;
		stock_runs.GetComponent<RectTransform>().offsetMax = new Vector2(35f, 35f);
		stock_runs.GetComponent<RectTransform>().offsetMin = new Vector2(-35f, -35f);

		stock_runs.transform.SetParent(stock.transform, false);

		__stock_box = stock;
		__stock_img = stock_img.GetComponent<Image>();
		__stock_runs = stock_runs.GetComponent<Text>();
		__stock = new List<Card>();

		// waste
		GameObject waste = new GameObject("Waste");
		waste.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/card_bg");
		waste.GetComponent<Image>().type = Image.Type.Sliced;
		waste.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		waste.GetComponent<RectTransform>().offsetMax = new Vector2(48f, 70f);
		waste.GetComponent<RectTransform>().offsetMin = new Vector2(-48f, -70f);

		waste.transform.SetParent(view.transform, false);
		waste.transform.localPosition = new Vector3(120, -160f, 0);

		__waste_box = waste;
		__waste = new List<Card>();

		// Arrow
		GameObject arrow = new GameObject("Arrow");
		arrow.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/arrow");
		arrow.GetComponent<Image>().SetNativeSize();
		arrow.GetComponent<Image>().color = new Color(1, 1, 1, 0.6f);

		arrow.transform.SetParent(view.transform, false);
		arrow.transform.localPosition = new Vector3(0f, -160f, 0);

		// draw
		GameObject draw_btn = new GameObject();
		draw_btn.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
		draw_btn.GetComponent<Image>().type = Image.Type.Sliced;
		draw_btn.AddComponent<Outline>();
		draw_btn.GetComponent<RectTransform>().offsetMax = new Vector2(120f, 40f);
		draw_btn.GetComponent<RectTransform>().offsetMin = new Vector2(-120f, -40f);

		draw_btn.AddComponent<Button>().image = draw_btn.GetComponent<Image>();
		draw_btn.GetComponent<Button>().onClick.AddListener(() =>
		{
			OnDraw();
		});

		draw_btn.transform.SetParent(view.transform, false);
		draw_btn.transform.localPosition = new Vector3(0f, -300f, 0f);
		__draw_btn = draw_btn.GetComponent<Button>();

		GameObject draw_lbl = new GameObject();
		draw_lbl.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
		draw_lbl.GetComponent<Text>().text = "DRAW";
		draw_lbl.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		draw_lbl.GetComponent<Text>().color = Color.white;
		draw_lbl.GetComponent<Text>().fontSize = 40;

		draw_lbl.AddComponent<Outline>();

		draw_lbl.GetComponent<RectTransform>().offsetMax = new Vector2(120f, 50f);
		draw_lbl.GetComponent<RectTransform>().offsetMin = new Vector2(-120f, -50f);

		draw_lbl.transform.SetParent(draw_btn.transform, false);

		// The highlight is 5 units larger than the button on each side and starts hidden, so it
		// frames the button only when enabled.
		GameObject highlight = new GameObject("Highlight");

		highlight.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
		highlight.GetComponent<Image>().type = Image.Type.Sliced;
		highlight.GetComponent<RectTransform>().offsetMax = new Vector2(125f, 45f);
		highlight.GetComponent<RectTransform>().offsetMin = new Vector2(-125f, -45f);

		highlight.GetComponent<Image>().color = new Color(1, 1, 0.5f, 1);
		highlight.GetComponent<Image>().enabled = false;

		highlight.transform.SetParent(draw_btn.transform, false);

		__draw_highlight = highlight.GetComponent<Image>();

		// settings
		GameObject settings_btn = new GameObject("Menu");

		settings_btn.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/menubar");
		settings_btn.GetComponent<Image>().type = Image.Type.Sliced;
		settings_btn.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, 61.5f);
		settings_btn.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -61.5f);

		settings_btn.transform.SetParent(view.transform, false);
		// The bar is 123 units tall. With this y, its bottom edge sits BANNER_HEIGHT + 3 above the
		// bottom of the view, leaving room for the banner.
		settings_btn.transform.localPosition = new Vector3(0, -W_HEIGHT / 2 + 61.5f + BANNER_HEIGHT + 3f, 0);
		
		for (int i = 0; i < 5; i++)
		{
			// A per-iteration copy is needed because the lambda would otherwise capture the shared
			// loop variable and see its final value. The value is 1-based to match both OnMenu and
			// the sprite names.
			int menu_id = i + 1;	// 1-based	
			GameObject btn = new GameObject();

			btn.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/btn_0" + (i + 1));
			btn.GetComponent<Image>().SetNativeSize();

			btn.AddComponent<Button>().image = btn.GetComponent<Image>();
			btn.GetComponent<Button>().onClick.AddListener(() =>
			{
				PlaySound(buttonSound, 1f, 0f);
				OnMenu(menu_id);
			});

			btn.transform.SetParent(settings_btn.transform, false);
			// Five equal slots across the full width. With W_WIDTH 750, the buttons sit at x =
			// -300, -150, 0, 150 and 300.
			btn.transform.localPosition = new Vector3((i - 2) * W_WIDTH / 5f, 0, 0);
		}
	}

	void OnMenu(int menu_id)
	{
		// Menu taps are ignored while cards are animating or a game is loading.
		if (isMoving || isLoading) return;

		// Any accepted tap clears the shown hint and restarts the idle timer before dispatching.
		// An id outside 1 to 5 therefore only does this.
		HideHint();
		_timer_idle = 0;

		if (menu_id == 1) ShowSettings();
		else if (menu_id == 2) ShowThemeMenu();
		else if (menu_id == 3) ShowGameMenu();
		else if (menu_id == 4) ShowHint();
		else if (menu_id == 5) PopMoveInfo();
	}
}
