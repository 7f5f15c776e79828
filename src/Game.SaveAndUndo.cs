/*
 * Saves the current game's play record to a binary file, loads it back and reverses the last
 * recorded move; it also shows a remote banner overlay and builds modal alerts. AddMoveInfo
 * appends a MoveInfo to playInfo.history, and UpdatePlayInfo rewrites the file after every change.
 * PopMoveInfo only looks at the newest history entry and starts RestoreCards or DrawBackCard.
 * Those coroutines set isMoving for their whole run, animate the cards, adjust _move and _score,
 * and only then remove the entry and save again. LoadPlayInfo reads the file through
 * PlayInfoBinder, which limits which types deserialization may create.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Checked by BinaryFormatter for every type name in the stream; an unknown or refused type
    /// stops deserialization with a SerializationException.
    /// </summary>
    sealed class PlayInfoBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null when the combined assembly-qualified name cannot be
            // resolved, which is treated like a refused type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in play info: " + typeName);
            return type;
        }

        static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so jagged arrays recurse down to the
            // innermost element type.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                // Generic types must come from System.Collections.Generic and every type argument
                // must pass too, so List<MoveInfo> passes only if MoveInfo is in the game's
                // assembly, while Dictionary<string, object> fails because object passes none of
                // the leaf tests.
                if (type.Namespace != "System.Collections.Generic")
                    return false;
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                        return false;
                }
                return true;
            }
            // Leaf rule: primitives, enums, string, DateTime, decimal, or any type from the same
            // assembly as Game.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type.Assembly == typeof(Game).Assembly;
        }
    }

    // Play Info ***********************************************
    void LoadPlayInfo()
    {
        string file = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";
        if (File.Exists(file))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder must be set before Deserialize so that each type name in the file is
            // checked before it is bound; a refused save, or one holding another type, is dropped
            // like a missing one.
            bf.Binder = new PlayInfoBinder();
            FileStream stream = File.Open(file, FileMode.Open);
            try
            {
                // The as cast yields null when the root object is some other allowed type, so that
                // case ends up the same as a missing file.
                playInfo = bf.Deserialize(stream) as PlayInfo;
            }
            catch (SerializationException)
            {
                // Only SerializationException is caught here; other exceptions from reading still
                // propagate after the finally block closes the stream.
                playInfo = null;
            }
            finally
            {
                stream.Close();
            }
        }
        else
        {
            playInfo = null;
            Debug.Log("No PlayInfo");
        }
        if (playInfo!=null)
        {
            // Both arrays must hold at least 52 entries; a shorter or missing array discards the
            // whole record, so the next UpdatePlayInfo starts fresh from _game.
            if (playInfo.game == null || playInfo.cards == null || playInfo.game.Length < 52 || playInfo.cards.Length < 52)
            {
                playInfo = null;
                Debug.Log("Invalid PlayInfo");
            }
        }
    }
    void SavePlayInfo()
    {
        string file = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing save before the new record is written.
        FileStream stream = File.Create(file);

        try
        {
            bf.Serialize(stream, playInfo);
        }
        finally
        {
            stream.Close();
        }
    }

    /// <summary>
    /// Creates playInfo on first use, seeded from the current deal in _game. With moved true the
    /// pile contents are recorded along with the counters; with false only score, move count, tick
    /// and runs change. Every call rewrites the save file.
    /// </summary>
    void UpdatePlayInfo(bool moved = true)
    {
        if(playInfo == null)
        {
            playInfo = new PlayInfo();
            playInfo.Init(_game.ToArray());
        }
        if (moved)
            playInfo.UpdateStatus(__stock, __waste, __pyramid, __foundation, _score, _move, _tick, _runs);
        else
            playInfo.UpdateStatus(_score, _move, _tick, _runs);
        SavePlayInfo();
    }
    /// <summary>
    /// card1 and card2 default to -3, which is below every location code RestoreCards understands
    /// (-1 waste, 0 stock, above 0 pyramid). A type 1 entry added without card1 is therefore
    /// refused by PopMoveInfo's move.card1 &lt; -1 check.
    /// </summary>
    void AddMoveInfo(int type, int card1 = -3, int card2 = -3)
    {
        if (playInfo == null)
        {
            playInfo = new PlayInfo();
            playInfo.Init(_game.ToArray());
        }
        if (playInfo.history == null)
            playInfo.history = new List<MoveInfo>();
        playInfo.history.Add(new MoveInfo(type,card1,card2));
        // The entry is added before saving, so the file on disk already contains this move.
        UpdatePlayInfo();
    }
    void PopMoveInfo()
    {
        if(playInfo == null || playInfo.history == null || playInfo.history.Count < 1)
        {
            ShowAlert("Move First", "No history to be back.", "OK", null);
            return;
        }

        // The entry is only read here; the coroutine removes it after its animation, so a rejected
        // undo leaves history unchanged.
        MoveInfo move = playInfo.history[playInfo.history.Count - 1];
        // Type 1 undoes a removal to the foundation, any type at or below 0 undoes a draw, and any
        // other type does nothing and leaves the entry in place.
        if (move.type == 1)
        {
            // Move exposed cards to pyramide
            if (__foundation.Count < 1 || move.card1<-1)
            {
                ShowAlert("Sorry", "Can't roll back the last move.", "OK", null);
                return;
            }
            Card card1 = __foundation[__foundation.Count - 1];
            Card card2 = null;
            card1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            // A rank 13 card is undone alone; any lower rank takes the card beneath it on the
            // foundation as its partner.
            if (card1.Rank < 13)
            {
                if (__foundation.Count < 2 || move.card1 < -1)
                {
                    ShowAlert("Sorry", "Can't roll back the last move.", "OK", null);
                    return;
                }
                card2 = __foundation[__foundation.Count - 2];
                card2.transform.localRotation = Quaternion.Euler(0, 0, 0);

            }
            // card2 stays null for a lone rank 13 card, and RestoreCards decides where each card
            // goes from move.card1 and move.card2.
            StartCoroutine(RestoreCards(card1, card2, move));
        }
        else if(move.type<=0)
        {
            // Move waste cards to stock
            StartCoroutine(DrawBackCard());
        }
    }

    /// <summary>
    /// Puts one or two foundation cards back where the history entry says they came from: -1 waste,
    /// 0 stock, above 0 pyramid. isMoving stays true until the entry is removed and saved.
    /// </summary>
    IEnumerator RestoreCards(Card card1, Card card2, MoveInfo move)
    {
        isMoving = true;
        if (move.card1 == -1)
        {
            // Restore last card from foundation to waste
            if (__waste.Count > 0)
                __waste[__waste.Count - 1].exposed = false;
            // The previous waste top was hidden just above, so only the restored card ends up
            // exposed on the waste.
            MoveCardTo(card1, __waste, -1);
            card1.exposed = true;
            card1.SimpleMove(Vector3.zero, 0.1f);
        }
        else if(move.card1==0)
        {
            // Restore last card from foundation to stock
            if (__stock.Count > 0)
            {
                __stock[__stock.Count - 1].exposed = false;
                __stock[__stock.Count - 1].Flip(false, true);
            }
            MoveCardTo(card1, __stock, -1);
            card1.exposed = true;
            card1.SimpleMove(Vector3.zero, 0.1f);
        }
        else if(move.card1>0)
        {
            // Restore card from foundation to pyramid
            int pos = 0;
            // Finds the insertion index that keeps __pyramid ordered by row x, then y. For entries
            // (2,0),(2,2),(3,1) and a card at (2,1), index 0 fails because 0 < 1, and index 1
            // matches, so pos is 1.
            for (; pos < __pyramid.Count; pos++)
            {
                if (__pyramid[pos].x >= card1.x && (__pyramid[pos].x != card1.x || __pyramid[pos].y >= card1.y))
                    break;
            }
            Debug.Log(card1.x + "," + card1.y);
            MoveCardTo(card1, __pyramid, pos);
            // Row x and column y give the layout position; a card at x=2, y=1 goes to ((1 - 1) *
            // 90, (3.5 - 2) * 50) = (0, 75).
            card1.SimpleMove(new Vector3((card1.y - card1.x / 2f) * 90f, (3.5f - card1.x) * 50f), 0.1f);
            Debug.Log("Card1 - rows:" + _rows + ", x" + pos + ";" + __pyramid[pos].x);
        }

        // The partner card follows the same three cases as card1, using move.card2.
        if (move.card2 == -1)
        {
            // Restore card from foundation to waste
            if (__waste.Count > 0)
                __waste[__waste.Count - 1].exposed = false;
            MoveCardTo(card2, __waste, -1);
            card2.exposed = true;
            card2.SimpleMove(Vector3.zero, 0.1f);
        }
        else if(move.card2==0)
        {
            // Restore last card from foundation to stock
            if (__stock.Count > 0)
            {
                __stock[__stock.Count - 1].exposed = false;
                __stock[__stock.Count - 1].Flip(false, true);
            }
            MoveCardTo(card2, __stock, -1);
            card2.exposed = true;
            card2.SimpleMove(Vector3.zero, 0.1f);
        }
        else if(move.card2>0)
        {
            // Restore card from foundation to pyramid
            int pos = 0;
            for (; pos < __pyramid.Count; pos++)
            {
                if (__pyramid[pos].x >= card2.x && (__pyramid[pos].x != card2.x || __pyramid[pos].y >= card2.y))
                    break;
            }
            Debug.Log(card2.x + "," + card2.y);
            MoveCardTo(card2, __pyramid, pos);
            card2.SimpleMove(new Vector3((card2.y - card2.x / 2f) * 90f, (3.5f - card2.x) * 50f), 0.1f);
            Debug.Log("Card2 - rows:" + _rows + ", x(" + pos + "):" + __pyramid[pos].x);
        }
        
        // Exposure is recomputed only when a pyramid card came back. A card is exposed when
        // FindCard gives a negative result for both positions below it, (x+1, y) and (x+1, y+1).
        if(move.card1>0 || move.card2>0)
        {
            for (int i = 0; i < __pyramid.Count; i++)
            {
                if (FindCard(__pyramid[i].x + 1, __pyramid[i].y) < 0 && FindCard(__pyramid[i].x + 1, __pyramid[i].y + 1) < 0)
                    __pyramid[i].exposed = true;
                else
                    __pyramid[i].exposed = false;
            }
            // The last entry has the largest row because of the ordering above. If _rows was 5 and
            // a card returns to row 5, then 5 + 1 > 5, the score loses 500 * (COLUMNS - 5) and
            // _rows becomes 6.
            if (__pyramid.Count > 0 && __pyramid[__pyramid.Count - 1].x + 1 > _rows)
            {
                _score = Mathf.Max(0, _score - 500 * (COLUMNS - _rows));
                _rows = __pyramid[__pyramid.Count - 1].x + 1;
            }
            // Each undo that returns a pyramid card costs 50 points, and Mathf.Max keeps the score
            // from going below zero.
            _score = Mathf.Max(0, _score - 50);
        }
        _move++;
        // Only card1's animation is awaited before the labels update and the entry is dropped.
        yield return new WaitWhile(card1.Moving);
        
        __move.text = "Move : " + _move;
        __score.text = "Score : " + _score.ToString("N0");
        // The entry is removed after the cards have moved, and the default moved=true saves the
        // restored pile contents.
        playInfo.history.RemoveAt(playInfo.history.Count-1);
        UpdatePlayInfo();
        isMoving = false;
    }

    /// <summary>
    /// Reverses a draw. If the waste has cards, its top card goes back onto the stock. If the waste
    /// is empty but the stock is not, the whole stock is moved back onto the waste one card at a
    /// time.
    /// </summary>
    IEnumerator DrawBackCard()
    {
        isMoving = true;
        if (__waste.Count > 0)
        {
            // The current stock top is flipped and hidden before the returned card is laid over
            // it.
            if (__stock.Count > 0)
            {
                __stock[__stock.Count - 1].Flip(false, true);
                __stock[__stock.Count - 1].exposed = false;
            }
            else if (_runs == 0)
            {
                // Enable drawbutton
                __draw_btn.interactable = true;
                // The draw button is re-enabled when the stock was empty and _runs is 0, since a
                // card is about to return to the stock.
                __draw_btn.GetComponentInChildren<Text>().color = Color.white;
            }
            Card card = __waste[__waste.Count - 1];
            MoveCardTo(card, __stock, -1);
            card.SimpleMove(Vector3.zero, 0.1f);
            if (__waste.Count > 0)
                __waste[__waste.Count - 1].exposed = true;
            _move += 1;
        }
        else if (__stock.Count > 0)
        {
            // recycle stock
            if(_runs == 0)
            {
                // The recycle image is loaded only while _runs is still 0, just before it is
                // incremented.
                __stock_img.sprite = Resources.Load<Sprite>("Images/card_recycle");
            }

            __stock_runs.text = "" + (++_runs);
            // Cards leave the stock from the top, 0.05 seconds apart, so the last card moved ends
            // up on top of the waste.
            while (__stock.Count > 0)
            {
                Card card = __stock[__stock.Count - 1];
                MoveCardTo(card, __waste, -1);
                card.SimpleMove(Vector3.zero, 0.1f);
                card.Flip(true, false);
                card.exposed = false;
                yield return new WaitForSeconds(0.05f);
            }
            // The new waste top is exposed only after its own animation finishes.
            yield return new WaitWhile(__waste[__waste.Count - 1].Moving);
            __waste[__waste.Count - 1].exposed = true;
            _move += 1;
        }

        __move.text = "Move : " + _move;
        // The entry is removed even when both piles were empty; in that case no card moves and
        // _move is not changed.
        playInfo.history.RemoveAt(playInfo.history.Count - 1);
        UpdatePlayInfo();
        isMoving = false;
    }

    /// <summary>
    /// Deletes the save and drops the in-memory record, so the next AddMoveInfo or UpdatePlayInfo
    /// starts a new PlayInfo from _game.
    /// </summary>
    void ClearHistory()
    {
        string file = Application.persistentDataPath + Path.DirectorySeparatorChar + "playinfo.dat";
        if (File.Exists(file))
            File.Delete(file);
        playInfo = null;
    }

    /// <summary>
    /// The response is split on '|' into an image address and a link. Nothing is shown unless there
    /// are at least two fields and the first is not empty. iPhone players ask for the ios variant
    /// and every other platform asks for android.
    /// </summary>
    IEnumerator WWWBannerInfo()
    {
        string url =
            "https://cross.example/cross/?title=mileto.pyramid&platform=" + ((Application.platform == RuntimePlatform.IPhonePlayer) ? "ios" : "android") + "&lang=" + Language();
        WWW www = new WWW(url);
        yield return www;
        string bannerInfo = www.text;
        string[] bannerInfoArray = bannerInfo.Split('|');
        if(bannerInfoArray.Length >= 2 && bannerInfoArray[0].Length>0)
        {
            string imageUrl = bannerInfoArray[0];
            string link = bannerInfoArray[1];

            string[] urlArray = imageUrl.Split('/');
            // The last path segment of the image address becomes the cache file name, so a
            // previously downloaded image is loaded from disk instead of fetched again.
            string fileName = urlArray[urlArray.Length - 1];
            string filePath = Application.temporaryCachePath + "/" + fileName;
            if (File.Exists(filePath))
            {
                byte[] bytes = File.ReadAllBytes(filePath);
                Texture2D texture = new Texture2D(2,2,TextureFormat.ARGB32, false);
                texture.LoadImage(bytes);
                // isBanner keeps a second overlay from stacking on one that is already open.
                if(!isBanner) ShowBanner(texture, link);
            }
            else
                StartCoroutine(WWWBannerImage(imageUrl, link));
        }
    }

    IEnumerator WWWBannerImage(string imageUrl, string link)
    {
        // The image is always requested over https, even when the listed address uses http.
        WWW www = new WWW(imageUrl.Replace("http:","https:"));
        yield return www;
        Texture2D texture = www.texture;
        string[] urlArray = imageUrl.Split('/');
        string fileName = urlArray[urlArray.Length - 1];
        // The last three characters choose the re-encoding: "png" gives PNG and anything else
        // gives JPG, so "photo.jpeg" ends in "peg" and is stored as JPG.
        string suffix = fileName.Substring(fileName.Length - 3).ToLower();
        string filePath = Application.temporaryCachePath + "/" + fileName;
        byte[] bytes = (suffix.Equals("png"))?texture.EncodeToPNG():texture.EncodeToJPG();
        File.WriteAllBytes(filePath, bytes);
        if(!isBanner) ShowBanner(texture, link);
    }

    /// <summary>
    /// Builds a dimmed backdrop with the banner as a button and a close button on top. Both buttons
    /// destroy the backdrop, which removes its children, and reset isBanner; only the banner button
    /// opens the link.
    /// </summary>
    void ShowBanner(Texture2D texture, string link)
    {
        isBanner = true;
        GameObject bg = new GameObject("BlackScreen");
        bg.AddComponent<Image>().color = new Color(0,0,0,0.3f);
        bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
        bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
        bg.transform.localPosition = new Vector3(0, 0, 0);
        bg.transform.SetParent(bannerView.transform, false);

        GameObject res = new GameObject("Banner");
        res.AddComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        res.GetComponent<Image>().SetNativeSize();
        res.AddComponent<Button>().image = res.GetComponent<Image>();
        res.transform.localPosition = new Vector3(0, 0, 0);
        res.transform.SetParent(bg.transform, false);
        res.GetComponent<Button>().onClick.AddListener(() => { PlaySound(buttonSound, 1, 0);  Application.OpenURL(link); Destroy(bg); isBanner = false; });
        // Scales the banner so that 1.1 times its size fits the screen. With an 800x400 texture,
        // W_WIDTH 720 and W_HEIGHT 1280, the ratios are 1.22 and 0.34, so the scale is 1 / 1.22 ≈
        // 0.82.
        if (texture.width * 1.1f > W_WIDTH || texture.height * 1.1f > W_HEIGHT)
        {
            float rate = 1f / Mathf.Max(texture.width * 1.1f / W_WIDTH, texture.height * 1.1f / W_HEIGHT);
            res.transform.localScale = Vector3.one * rate;
        }

        GameObject close = new GameObject("BannerClose");
        close.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_close");
        close.GetComponent<Image>().SetNativeSize();
        close.AddComponent<Button>().image = close.GetComponent<Image>();
        // The close button sits 10 units in from the banner's top-right corner in unscaled texture
        // units. As a child of the banner it scales with it.
        close.transform.localPosition = new Vector3(texture.width / 2 - 10, texture.height / 2 - 10, 0);
        close.transform.SetParent(res.transform, false);
        close.GetComponent<Button>().onClick.AddListener(()=> { PlaySound(buttonSound, 1, 0); Destroy(bg); isBanner = false; });
        // Records the UTC time of this display under the "banner" key.
        SecurityPlayerPrefs.SetString("banner", DateTime.UtcNow.ToString());
    }

    /// <summary>
    /// Plays nothing when sound is off. With a delay the clip is assigned to the shared source and
    /// played later, so volumn is ignored and the source's current clip is replaced; otherwise it
    /// plays once at the given volume.
    /// </summary>
    public void PlaySound(AudioClip clip, float volumn = 1f, float delay = 0f)
    {
        if(isSound)
        {
            if (delay > 0)
            {
                audioSource.clip = clip;
                audioSource.PlayDelayed(delay);
            }
            else
                audioSource.PlayOneShot(clip, volumn);
        }
    }

    /// <summary>
    /// Builds a modal under bannerView: a half-black backdrop, a 560x400 white panel, a title, a
    /// body and an OK button. OK plays a sound, runs callback if one is given, then destroys the
    /// backdrop and everything under it.
    /// </summary>
    void ShowAlert(string title, string body, string ok, Action callback)
    {
        GameObject bg = new GameObject();
        bg.AddComponent<Image>().canvasRenderer.SetColor(new Color(0, 0, 0, 0.5f));
        bg.GetComponent<RectTransform>().offsetMin = new Vector2(-W_WIDTH / 2, -W_HEIGHT / 2);
        bg.GetComponent<RectTransform>().offsetMax = new Vector2(W_WIDTH / 2, W_HEIGHT / 2);
        bg.transform.SetParent(bannerView.transform, false);
        bg.transform.localPosition = new Vector3(0, 0, 0);

        GameObject groupNotice = new GameObject();
        groupNotice.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_white");
        groupNotice.GetComponent<Image>().type = Image.Type.Sliced;
        groupNotice.AddComponent<Outline>();
        groupNotice.GetComponent<RectTransform>().offsetMax = new Vector2(280, 200);
        groupNotice.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -200);
        groupNotice.transform.SetParent(bg.transform, false);
        groupNotice.transform.localPosition = Vector3.zero;

        GameObject noticeTitle = new GameObject();
        noticeTitle.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        noticeTitle.GetComponent<Text>().text = title;
        noticeTitle.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        noticeTitle.GetComponent<Text>().fontSize = 45;
        noticeTitle.GetComponent<Text>().color = Color.black;
        noticeTitle.GetComponent<RectTransform>().offsetMax = new Vector2(280, 50);
        noticeTitle.GetComponent<RectTransform>().offsetMin = new Vector2(-280, -50);
        noticeTitle.transform.SetParent(groupNotice.transform, false);
        // The title sits 60 below the panel's top edge: half of the 400 panel height is 200, so y
        // = 140.
        noticeTitle.transform.localPosition = new Vector3(0, groupNotice.GetComponent<RectTransform>().rect.size.y / 2 - 60, 0);

        noticeTitle = new GameObject();
        noticeTitle.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        noticeTitle.GetComponent<Text>().text = body;
        noticeTitle.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        noticeTitle.GetComponent<Text>().fontSize = 37;
        noticeTitle.GetComponent<Text>().color = new Color(0, 0, 0, 0.75f);
        noticeTitle.GetComponent<RectTransform>().offsetMax = new Vector2(250, 100);
        noticeTitle.GetComponent<RectTransform>().offsetMin = new Vector2(-250, -100);
        noticeTitle.transform.SetParent(groupNotice.transform, false);
        noticeTitle.transform.localPosition = new Vector3(0, 20, 0);


        GameObject groupOk = new GameObject();
        groupOk.AddComponent<Image>().sprite = Resources.Load<Sprite>("Images/bt_blue");
        groupOk.GetComponent<Image>().type = Image.Type.Sliced;
        groupOk.GetComponent<RectTransform>().offsetMax = new Vector2(130, 50);
        groupOk.GetComponent<RectTransform>().offsetMin = new Vector2(-130, -50);
        groupOk.AddComponent<Button>().image = groupOk.GetComponent<Image>();
        groupOk.GetComponent<Button>().onClick.AddListener(
            ()=> {
                PlaySound(buttonSound, 1.0f, 0);
                if (callback != null)
                {
                    callback();
                }
                Destroy(bg);
            });
        // The OK button sits 70 above the panel's bottom edge, at y = -200 + 70 = -130. SetParent
        // with false keeps this local position.
        groupOk.transform.localPosition = new Vector3(0, -groupNotice.GetComponent<RectTransform>().rect.size.y / 2 + 70, 0);
        groupOk.transform.SetParent(groupNotice.transform, false);

        noticeTitle = new GameObject();
        noticeTitle.AddComponent<Text>().font = Resources.Load<Font>(COMMON_FONT);
        noticeTitle.GetComponent<Text>().text = ok;
        noticeTitle.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        noticeTitle.GetComponent<Text>().color = Color.white;
        noticeTitle.GetComponent<Text>().fontSize = 40;
        noticeTitle.GetComponent<Text>().lineSpacing = 0.8f;
        noticeTitle.AddComponent<Outline>();
        noticeTitle.GetComponent<RectTransform>().offsetMax = new Vector2(125, 50);
        noticeTitle.GetComponent<RectTransform>().offsetMin = new Vector2(-125, -50);
        noticeTitle.transform.SetParent(groupOk.transform, false);
        noticeTitle.transform.localPosition = new Vector3(0, 0, 0);
        // The popup sound plays at reduced volume once the alert has been built.
        PlaySound(popupSound, 0.35f, 0);
    }
}
