/*
 * Drives one floating bubble or balloon item. Init picks its art and a word-or-letter variant,
 * loads the matching sprite asynchronously from the level's "PY"-prefixed resource group, and can
 * start an upward tween. A tap plays a click sound, then the word or letter sound, and hands the
 * object back to ItemsPool. An item that reaches the top untapped also goes back to the pool,
 * through a different call. Init sets wordName and isWord, which OnClickItem reads, so Init must
 * run before the item can be tapped and again each time a pooled item is reused.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using SuperScrollView;
using DarkTonic.MasterAudio;

public class Pinyin_Item : MonoBehaviour
{
    /// <summary>
    /// A value of 1 means a bubble: its own Image gets a random sprite from itemSprites and the
    /// child wordImg shows the word or letter. Any other value means a balloon, whose own Image
    /// shows it.
    /// </summary>
    public int itemType;
    /// <summary>
    /// Must hold at least one sprite when itemType is 1, because Init indexes it with
    /// Random.Range(0, Count).
    /// </summary>
    public List<Sprite> itemSprites = new List<Sprite>();
    public Image wordImg;

    private string resPath = "Sprites/";
    private bool isWord;
    private string wordName;
    // Use this for initialization
    void Start()
    {
        // Start runs once per component lifetime, so the listener is added only once even when the
        // pool reuses the object.
        gameObject.GetComponent<Button>().onClick.AddListener(OnClickItem);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(bool moveFlag, bool wordFlag, bool isEnd = false)
    {
        resPath = "Sprites/Level" + AppConst.sec_id + "/";
        Debug.Log(resPath);
        isWord = wordFlag;
        // The int overload of Random.Range excludes its upper bound, so the suffix is 1 or 2. A
        // level name "a" gives "a1" or "a2", and the same value picks both the picture and the
        // card sound played on tap.
        wordName = Pinyin_Const.levelName + UnityEngine.Random.Range(1, 3);
        if (itemType == 1)
        {
            int index = UnityEngine.Random.Range(0, itemSprites.Count);
            transform.GetComponent<Image>().sprite = itemSprites[index];
            transform.GetComponent<Image>().SetNativeSize();
            if (wordFlag)
            {
                // The load is asynchronous, so the item may already be moving, or back in the
                // pool, before the sprite arrives.
                UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "bubble_" + wordName }, (objs) =>
                {
                    if (objs.Length == 0)
                    {
                        return;
                    }

                    Sprite sprite = objs[0] as Sprite;
                    if (sprite == null)
                    {
                        return;
                    }

                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so a callback that arrives after the item is destroyed does nothing.
                    if (this == null)
                    {
                        return;
                    }
                    if (wordImg != null)
                    {
                        wordImg.sprite = sprite;
                        wordImg.SetNativeSize();
                    }
                    transform.localScale = Vector3.one;
                });
            }
            else
            {
                UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "letter_bubble_" + Pinyin_Const.levelName }, (objs) =>
                {
                    if (objs.Length == 0)
                    {
                        return;
                    }

                    Sprite sprite = objs[0] as Sprite;
                    if (sprite == null)
                    {
                        return;
                    }

                    if (this == null)
                    {
                        return;
                    }
                    if (wordImg != null)
                    {
                        wordImg.sprite = sprite;
                        wordImg.SetNativeSize();
                    }
                    transform.localScale = Vector3.one;

                    // Only the letter bubble pulses. The scale was just set to 1, so it loops
                    // forever (-1) between 1 and 0.9 on every axis, taking 0.4 s each way.
                    if (isEnd)
                    {
                        var tempScale = transform.localScale;
                        transform.DOScale(new Vector3(tempScale.x - 0.1f, tempScale.y - 0.1f, tempScale.z - 0.1f), 0.4f).SetLoops(-1, LoopType.Yoyo);
                    }
                });
            }
        }
        else
        {
            if (wordFlag)
            {
                // The Image is captured before the load, so the callback writes to the balloon's
                // own Image.
                var transImage = transform.GetComponent<Image>();
                UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "balloon_" + wordName }, (objs) =>
                {
                    if (objs.Length == 0)
                    {
                        return;
                    }

                    Sprite sprite = objs[0] as Sprite;
                    if (sprite == null)
                    {
                        return;
                    }

                    if (this == null)
                    {
                        return;
                    }
                    if (transImage != null)
                    {
                        transImage.sprite = sprite;
                        transImage.SetNativeSize();
                    }
                    transform.localScale = Vector3.one;
                });
            }
            else
            {
                var transImage = transform.GetComponent<Image>();
                UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "balloon_" + Pinyin_Const.levelName }, (objs) =>
                {
                    if (objs.Length == 0)
                    {
                        return;
                    }

                    Sprite sprite = objs[0] as Sprite;
                    if (sprite == null)
                    {
                        return;
                    }

                    if (this == null)
                    {
                        return;
                    }
                    if (transImage != null)
                    {
                        transImage.sprite = sprite;
                        transImage.SetNativeSize();
                    }
                    transform.localScale = Vector3.one;
                });
            }
        }

        // Movement starts at once and does not wait for the sprite load to finish.
        if (moveFlag)
        {
            Move();
        }
    }

    public void OnClickItem()
    {
        // Scene objects named "AudioClip" and "BalloonPanel" with AudioSource components must
        // exist, since the GameObject.Find results are used without checks.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_click", GameObject.Find("AudioClip").GetComponent<AudioSource>());
        if (isWord)
        {
            // Reuses the wordName suffix chosen in Init, so the voice matches the picture shown.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "card_" + wordName, GameObject.Find("BalloonPanel").GetComponent<AudioSource>());
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("BalloonPanel").GetComponent<AudioSource>());
        }
        ItemsPool.itemsPoolInstance.DestroyItem(gameObject);
    }

    private void Move()
    {
        // Rises to local Y 2500 at constant speed over 6 seconds. If it is not tapped first, the
        // completed tween returns it through DestroyByPos instead of DestroyItem.
        transform.DOLocalMoveY(2500, 6f).SetEase(Ease.Linear).OnComplete(() => ItemsPool.itemsPoolInstance.DestroyByPos(gameObject));
    }

}
