/*
 * Runs a pyramid solitaire round in which exposed cards whose ranks sum to thirteen, or a lone
 * king, are removed to the foundation. StartGame builds a deck, either shuffled or laid out by the
 * guided generator, and DealCards deals it from the stock into the pyramid; LoadGame rebuilds the
 * same four piles from saved play info instead. Every pile change goes through MoveCardTo, whose
 * returned former status tells CollectCards which pile needs a new exposed top card. The isMoving
 * flag blocks new deals, draws and collections while a coroutine animates. When the pyramid
 * empties, CheckGameOver starts the win animation and result screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Zeroes the counters and deletes the best-move and best-time keys in SecurityPlayerPrefs.
    /// </summary>
    private void RemoveStats()
    {
        SecurityPlayerPrefs.SetInt("WinCount", 0);
        SecurityPlayerPrefs.SetInt("PlayCount", 0);
        SecurityPlayerPrefs.DeleteKey("BestMove");
        SecurityPlayerPrefs.DeleteKey("BestTime");
        SecurityPlayerPrefs.SetInt("BestScore", 0);
        SecurityPlayerPrefs.SetInt("WinningStreak", 0);
        SecurityPlayerPrefs.SetInt("LongestWinningStreak", 0);
    }

    /// <summary>
    /// Looks for one move to suggest, in this order: a lone exposed king, an exposed pyramid pair,
    /// a pyramid card pairing with the stock or waste top, then a draw. It highlights the first one
    /// found and returns; when none exists it offers a new game or a restart.
    /// </summary>
    private void ShowHint()
    {
        // Clears the references without disabling, so callers are expected to have hidden any
        // earlier hint first.
        __hint1 = null;
        __hint2 = null;
        // Scans from the end of __pyramid, so cards added to the list last are suggested first.
        for (int i = __pyramid.Count - 1; i >= 0; i--)
        {
            if (!__pyramid[i].exposed)
                continue;

            if (__pyramid[i].Rank == 13)
            {
                // Moving the card to last sibling draws it above any overlapping card, so its
                // highlight is not covered.
                __pyramid[i].transform.SetAsLastSibling();
                __hint1 = __pyramid[i].Highlight;
                __hint1.enabled = true;

                return;
            }

            // Checks only j greater than i, so each pair of pyramid cards is tested once.
            for (int j = __pyramid.Count - 1; j > i; j--)
            {
                if (!__pyramid[j].exposed)
                    continue;

                if (__pyramid[i].Rank + __pyramid[j].Rank == 13)
                {
                    __pyramid[i].transform.SetAsLastSibling();
                    __pyramid[j].transform.SetAsLastSibling();
                    __hint1 = __pyramid[i].Highlight;
                    __hint2 = __pyramid[j].Highlight;

                    __hint1.enabled = true;
                    __hint2.enabled = true;

                    return;
                }
            }
        }

        // Pairs within the pyramid take priority; only after none is found are the stock and waste
        // tops tried.
        for (int i = __pyramid.Count - 1; i >= 0; i--)
        {
            if (!__pyramid[i].exposed)
                continue;

            // Only the top card of the stock counts, and only while it is flagged exposed.
            if (__stock.Count > 0 && __stock[__stock.Count - 1].exposed &&
                __stock[__stock.Count - 1].Rank + __pyramid[i].Rank == 13)
            {
                __pyramid[i].transform.SetAsLastSibling();
                __hint1 = __pyramid[i].Highlight;
                __hint2 = __stock[__stock.Count - 1].Highlight;

                __hint1.enabled = true;
                __hint2.enabled = true;

                return;
            }

            if (__waste.Count > 0 && __waste[__waste.Count - 1].exposed &&
                __waste[__waste.Count - 1].Rank + __pyramid[i].Rank == 13)
            {
                __pyramid[i].transform.SetAsLastSibling();
                __hint1 = __pyramid[i].Highlight;
                __hint2 = __waste[__waste.Count - 1].Highlight;

                __hint1.enabled = true;
                __hint2.enabled = true;

                return;
            }
        }

        // With no pair left, drawing is suggested while a stock card remains, or a recycle with
        // waste cards to turn back, as DrawCard needs.
        if (__stock.Count > 0 || (_runs > 0 && __waste.Count > 0))
        {
            __hint1 = __draw_highlight;
            __hint1.enabled = true;
            
            return;
        }
        
        // _paused guards the dialog so repeated hint requests open it only once until the game
        // resumes.
        if (!_paused)
        {
            _paused = true;
            // A true answer deals a new deck; a false answer calls StartGame(false), which keeps
            // the current 52 card _game order and replays the same deal.
            ShowConfirm("No Valid Move", "Do you want to replay or start a new game? Or you can restore some last moves.", "NEW GAME", "RESTART", (ok) =>
            {
                if (ok)
                    StartGame(true);
                else
                    StartGame(false);
            }, true);
        }
    }

    /// <summary>
    /// Disables both highlights if set and forgets them; safe to call when no hint is shown because
    /// of the null checks.
    /// </summary>
    public void HideHint()
    {
        if (__hint1 != null)
            __hint1.enabled = false;
        if (__hint2 != null)
            __hint2.enabled = false;
        __hint1 = null;
        __hint2 = null;
    }
    
    /// <summary>
    /// Rebuilds the table from playInfo and returns false, leaving the current table untouched,
    /// when the saved data is missing or does not hold exactly 52 cards and 52 game entries.
    /// </summary>
    private bool LoadGame()
    {
        Debug.Log("LoadGame");
        
        if (playInfo == null || playInfo.cards == null || playInfo.game == null ||
            playInfo.game.Length != 52 || playInfo.cards.Length != 52)
            return false;
        
        // IDLE_TIME is 1 until PlayCount has been raised by Resume, and 15 after that.
        if (SecurityPlayerPrefs.GetInt("PlayCount", 0) > 0)
            IDLE_TIME = 15;
        else
            IDLE_TIME = 1;

        _game = playInfo.game.ToList();
        _score = playInfo.score;
        _tick = playInfo.tick;
        _move = playInfo.move;
        _runs = playInfo.runs;
        // _dealt_runs comes from the settings, not from the save, while _runs keeps the saved
        // remaining count.
        _dealt_runs = SecurityPlayerPrefs.GetInt("Runs", DEFAULT_RUNS);

        _paused = true;
        // A save with no moves counts as not started, so the first Resume will still raise
        // PlayCount.
        _started = playInfo.move > 0;
        
        __score.text = "Score : " + _score.ToString("N0");
        __move.text = "Move : " + _move;
        // _tick is in 100 ns units, so dividing by ten million gives seconds; for example
        // 1,250,000,000 ticks is 125 s, shown as "2:05".
        __time.text = "Time : " + _tick / (10000 * 1000) / 60 + ":" + (_tick / (10000 * 1000) % 60).ToString("D2");
        
        if (_runs > 0)
        {
            __stock_runs.text = _runs.ToString();
            __stock_img.sprite = Resources.Load<Sprite>("Images/card_recycle");
        }
        else
        {
            __stock_runs.text = string.Empty;
            __stock_img.sprite = Resources.Load<Sprite>("Images/card_ban");
        }

        // Destroys the current card objects before rebuilding, so no old card stays in a list or
        // on screen.
        for (int i = 0; i < __foundation.Count; i++)
            Destroy(__foundation[i].gameObject);
        __foundation.Clear();
        for (int i = 0; i < __pyramid.Count; i++)
            Destroy(__pyramid[i].gameObject);
        __pyramid.Clear();
        for (int i = 0; i < __stock.Count; i++)
            Destroy(__stock[i].gameObject);
        __stock.Clear();
        for (int i = 0; i < __waste.Count; i++)
            Destroy(__waste[i].gameObject);
        __waste.Clear();
        
        // Each saved card keeps its deck index, and its face value is looked up in _game; status 0
        // is stock, 1 pyramid, -1 waste and -2 foundation.
        for (int i = 0; i < playInfo.cards.Length; i++)
        {
            GameObject card = new GameObject();
            Card cardScript = card.AddComponent<Card>().Init(playInfo.cards[i].index, _game[playInfo.cards[i].index], this, _theme_face, _theme_back);
            
            if (playInfo.cards[i].status == 0)
            {
                cardScript.status = 0;
                cardScript.transform.SetParent(__stock_box.transform, false);
                __stock.Add(cardScript);
            }
            else if (playInfo.cards[i].status == 1)
            {
                cardScript.transform.SetParent(__pyramid_box.transform, false);
                cardScript.transform.SetAsFirstSibling();
                // The pyramid position uses the same formula as DealCards; for x = 2, y = 1 it
                // gives ((1 - 1) * 90, (3.5 - 2) * 50) = (0, 75).
                cardScript.ToPyramid(playInfo.cards[i].x, playInfo.cards[i].y, new Vector3((playInfo.cards[i].y-playInfo.cards[i].x/2f)*90,(3.5f-playInfo.cards[i].x)*50,0), false);
                cardScript.Flip(true, false);
                // Pyramid and waste cards are inserted at the front and set as first sibling, so
                // both list order and draw order run opposite to the saved order.
                __pyramid.Insert(0, cardScript);
            }
            else if (playInfo.cards[i].status == -1)
            {
                cardScript.status = -1;
                cardScript.transform.SetParent(__waste_box.transform, false);
                cardScript.transform.SetAsFirstSibling();
                cardScript.Flip(true, false);
                __waste.Insert(0, cardScript);
            }
            else if (playInfo.cards[i].status == -2)
            {
                cardScript.status = -2;
                cardScript.place = playInfo.cards[i].place;
                cardScript.Pyramid(playInfo.cards[i].x, playInfo.cards[i].y);
                cardScript.transform.SetParent(__foundation_box.transform, false);
                cardScript.Flip(true, false);
                __foundation.Add(cardScript);
            }
        }

        // A saved game with an empty pyramid was already won, so it is marked as playing and goes
        // straight to the win check.
        if (__pyramid.Count == 0)
        {
            isPlaying = true;
            CheckGameOver();
            return true;
        }
        
        // Sorts the foundation by each card's saved place value, so its list order follows that
        // value rather than the order of the saved cards.
        __foundation = __foundation.OrderBy((card) =>
        {
            return card.place;
        }).ToList();
        
        __draw_btn.interactable = true;
        __draw_btn.GetComponentInChildren<Text>().color = Color.white;
        
        // Only the stock top is turned face up and exposed; with the stock empty and no runs left,
        // the draw button is dimmed and disabled.
        if (__stock.Count > 0)
        {
            __stock[__stock.Count - 1].Flip(true, false);
            __stock[__stock.Count - 1].exposed = true;
        }
        else if (_runs == 0)
        {
            __draw_btn.interactable = false;
            __draw_btn.GetComponentInChildren<Text>().color = new Color(1,1,1,0.5f);
        }
        
        // Only the top waste card is playable.
        if (__waste.Count > 0)
            __waste[__waste.Count - 1].exposed = true;
        
        // A pyramid card is exposed when neither of the two cells below it, (x+1, y) and (x+1,
        // y+1), holds a card.
        for (int i = 0; i < __pyramid.Count; i++)
        {
            if ((FindCard(__pyramid[i].x+1, __pyramid[i].y) < 0)&&
                (FindCard(__pyramid[i].x+1, __pyramid[i].y+1) < 0))
            {
                __pyramid[i].exposed = true;
            }
        }
        
        // The row count comes from the last card in __pyramid, as in CollectCards, so the
        // row-clearing bonus continues from the saved state.
        _rows = __pyramid[__pyramid.Count-1].x+1;
        
        isPlaying = true;
        
        return true;
    }

    /// <summary>
    /// Resets score, time, moves and runs, builds _game if needed, creates one stock card per entry
    /// and starts DealCards. It does nothing while another animation holds isMoving.
    /// </summary>
    private void StartGame(bool new_game, string game = "")
    {
        if (isMoving)
            return;

        isMoving = true;
        
        if (SecurityPlayerPrefs.GetInt("PlayCount", 0) > 0)
            IDLE_TIME = 15;
        else
            IDLE_TIME = 1;
        
        ClearHistory();

        HideHint();
        
        _score = 0;
        _tick = 0;
        _move = 0;
        // _runs starts at the configured count and is lowered once below for the initial deal.
        _runs = SecurityPlayerPrefs.GetInt("Runs", DEFAULT_RUNS);
        _dealt_runs = _runs;
        _rows = COLUMNS;
        
        _paused = true;
        _started = false;
        
        __score.text = "Score : " + _score.ToString("N0");
        __move.text = "Move : " + _move;
        __time.text = "Time : 0:00";

        // An existing 52 card _game is reused unless new_game is set, which is how a restart
        // replays the same order.
        if (_game.Count != 52 || new_game)
        {
            _game.Clear();
            
            List<int> cards = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    // Each card is encoded as suit times 100 plus rank, so suit index 2 with rank
                    // 12 gives 312 and card % 100 recovers the rank.
                    cards.Add((i+1)*100+(j+1));
                }
            }
            
            // After the first counted game, 70% of deals are plain shuffles; the very first game,
            // with PlayCount at zero, always uses the guided layout.
            if (SecurityPlayerPrefs.GetInt("PlayCount", 0) > 0 && Random.Range(0, 10) < 7)
            {
                while (cards.Count > 0)
                {
                    int i = UnityEngine.Random.Range(0, cards.Count);
                    _game.Add(cards[i]);
                    cards.RemoveAt(i);
                }
            }
            else
            {
                // Guided layout: builds the pyramid card by card so that pairs summing to thirteen
                // are placed where the lower card cannot block its partner.
                int[,] layout = new int[COLUMNS, COLUMNS];
                
                // Each entry p in place names a diagonal of cells (x, p) with x >= p, which is the
                // set of cells sharing that position index.
                List<int> place = Enumerable.Range(0, COLUMNS).ToList();
                
        
                // Each pass places card1 and, sometimes, a partner card2; the loop ends early once
                // every diagonal is full and place is empty.
                for (int i = 0; i < 52; i++)
                {
                    int card1 = cards[Random.Range(0, cards.Count)];
                    int card2;
                    int p = 0, x = COLUMNS;
                    
                    Debug.Log("Choose 1st card place");
                    
                    // Finds the first empty cell from the top of diagonal p; a full diagonal is
                    // removed and j is stepped back so the next entry is not skipped.
                    for (int j = 0; j < place.Count; j++)
                    {
                        p = place[j];
                        
                        for (x = p; x < COLUMNS; x++)
                        {
                            if (layout[x, p] == 0)
                                break;
                        }
            
                        if (x >= COLUMNS)
                        {// Fill and remove place line
                            place.Remove(p);
                            j--;
                        }
                        else
                        {
                            // The top cell needs no support; any other cell is usable only when
                            // both cells in the row above that it rests on are already filled.
                            if (x == 0)
                                break;
                            if (layout[x - 1, Mathf.Max(p - 1, 0)] > 0 &&
                                layout[x - 1, Mathf.Min(p, x - 1)] > 0)
                                break;
                        }
                    }
                    
                    if (place.Count <= 0)
                        break;

                    Debug.Log("card1: "+card1+"("+x+","+p+")");

                    // card1 is written into the layout here but removed from cards only at the end
                    // of the pass, so the card2 search can still compare against it.
                    layout[x, p] = card1;

                    // Shuffles the diagonal order so the next placement starts from a random
                    // diagonal.
                    for (int j = 0; j < place.Count; j++)
                    {
                        int k = Random.Range(0, place.Count);
                        int t = place[k];
                        place[k] = place[j];
                        place[j] = t;
                    }
                    
                    // card2 has a random suit and the rank that makes thirteen with card1; for
                    // card1 = 205, card2 is one of 108, 208, 308 or 408.
                    card2 = (Random.Range(0, 4) + 1) * 100 + (13 - card1 % 100);
                    // Kings have no partner, card2 must still be unplaced, and the chance of
                    // trying grows with the row: (x + 2) out of 10, so 20% at row 0 and 50% at row
                    // 3.
                    if ((card1 % 100 < 13) && cards.Contains(card2) && (Random.Range(0, 10) < x+2))
                    {
                        int p2 = 0, x2 = COLUMNS;
                        int j = 0;
                        for (; j < place.Count; j++)
                        {
                            p2 = place[j];

                            for (x2 = p2; x2 < COLUMNS; x2++)
                            {
                                if (layout[x2, p2] == 0)
                                    break;
                            }

                            if (x2 >= COLUMNS)
                            {// Fill and remove place line
                                place.Remove(p2);
                                j--;
                            }
                            else
                            {
                                if (x2 == 0)
                                {
                                    break;
                                }
                                else
                                {
                                    // Besides the support rule, card2 may not rest directly on
                                    // card1, since covering its own partner would keep the two
                                    // from ever being exposed together.
                                    if (layout[x2 - 1, Mathf.Max(p2 - 1, 0)] > 0 &&
                                        layout[x2 - 1, Mathf.Min(p2, x2 - 1)] > 0 &&
                                        card1 != layout[x2 - 1, Mathf.Max(p2 - 1, 0)] &&
                                        card1 != layout[x2 - 1, Mathf.Min(p2, x2 - 1)])
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // j below place.Count means the loop broke at a usable cell; otherwise no
                        // cell qualified and card2 stays in the deck.
                        if (j < place.Count)
                        {
                            Debug.Log("card2: "+card2+"("+x2+","+p2+")");

                            layout[x2, p2] = card2;
                            cards.Remove(card2);

                            for (int k = 0; k < place.Count; k++)
                            {
                                int l = Random.Range(0, place.Count);
                                int t = place[l];
                                place[l] = place[k];
                                place[k] = t;
                            }
                        }
                    }
                    
                    // Placement works on a copy of the pyramid, so the deck list loses the card
                    // only once it is fixed in the layout.
                    cards.Remove(card1);
                }
                
                // Inserting each cell at the front stores the layout in reverse, so popping from
                // the end of the stock during the deal yields row 0 first, then row 1 left to
                // right, and so on.
                for (int i = 0; i < COLUMNS; i++)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        Debug.Log(layout[i, j]);
                        _game.Insert(0, layout[i,j]);
                    }
                }
                
                // Remaining cards go in front of the layout in random order and form the stock
                // left after the deal.
                while (cards.Count > 0)
                {
                    int i = UnityEngine.Random.Range(0, cards.Count);
                    _game.Insert(0, cards[i]);
                    cards.RemoveAt(i);
                }
            }
        }

        for (int i = 0; i < __foundation.Count; i++)
            Destroy(__foundation[i].gameObject);
        __foundation.Clear();
        for (int i = 0; i < __pyramid.Count; i++)
            Destroy(__pyramid[i].gameObject);
        __pyramid.Clear();
        for (int i = 0; i < __stock.Count; i++)
            Destroy(__stock[i].gameObject);
        __stock.Clear();
        for (int i = 0; i < __waste.Count; i++)
            Destroy(__waste[i].gameObject);
        __waste.Clear();

        // Each card's deck index is its position in _game, and the last entry ends up as the stock
        // top.
        for (int i = 0; i < _game.Count; i++)
        {
            GameObject card = new GameObject();
            card.AddComponent<Card>().Init(i, _game[i], this, _theme_face, _theme_back);
            card.transform.SetParent(__stock_box.transform, false);
            __stock.Add(card.GetComponent<Card>());
        }

        // The initial deal uses one run, so a setting of 3 leaves 2 recycles.
        _runs--;
        
        if (_runs > 0)
        {
            __stock_runs.text = _runs.ToString();
            __stock_img.sprite = Resources.Load<Sprite>("Images/card_recycle");
        }
        else
        {
            __stock_runs.text = string.Empty;
            __stock_img.sprite = Resources.Load<Sprite>("Images/card_ban");
        }
        
        __draw_btn.interactable = true;
        __draw_btn.GetComponentInChildren<Text>().color = Color.white;

        StartCoroutine(DealCards());
    }

    /// <summary>
    /// Deals rows top to bottom from the stock top, 0.07 s apart, exposing only the last row, then
    /// turns up the new stock top and saves the play info.
    /// </summary>
    private IEnumerator DealCards()
    {
        isMoving = true;
        
        for (int i = 0; i < COLUMNS; i++)
        {
            for (int j = 0; j <= i; j++)
            {
                PlaySound(flipSound, 0.5f);
                var card = __stock[__stock.Count - 1];
                MoveCardTo(card, __pyramid);
                // Row i, position j is placed at ((j - i/2) * 90, (3.5 - i) * 50), so each row is
                // centred and lies 50 units below the one before it.
                card.ToPyramid(i, j, new Vector3((j-i/2f)*90, (3.5f-i)*50, 0), true);
                card.Flip(true, true);
                
                // Row 6 is the last dealt row, so its cards start uncovered.
                if (i == 6)
                    card.exposed = true;

                yield return new WaitForSeconds(0.07f);
            }
        }

        // Waits for the last dealt card to finish moving before turning up the stock.
        yield return new WaitWhile(__pyramid[__pyramid.Count-1].Moving);
        
        PlaySound(flipSound, 0.5f);
        __stock[__stock.Count-1].Flip(true, true);
        __stock[__stock.Count-1].exposed = true;

        yield return new WaitForSeconds(0.5f);
        
        isMoving = false;
        isPlaying = true;
        
        // isPlaying is set only after the deal, so matches and the win check are ignored until
        // then.
        UpdatePlayInfo(true);
    }
    
    /// <summary>
    /// Collects every exposed card that pairs with card: pyramid cards other than itself, plus the
    /// stock and waste tops. A card never pairs with itself because equal ranks cannot sum to
    /// thirteen.
    /// </summary>
    public List<Card> GetPairableCards(Card card)
    {
        List<Card> pairableCards = new List<Card>();
        
        for (int i = __pyramid.Count; i > 0; i--)
        {
            if (__pyramid[i - 1].exposed && card.Index != __pyramid[i-1].Index)
            {
                if (card.Rank + __pyramid[i-1].Rank == 13)
                {
                    pairableCards.Add(__pyramid[i-1]);
                }
            }
        }
         
        if (__stock.Count > 0 && __stock[__stock.Count - 1].exposed && __stock[__stock.Count - 1].Rank + card.Rank == 13)
        {
            pairableCards.Add(__stock[__stock.Count - 1]);
        }

        if (__waste.Count > 0 && __waste[__waste.Count - 1].exposed && __waste[__waste.Count - 1].Rank + card.Rank == 13)
        {
            pairableCards.Add(__waste[__waste.Count - 1]);
        }
        
        Debug.Log("PairableCards:"+pairableCards.Count);
        
        return pairableCards;
    }
    
    /// <summary>
    /// Unpauses and clears the idle timer; only the first resume of a game raises PlayCount, which
    /// later controls IDLE_TIME and the shuffle choice.
    /// </summary>
    private void Resume()
    {
        if (!isPlaying)
            return;
        _paused = false;
        _timer_idle = 0;
        
        if (_started)
            return;
        _started = true;
        
        SecurityPlayerPrefs.SetInt("PlayCount", SecurityPlayerPrefs.GetInt("PlayCount", 0)+1);
    }

    /// <summary>
    /// Starts a draw or a recycle only while playing and not animating, and also unpauses the game.
    /// </summary>
    public void OnDraw()
    {
        if (!isPlaying)
            return;

        if (isMoving)
            return;

        HideHint();
        StartCoroutine(DrawCard());

        _paused = false;
        _timer_idle = 0;
    }

    /// <summary>
    /// Accepts a lone exposed king or two exposed cards summing to thirteen and starts
    /// CollectCards. It returns true as soon as the animation starts, before the cards reach the
    /// foundation.
    /// </summary>
    public bool MatchCards(Card card1, Card card2 = null)
    {
        if (card1 == null)
            return false;

        if (card2 == null)
        {
            if (!card1.exposed || card1.Rank != 13)
                return false;
        }
        else
        {
            if (!card1.exposed || !card2.exposed)
                return false;

            if (card1.Rank + card2.Rank != 13)
                return false;
        }

        StartCoroutine(CollectCards(card1, card2));

        return true;
    }
    
    /// <summary>
    /// Moves the matched cards to the foundation, animates them off, updates the score and the
    /// piles they came from, records the move, then checks for a win.
    /// </summary>
    private IEnumerator CollectCards(Card card1, Card card2)
    {
        if (card1 == null)
            yield break;
        
        isMoving = true;
        
        // The returned values are each card's former status, with pyramid cards coded as 1 + x +
        // y, so a card from (3, 2) gives 6 and any pyramid source is above zero; a null card2
        // gives -3.
        int status2 = MoveCardTo(card2, __foundation);
        int status1 = MoveCardTo(card1, __foundation);

        Debug.Log("Collected Cards: "+status1+","+status2);
        
        if (card2 != null)
        {
            card2.Highlight.enabled = false;
            // card1 first slides onto card2 before both pop out to opposite sides.
            card1.SimpleMove(card2.transform.localPosition, 0.1f);
            yield return new WaitWhile(card1.Moving);
            yield return new WaitForSeconds(0.05f);
        }
        
        card1.Popout(new Vector3(-W_WIDTH / 2f, 0, 0), 0.2f);

        if (card2 != null)
            card2.Popout(new Vector3(W_WIDTH / 2f, 0, 0), 0.2f);
        
        PlaySound(matchSound);
        
        // Each match scores 50; when the deepest occupied row changes, a bonus of 500 * (COLUMNS -
        // _rows) is added, so emptying the bottom row gives 500 and the next row 1000.
        _move++;
        _score += 50;
        if (__pyramid.Count > 0 && __pyramid[__pyramid.Count-1].x+1 < _rows)
        {
            _rows = __pyramid[__pyramid.Count-1].x+1;
            _score += 500*(COLUMNS-_rows);
        }
        else if (__pyramid.Count == 0)
        {
            // An empty pyramid counts as zero rows, which gives the largest bonus, 500 * COLUMNS.
            _rows = 0;
            _score += 500*(COLUMNS-_rows);
        }
        __score.text = "Score : " + _score.ToString("N0");
        __move.text = "Move : " + _move;

        // A card taken from the waste uncovers the next waste card.
        if (status1 == -1 || status2 == -1)
        {
            if (__waste.Count > 0)
                __waste[__waste.Count - 1].exposed = true;
        }
        
        // A card taken from the stock turns up the next stock card, or disables the draw button
        // when no stock or runs remain.
        if (status1 == 0 || status2 == 0)
        {
            if (__stock.Count > 0)
            {
                __stock[__stock.Count - 1].Flip(true, true);
                __stock[__stock.Count - 1].exposed = true;
            }
            else if (_runs == 0)
            {
                __draw_btn.interactable = false;
                __draw_btn.GetComponentInChildren<Text>().color = new Color(1,1,1,0.5f);
            }
        }
        // Exposure is recomputed over the whole pyramid, since a removed card can uncover up to
        // two cards above it.
        if (status1 > 0 || status2 > 0)
        {
            Debug.Log("Update Pyramid exposed cards");

            for (int i = 0; i < __pyramid.Count; i++)
            {
                if ((FindCard(__pyramid[i].x+1, __pyramid[i].y) < 0)&&
                    (FindCard(__pyramid[i].x+1, __pyramid[i].y+1) < 0))
                {
                    __pyramid[i].exposed = true;
                }
            }
        }
        
        yield return new WaitWhile(card1.Moving);

        // The move type 1 and both statuses are recorded, and with them the pile each card came
        // from.
        AddMoveInfo(1, status1, status2);
        
        // isMoving must be cleared before CheckGameOver, which returns early while it is set.
        isMoving = false;

        if (__pyramid.Count == 0)
        {
            CheckGameOver();
        }
    }

    void UpdatePyramid()
    {

    }

    /// <summary>
    /// Returns the index in __pyramid of the card at row x, position y, or -1 if that cell is
    /// empty.
    /// </summary>
    int FindCard(int x, int y)
    {
        for (int i = 0; i < __pyramid.Count; i++)
        {
            if (__pyramid[i].x == x && __pyramid[i].y == y)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Moves card from the pile its status names into list, updates its status and parent, and
    /// returns the old status. Pyramid cards return 1 + x + y, and a null card returns -3.
    /// </summary>
    public int MoveCardTo(Card card, List<Card> list, int index = -1)
    {
        if (card == null)
            return -3;
        
        int status = card.status;

        switch (status)
        {
            case -2:
                __foundation.Remove(card);
                break;
            case -1:
                __waste.Remove(card);
                break;
            case 0:
                __stock.Remove(card);
                break;
            case 1:
                status += card.x+card.y;
                __pyramid.Remove(card);
                break;
        }

        // The target pile is chosen by list identity, so only these four lists change the card's
        // status.
        if (list == __foundation)
        {
            card.status = -2;
            // SetParent without a second argument keeps the card's world position, so the
            // following SimpleMove animates it from where it was.
            card.transform.SetParent(__foundation_box.transform);
        }
        else if (list == __waste)
        {
            card.status = -1;
            card.transform.SetParent(__waste_box.transform);
        }
        else if (list == __stock)
        {
            card.status = 0;
            card.transform.SetParent(__stock_box.transform);
        }
        else if (list == __pyramid)
        {
            card.status = 1;
            card.transform.SetParent(__pyramid_box.transform);
        }
        
        // A non-negative index inserts at that position; otherwise the card becomes the top of the
        // pile.
        if(index >= 0)
            list.Insert(index, card);
        else
            list.Add(card);
        return status;
    }

    /// <summary>
    /// Draws the stock top to the waste when the stock has cards. With the stock empty, and runs
    /// and waste left, it turns the whole waste back into the stock and uses one run. Otherwise it
    /// does nothing.
    /// </summary>
    private IEnumerator DrawCard()
    {
        isMoving = true;
        
        if (__stock.Count > 0)
        {
            // The old waste top is covered, so only the newly drawn card stays playable.
            if (__waste.Count > 0)
                __waste[__waste.Count - 1].exposed = false;
            
            var card = __stock[__stock.Count - 1];
            MoveCardTo(card, __waste);
            card.SimpleMove(Vector3.zero, 0.1f);
            if (__stock.Count > 0)
            {
                __stock[__stock.Count - 1].Flip(true, true);
                __stock[__stock.Count - 1].exposed = true;
            }
            else if (_runs == 0)
            {
                __draw_btn.interactable = false;
                __draw_btn.GetComponentInChildren<Text>().color = new Color(1,1,1,0.5f);
            }
            
            _move++;

            AddMoveInfo(0, -3, -3);
        }
        else if (_runs > 0 && __waste.Count > 0)
        {
            // Moving cards from the waste top one at a time reverses the pile, so the first card
            // drawn becomes the stock top again.
            for (int i = 0; i < __waste.Count; i++)
            {
                __waste[i].Flip(false, false);
            }
            
            while(__waste.Count > 0)
            {
                var card = __waste[__waste.Count - 1];
                MoveCardTo(card, __stock);
                card.SimpleMove(Vector3.zero, 0.1f);
                card.exposed = false;
                PlaySound(cardSound);
                yield return new WaitForSeconds(0.05f);
            }
            
            // Waits for the last card to arrive before turning the new stock top face up.
            yield return new WaitWhile(__stock[__stock.Count - 1].Moving);
            
            __stock[__stock.Count - 1].Flip(true, true);
            __stock[__stock.Count - 1].exposed = true;
            
            // Runs reaching zero switches the stock image to the banned sprite.
            _runs--;
            if (_runs > 0)
            {
                __stock_runs.text = _runs.ToString();
            }
            else
            {
                __stock_runs.text = string.Empty;
                __stock_img.sprite = Resources.Load<Sprite>("Images/card_ban");
            }
            
            _move++;

            AddMoveInfo(-1, -3, -3);
        }
        else
        {
            // Clears isMoving, which DrawCard set at entry, so later input is not blocked.
            isMoving = false;
            yield break;
        }

        PlaySound(cardSound);
        
        __move.text = "Move : " + _move;
        
        isMoving = false;
    }

    /// <summary>
    /// Starts the win sequence only when idle, playing and with the pyramid empty; clearing
    /// isPlaying first keeps it from starting twice.
    /// </summary>
    void CheckGameOver()
    {
        if (isMoving || !isPlaying)
            return;
        
        if (__pyramid.Count > 0)
            return;
        isPlaying = false;
        
        StartCoroutine(GameOver());
    }
    
    /// <summary>
    /// Shows a dimmed overlay with falling pollen, a ring of all 52 faces and a ribbon for 2.7 s,
    /// then removes it and shows the result.
    /// </summary>
    private IEnumerator GameOver()
    {
        PlaySound(winSound, 1f, 0.1f);
        
        GameObject view = new GameObject();
        view.transform.SetParent(gameView.transform, false);
        view.transform.localPosition = new Vector3(0, 0, 0);
        GameObject bg = new GameObject();
        bg.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2f, -W_HEIGHT / 2f);
        bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2f, W_HEIGHT / 2f);
        bg.transform.SetParent(view.transform, false);
        bg.transform.localPosition = new Vector3(0, 0, 0);

        Sprite[] pollens = Resources.LoadAll<Sprite>("Images/effect_pollen");
        GameObject img;
        for (int i = 0; i < 50; i++)
        {
            img = new GameObject();
            img.AddComponent<Image>().sprite = pollens[Random.Range(0, pollens.Length-1)];
            img.GetComponent<Image>().SetNativeSize();
            img.GetComponent<Image>().color = Color.yellow;
            img.transform.localScale = Vector3.one * 2;
            img.transform.SetParent(bg.transform, false);
            img.transform.localPosition = new Vector3(Random.Range(-W_WIDTH / 2f, W_WIDTH / 2f),
                W_HEIGHT / 2 + Random.Range(-300f, W_HEIGHT-300), 0);
            // Each pollen sprite falls 1.5 screen heights over 3 to 4.5 s while turning 360 to 720
            // degrees.
            img.AddComponent<Animating>().MoveTo(Random.Range(3f, 4.5f), new Vector3(img.transform.localPosition.x, img.transform.localPosition.y-W_HEIGHT*1.5f, 0), 0).RotateBy(3f, Random.Range(360, 720));
        }

        for (int i = 0; i < 52; i++)
        {
            img = new GameObject();
            // Sprite names are rank_suit, so i = 14 loads "2_2".
            img.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/Cards/" + _theme_face + "/" + (i % 13 + 1) + "_" + (i / 13 + 1));
            img.GetComponent<Image>().SetNativeSize();
            img.transform.SetParent(bg.transform, false);
            // Angle θ = i * 2π / 52 places card i at (220 sin θ, 220 cos θ), clockwise from the
            // top; i = 13 sits at (220, 0), rotated -90 degrees.
            img.transform.localPosition = new Vector3(-220*Mathf.Sin(-i * 2 * Mathf.PI / 52),
                220*Mathf.Cos(-i * 2 * Mathf.PI / 52));
            img.transform.localRotation = Quaternion.Euler(0, 0, -i * 360 / 52f);
            img.transform.localScale = Vector3.zero;
            // Pop-ups start 0.03 s apart, so the last card starts at about 1.53 s, before the 2.7
            // s wait ends.
            img.AddComponent<Animating>().Popup(i*0.03f, 1f, 1.2f);
        }
        
        GameObject popup = new GameObject();
        popup.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/ribbon");
        popup.GetComponent<Image>().type = Image.Type.Sliced;
        popup.GetComponent<RectTransform>().offsetMin = new Vector2(-366, -78);
        popup.GetComponent<RectTransform>().offsetMax = new Vector2(366, 78);
        popup.transform.SetParent(view.transform, false);
        popup.AddComponent<Animating>().Popup(0f, 1f, 1.5f);

        img = new GameObject();
        img.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/congratulations");
        img.GetComponent<Image>().SetNativeSize();
        img.transform.SetParent(popup.transform, false);
        img.transform.localScale = Vector3.one*1.1f;

        yield return new WaitForSeconds(2.7f);
        
        Destroy(view);

        UpdateResult();
        
        ShowResult();
    }
}
