/*
 * Represents one playing card as a Unity UI object that builds its own highlight, front and back
 * images and animates itself from per-frame flags checked in Update. Flip swaps faces through a
 * squash animation, while SimpleMove, Popout and dragging move the card, and each of these sets a
 * flag that makes Moving() report true and blocks new input. Drag and click handlers ask the Game
 * for pairable cards and hand the chosen pair to Game.MatchCards, or return the card to where it
 * started. Init must run before the other members, since it creates the child images they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Card : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerClickHandler
{
    GameObject _front;
    GameObject _rear;
    Image _highlight;

    bool _open;
    bool _exposed;

    /// <summary>
    /// Suit and rank are decoded from the face code in Init; the index is only stored and exposed.
    /// </summary>
    int _index;
    int _suit;
    int _rank;

    public int _x;
    public int _y;
    public int _place;

    Game _game;

    int _status;

    /// <summary>
    /// Positions of _pairable_cards, index for index, converted into this card's parent space so
    /// they compare directly with transform.localPosition.
    /// </summary>
    List<Vector3> _pairable_position;
    List<Card> _pairable_cards;

    bool	_flip;
    float	_timer;
    float	_speed;
    Vector3	_velocity;

    bool	_draging;
    bool	_lerping;
    bool    _moving;
    bool	_back;

	bool	_popping;

    /// <summary>
    /// Resting position that finished motions settle on and that Shake oscillates around.
    /// </summary>
    Vector3	_position;
    Vector3	_start;
    Vector3	_offset;
    Vector3	_target_position;

	public bool exposed
	{
		get { return _exposed; }
		set { _exposed = value; }
	}
	public int status{
		get { return _status; }
		set { _status = value; }
	}
	public int place {
		get { return _place; }
		set { _place = value; }
	}
	public int x {
		get { return _x;}
	}
	public int y {
		get { return _y;}
	}

    /// <summary>
    /// Stores the grid coordinates, sets _status to 1 (Init sets 0), and either animates to the
    /// position or snaps there at once.
    /// </summary>
    public void ToPyramid(int i, int j, Vector3 position, bool animation)
    {
        _x = i;
        _y = j;
        _status = 1;
        if (animation)
            SimpleMove(position);
        else
        {
            _position = position;
            transform.localPosition = _position;
        }
    }
    /// <summary>
    /// Updates only the coordinates, with no change to status or position.
    /// </summary>
    public void Pyramid(int i, int j)
    {
        _x = i;
        _y = j;
    }

    public int Suit { get { return _suit; } }
    public int Rank { get { return _rank; } }

    public int Index { get { return _index; } }

    /// <summary>
    /// True while any motion or drag flag is set; click and drag handlers check these flags to
    /// refuse input mid-animation.
    /// </summary>
    public bool Moving()
    {
        return _lerping || _back || _draging || _moving || _popping;
    }
    public Image Highlight
    {
        get { return _highlight; }
    }

    public Card Init(int index, int face, Game game, int theme_face, int theme_back)
    {
        _index = index;
        // The face code packs suit in the hundreds and rank below, e.g. 312 gives suit 3 and rank
        // 12.
        _suit = face / 100;
        _rank = face % 100;
        _game = game;

		_status = 0;
        _position = transform.localPosition;

        _open = false;
        _exposed = false;

        // The highlight is created first, so as the earliest child it draws behind the front and
        // back; at 49x71 against 41x63 it extends 8 units past them on each side as a border.
        GameObject highlight = new GameObject("Highlight");
        highlight.transform.SetParent(transform);
        highlight.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/highlight");
        highlight.GetComponent<Image>().type = Image.Type.Sliced;
        highlight.GetComponent<RectTransform>().offsetMax = new Vector2(49,71);
        highlight.GetComponent<RectTransform>().offsetMin = new Vector2(-49,-71);
        highlight.GetComponent<Image>().color = new Color(1, 1, 0.5f);
        highlight.GetComponent<Image>().enabled = false;
        _highlight = highlight.GetComponent<Image>();

        // 出表
        _front = new GameObject("Front");
        _front.transform.SetParent(transform);
        _front.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + theme_face + "/" + _rank + "_" + _suit);
        _front.GetComponent<RectTransform>().offsetMax = new Vector2(41, 63);
        _front.GetComponent<RectTransform>().offsetMin = new Vector2(-41, -63);

        // 出背
        _rear = new GameObject("Rear");
        _rear.transform.SetParent(transform);
        _rear.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/back_0" + theme_back);
        _rear.GetComponent<RectTransform>().offsetMax = new Vector2(41, 63);
        _rear.GetComponent<RectTransform>().offsetMin = new Vector2(-41, -63);

        // The card starts face down, matching _open being false.
        _front.SetActive(false);

        return this;
    }

    public void ChangeTheme(int theme_face, int theme_back)
    {
        _front.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + theme_face + "/" + _rank + "_" + _suit);
        _rear.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/back_0" + theme_back);
    }

    // Flip the card, open or close the face, open the rear
    public void Flip(bool open = true, bool animation = true)
    {
        // Returning early keeps a repeated call from restarting a flip already in the requested
        // state.
        if (open == _open)
        {
            return;
        }

        _open = open;
        if (animation)
        {
            // With animation the faces are swapped by Update at the midpoint of the squash, not
            // here.
            _timer = 0;
            _flip = true;
        }
        else
        {
            _front.SetActive(_open);
            _rear.SetActive(!_open);
        }
    }

    /// <summary>
    /// _speed starts at 10 and Update lowers it by 1 each frame, so the card rises and then falls
    /// while spinning.
    /// </summary>
    public void Popout(Vector3 position, float duration = 0.2f)
    {
        // Moving the parent to last sibling draws this card's container above its sibling
        // containers during the motion.
        transform.parent.SetAsLastSibling();
        _position = position;
        _target_position = position;
        _speed = 10;
        _popping = true;
    }

    public void SimpleMove(Vector3 position, float duration = 0.1f)
    {
        transform.parent.SetAsLastSibling();
        _position = position;
        _target_position = position;
        // Speed is chosen so the trip takes about duration seconds, e.g. 200 units in 0.1 s gives
        // 2000 units per second; a zero distance gives speed 0 but Update snaps at once because
        // the distance is under 1.
        _speed = Vector3.Distance(gameObject.transform.localPosition, _target_position) / duration;
        _moving = true;
        _draging = false;
        _lerping = false;
        _back = false;
    }

    void Update()
    {
        if (_flip)
        {
            // A 0.3 s flip: the first 0.15 s shrinks x scale from 1 to 0, the faces swap, and the
            // next 0.15 s grows it back to 1.
            float journey = 0.3f;

            if (_timer < journey / 2)
            {
                // Clamping with Mathf.Min lets _timer hit journey/2 exactly, so the equality test
                // below fires once to swap faces.
                _timer = Mathf.Min(_timer + Time.deltaTime, journey / 2);

                transform.localScale = new Vector3(1 - Mathf.Lerp(0, 1, (_timer / (journey / 2))), 1, 1);
                if (_timer == journey / 2)
                {
                    if (!_open) // Close the face
                    {
                        _front.SetActive(false);
                        _rear.SetActive(true);
                    }
                    else
                    {
                        _front.SetActive(true);
                        _rear.SetActive(false);
                    }
                }
            }
            else if (_timer < journey / 2 * 2)
            {
                _timer = Mathf.Min(_timer + Time.deltaTime, journey / 2 * 2);

                transform.localScale = new Vector3(Mathf.Lerp(0, 1, ((_timer - journey/2) / (journey/2))), 1, 1);
            }
            else
            {
                _flip = false;
            }

        }

        if (_lerping)
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, _target_position, Time.deltaTime * _speed);
            // Snapping inside 1 unit ends the motion instead of leaving tiny residual steps.
            if (Vector3.Distance(gameObject.transform.localPosition, _target_position) < 1)
            {
                gameObject.transform.localPosition = _target_position;
                _position = gameObject.transform.localPosition;

                _lerping = false;
            }
        }

        if (_moving)
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, _target_position, _speed * Time.deltaTime);

            if (Vector3.Distance(gameObject.transform.localPosition, _target_position) < 1)
            {
                gameObject.transform.localPosition = _target_position;
                _position = gameObject.transform.localPosition;

                _moving = false;
            }
        }

		if (_popping) {
			_speed -= 1;
			// Horizontal drift is 300 units per second toward the side of the target's x sign;
			// vertical speed is _speed times 100, e.g. 900 units per second upward on the first
			// frame when _speed has dropped to 9.
			transform.localPosition = transform.localPosition + new Vector3 (Mathf.Sign (_target_position.x) * 3 * Time.deltaTime, _speed * Time.deltaTime) * 100;
			transform.localRotation = Quaternion.Euler (0, 0, transform.localEulerAngles.z + 15);

			// The pop ends once the card is within 100 units vertically of the target, and it then
			// snaps there.
			if (Mathf.Abs (transform.localPosition.y - _target_position.y) < 100) {
				transform.localPosition = _target_position;
				_position = transform.localPosition;

				_popping = false;
			}
	
		}
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag" + _exposed.ToString() + _lerping.ToString() + _moving.ToString());
        // Only exposed cards that are not already moving can be dragged.
        if (!_exposed || _lerping || _moving)
        {
            return;
        }

        if (_game.Moving)
        {
            return;
        }

        _game.HideHint();

        _pairable_position = new List<Vector3>();
        _pairable_cards = _game.GetPairableCards(this);
        for (int i = 0; i < _pairable_cards.Count; i++)
        {
            // Adding the pairable card's parent offset and subtracting this card's own expresses
            // the target in this card's parent space, which holds when both parents share the same
            // coordinate space.
            _pairable_position.Add(_pairable_cards[i].transform.localPosition + _pairable_cards[i].transform.parent.localPosition - transform.parent.localPosition);
        }

        _lerping = false;
        _draging = true;
        _timer = 0;
        _start = transform.localPosition;
        // The offset keeps the grabbed point of the card under the pointer instead of jumping the
        // card's centre to it.
        _offset = _start - Camera.main.ScreenToWorldPoint(eventData.position);


        _highlight.enabled = true;

        // Both the container and the card go to last sibling so the dragged card draws above
        // everything else.
        transform.parent.SetAsLastSibling();
        transform.SetAsLastSibling();

        _game.Paused = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_draging)
        {
            return;
        }

        Debug.Log("OnEndDrag");
        _draging = false;
        _highlight.enabled = false;

        // A release within 5 units of the start counts as a click and tries an automatic move.
        if (Vector3.Distance(transform.localPosition, _start) < 5)
        {
            AutoMove();
        }
        else
        {
            if (_pairable_cards.Count > 0)
            {
                float min = Vector3.SqrMagnitude(transform.localPosition - _pairable_position[0]);
                int min_i = 0;

                for (int i = 1; i < _pairable_position.Count; i++)
                {
                    Debug.Log("stack #" + _pairable_cards[i].Index);
                    if (Vector3.SqrMagnitude(transform.localPosition - _pairable_position[i]) < min)
                    {
                        min = Vector3.SqrMagnitude(transform.localPosition - _pairable_position[i]);
                        min_i = i;
                    }
                }

                // The squared threshold 10000 means within 100 units, e.g. a drop 80 units away
                // (6400) matches while 120 units (14400) sends the card back.
                if (min < 10000)
                {
                    _game.MatchCards(this, _pairable_cards[min_i]);
                }
                else
                {
                    SimpleMove(_start);
                }
            }
            else
            {
                SimpleMove(_start);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_draging)
        {
            return;
        }

        _lerping = false;
        transform.localPosition = Camera.main.ScreenToWorldPoint(eventData.position) + _offset;

        if (_pairable_cards.Count > 0)
        {
            // All highlights are cleared each frame so only the currently nearest candidate stays
            // lit.
            for (int i = 0; i < _pairable_cards.Count; i++)
            {
                _pairable_cards[i].Highlight.enabled = false;
            }

            float min = Vector3.SqrMagnitude(transform.localPosition - _pairable_position[0]);
            int min_i = 0;

            for (int i = 1; i < _pairable_cards.Count; i++)
            {
                if (Vector3.SqrMagnitude(transform.localPosition - _pairable_position[i]) < min)
                {
                    min = Vector3.SqrMagnitude(transform.localPosition - _pairable_position[i]);
                    min_i = i;
                }
            }

            // Same 100-unit radius as the drop test in OnEndDrag, so a lit card is the one a
            // release would match.
            if (min < 10000)
            {
                _pairable_cards[min_i].Highlight.enabled = true;
            }
        }

    }

    public void OnPointerClick(PointerEventData data)
    {
        if (_draging || _lerping || _moving || _back || _popping)
        {
            return;
        }

        if (_game.Moving)
        {
            return;
        }

        if (_exposed)
        {
            AutoMove();
        }
    }


    void AutoMove()
    {
        if (!_exposed)
        {
            return;
        }

        _game.HideHint();
        _game.Paused = false;

        // A rank-13 card is matched on its own, with no partner.
        if (_rank == 13)
        {
            _game.MatchCards(this, null);
        }
        else
        {
            List<Card> pairable_cards = _game.GetPairableCards(this);
            if (pairable_cards.Count == 0)
            {
                // With no partner available the card shakes as feedback and stays in place.
                StartCoroutine(Shake());
            }
            else
            {
                // The first pairable card returned by the game is taken as the partner.
                _game.MatchCards(this, pairable_cards[0]);
            }
        }
    }

    IEnumerator Shake(float duration = 0.2f)
    {
        float journey = 0f;
        while (journey <= duration)
        {
            journey += Time.deltaTime;
            float percent = Mathf.Clamp01(journey / duration);
            // Four pi over the duration gives two full sine oscillations of 10 units, applied left
            // and right of _position.
            float shake = Mathf.Sin(percent * 4 * Mathf.PI) * 10;
            transform.localPosition = _position + Vector3.left * shake;

            yield return null;
        }
        // Snapping back to _position removes whatever offset the last frame left.
        transform.localPosition = _position;
    }
}
