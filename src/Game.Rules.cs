/*
 * Builds a modal "How to Play" overlay entirely in code. It pauses the game, then adds a dimming
 * backdrop, a green panel, a title, a vertically scrolling list of rule headings, pictures and
 * paragraphs, and a close button. All of these sit under one root object parented to gameView.
 * Clicking either the backdrop or the close button plays the button sound, destroys that root with
 * all its children, and calls ShowBetweenGames(false,true). The scroll list is laid out with a
 * running y value that steps down from the top of a tall content rect, so each element's place
 * depends on every subtraction before it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class Game : MonoBehaviour {

	void ShowRules(){
		// Prefix placed inside the yellow color tag of the two section headings.
		string BULLET="♦︎ ";

		// The pause flag is set before anything is built; nothing in this method clears it again.
		Paused = true;

		// Single root for the whole overlay, so one Destroy call in either close handler removes
		// every piece created below.
		GameObject view = new GameObject ();
		// Passing false keeps the local values set here instead of preserving a world position, so
		// the overlay sits at gameView's origin.
		view.transform.SetParent (gameView.transform, false);
		view.transform.localPosition = new Vector3 (0, 0, 0);

		//blocker
		GameObject blocker = new GameObject ();
		// Half-transparent black dims the game behind the panel.
		blocker.AddComponent<Image> ().color = new Color (0, 0, 0, 0.5f);
		// The new RectTransform has both anchors at its centre, so these offsets give a W_WIDTH by
		// W_HEIGHT rect centred on the view.
		blocker.GetComponent<RectTransform> ().offsetMin = new Vector2 (-W_WIDTH / 2, -W_HEIGHT / 2);
		blocker.GetComponent<RectTransform> ().offsetMax = new Vector2 (W_WIDTH / 2, W_HEIGHT / 2);
		// Making the full-screen backdrop a Button means a click outside the panel closes the
		// overlay exactly like the close button does.
		blocker.AddComponent<Button> ().onClick.AddListener (delegate {
			PlaySound (buttonSound, 1.0f, 0f);
			Destroy (view);
			ShowBetweenGames(false,true);
		});
		// The button's target graphic is set to this Image so its colour transitions act on the
		// backdrop.
		blocker.GetComponent<Button> ().image = blocker.GetComponent<Image> ();
		blocker.transform.SetParent (view.transform, false);
		blocker.transform.localPosition = new Vector2 (0, 0);

		//body
		GameObject body = new GameObject ();
		body.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_white");
		// Sliced type stretches the sprite's middle while keeping its borders, so one small sprite
		// can fill the large panel.
		body.GetComponent<Image> ().type = Image.Type.Sliced;
		body.GetComponent<Image> ().color = new Color (0, 0.5f, 0);
		body.AddComponent<Outline> ();
		// Gives a 700 by 940 panel, since anchors are centred and size equals offsetMax minus
		// offsetMin.
		body.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 470);
		body.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -470);
		body.transform.SetParent (view.transform, false);

		GameObject textObj;

		//title
		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (TITLE_FONT);
		textObj.GetComponent<Text> ().text = "❖ How to Play ❖";
		textObj.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		textObj.GetComponent<Text> ().color = new Color (0,0.1f,0);
		textObj.GetComponent<Text> ().fontSize = 60;
		textObj.AddComponent<Outline> ().effectColor = new Color (0, 1, 0, 0.25f);
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (300, 50);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-300, -50);
		textObj.transform.SetParent (body.transform, false);
		// The rect size is already known from the offsets above, so y = 940/2 - 60 = 410 puts the
		// title near the panel's top edge.
		textObj.transform.localPosition = new Vector3 (0, body.GetComponent<RectTransform> ().rect.size.y / 2 - 60, 0);

		//scrollview start
		GameObject scrollView = new GameObject ("ScrollView");
		// Mask clips the scroll content to this object's Image. showMaskGraphic false hides the
		// white Image itself, leaving only its shape as the clip area.
		scrollView.AddComponent<Mask> ().showMaskGraphic = false;
		scrollView.AddComponent<Image> ();
		// A 700 by 820 viewport; shifted to y -45, it spans -455 to 365 inside the panel, just
		// under the title.
		scrollView.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 410);
		scrollView.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -410);
		scrollView.transform.SetParent (body.transform, false);
		scrollView.transform.localPosition = new Vector3 (0, -45, 0);
		
		GameObject scrollContent = new GameObject ();
		scrollContent.AddComponent<Image> ().color = Color.clear;
		// Content is 3600 tall, far taller than the viewport, which is what gives the ScrollRect
		// something to scroll.
		scrollContent.GetComponent<RectTransform> ().offsetMax = new Vector2 (350, 1800);
		scrollContent.GetComponent<RectTransform> ().offsetMin = new Vector2 (-350, -1800);
		scrollContent.transform.SetParent (scrollView.transform, false);
		// Local y -1390 puts the content's top at -1390 + 1800 = 410, the viewport's top edge, so
		// the list starts scrolled to the top.
		scrollContent.transform.localPosition = new Vector3 (0, -1390f, 0);
		
		// The ScrollRect is added only after its content exists and is assigned. Horizontal
		// scrolling is turned off so the list moves only up and down.
		scrollView.AddComponent<ScrollRect> ().content = scrollContent.GetComponent<RectTransform> ();
		scrollView.GetComponent<ScrollRect> ().horizontal = false;
		
		// Starts 30 below the content top at 1800; the first heading is 60 tall, so its top edge
		// touches the content's top.
		float pos = 1770;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		// Unity Text rich-text markup colours only the heading words yellow; the rest stays white.
		textObj.GetComponent<Text> ().text = "<color=#eeee00ff>"+BULLET+"Game Rule</color>";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 30);
		// Each text rect is 670 wide, leaving a 15-unit margin on each side of the 700-wide
		// content.
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -30);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);

		// Each step roughly equals half the previous element's height, plus half the next one's,
		// plus a gap. Changing any element's size means changing these steps.
		pos = pos - 180;

		GameObject imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_1");
		// SetNativeSize sizes the image to its sprite's pixels, so the fixed spacing around
		// pictures only holds while the sprite dimensions stay the same.
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 220;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "The Goal of Pyramid Solitaire is to remove pairs of cards that add up to 13 from a pyramid arrangement of 28 cards.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 70);
		// A 140-tall box with UpperLeft alignment gives the paragraph room to wrap onto several
		// lines inside the 670 width.
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -70);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 270;

		imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_2");
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 250;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "Only pairs of exposed cards can be removed to the Foundation if their values total 13.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 50);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -50);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 245;
		
		imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_3");
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 265;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "Jacks value at 11, Queens 12, and Kings 13. Thus Kings can be removed immediately to the Foundation.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 70);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -70);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);
		
		pos = pos - 265;

		imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_4");
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 245;
		
		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "Cards must not be covered. Thus when a 4 rests on a 9, that 9 and 4 can not be removed.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 50);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -50);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 300;
		
		imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_5");
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 300;
		
		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "You may draw cards from the Stock one at a time and match it with any exposed card.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 50);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -50);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);
		
		pos = pos - 300;
		
		imageObj = new GameObject ();
		imageObj.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/rule_6");
		imageObj.GetComponent<Image> ().SetNativeSize ();
		imageObj.transform.SetParent (scrollContent.transform, false);
		imageObj.transform.localPosition = new Vector3 (0, pos, 0);

		pos = pos - 320;
		
		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "Once the Stock and the limited Stock Runs are exhausted and/or no more pairs can be made, the game ends.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 70);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -70);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);
		
		// The smaller step here starts the Scoring section closer to the preceding paragraph.
		pos = pos - 100;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font = Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "<color=#eeee00ff>"+BULLET+"Scoring</color>";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 30);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -30);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);

		// The steps add up to a final pos of -1570. With a half height of 50, the last paragraph
		// ends at -1620, above the content's bottom at -1800. Adding rules means growing the 3600
		// height and the -1390 start offset together.
		pos = pos - 80;

		textObj = new GameObject ();
		textObj.AddComponent<Text> ().font= Resources.Load<Font> (COMMON_FONT);
		textObj.GetComponent<Text> ().text = "Every removing pair earns 50 points. When each raw is cleared, bonus points will be given.";
		textObj.GetComponent<Text> ().alignment = TextAnchor.UpperLeft;
		textObj.GetComponent<Text> ().color = Color.white;
		textObj.GetComponent<Text> ().fontSize = 32;
		textObj.GetComponent<RectTransform> ().offsetMax = new Vector2 (335, 50);
		textObj.GetComponent<RectTransform> ().offsetMin = new Vector2 (-335, -50);
		textObj.transform.SetParent (scrollContent.transform, false);
		textObj.transform.localPosition = new Vector3 (0, pos, 0);
		
		GameObject close;

		//closeBt
		close = new GameObject ();
		close.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/bt_close");
		close.GetComponent<Image> ().SetNativeSize ();
		// Same handler as the backdrop, so both ways of closing leave the game in the same state.
		close.AddComponent<Button> ().onClick.AddListener (delegate {
			PlaySound (buttonSound, 1.0f, 0f);
			Destroy (view);
			ShowBetweenGames(false,true);
		});
		close.GetComponent<Button> ().image = close.GetComponent<Image> ();
		close.transform.SetParent (body.transform, false);
		// The panel is 700 by 940, so (350-50, 470-50) = (300, 420) places the button near the
		// panel's top-right corner.
		close.transform.localPosition = new Vector3 (body.GetComponent<RectTransform>().rect.size.x/2-50, body.GetComponent<RectTransform>().rect.size.y/2-50, 0);


	}

}
