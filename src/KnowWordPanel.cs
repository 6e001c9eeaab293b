/*
 * Plays the introduction for the current pinyin level: the letter image, its learning audio, then
 * two picture cards in turn. Init starts three asynchronous sprite loads from the "PY"+levelName
 * bundle, and the letter stays hidden until its sprite arrives. Start passes ShowCard as the
 * callback for the learning audio. ShowCard moves card 1 and gives itself as that move's callback,
 * so it runs a second time and moves card 2 with End as the callback. Each card's audio plays a
 * second after its move begins, and End hands control to RSXLManager.Init one second after the
 * second card's move finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class KnowWordPanel : MonoBehaviour
{
    public GameObject word;
    public GameObject card1;
    public GameObject card2;
    string resPath = "Sprites/Level1/";

    /// <summary>
    /// Number of ShowCard calls so far; 1 selects card 1 and any later value selects card 2.
    /// </summary>
    private int cardCount;

    void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id + "/";
        Init();
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, "learn_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), ShowCard);
    }

    public void Init()
    {
        Image wordImage = word.GetComponent<Image>();
        word.SetActive(false);
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "letter_" + Pinyin_Const.levelName }, (objs) =>
        {
            if (objs.Length == 0) return;
            var spriteObj = objs[0] as Sprite;
            if (spriteObj == null) return;
            if (wordImage == null) return;
            wordImage.sprite = spriteObj;
            wordImage.SetNativeSize();
            word.SetActive(true);
        });

        Image card1Image = card1.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "card_" + Pinyin_Const.levelName + "1" }, (objs) =>
        {
            if (objs.Length == 0) return;
            var spriteObj = objs[0] as Sprite;
            if (spriteObj == null) return;
            if (card1Image == null) return;
            card1Image.sprite = spriteObj;
            card1Image.SetNativeSize();
        });

        Image card2Image = card2.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "card_" + Pinyin_Const.levelName + "2" }, (objs) =>
        {
            if (objs.Length == 0) return;
            var spriteObj = objs[0] as Sprite;
            if (spriteObj == null) return;
            if (card2Image == null) return;
            card2Image.sprite = spriteObj;
            card2Image.SetNativeSize();
        });
    }

    void ShowCard()
    {
        // Unity reports a destroyed object as null, so a callback that arrives after the panel is
        // gone stops here.
        if (word == null)
        {
            return;
        }
        cardCount += 1;
        if (cardCount == 1)
        {
            card1.GetComponent<ItemAnimation>().Move(ShowCard, 0, 1);
        }
        else
        {
            card2.GetComponent<ItemAnimation>().Move(End, 0, 1);
        }
        // With levelName "b", the first call plays card_b1 and the second plays card_b2, each one
        // second after its card starts moving.
        StartCoroutine(PlayAudio("card_" + Pinyin_Const.levelName + cardCount));
    }

    private void End()
    {
        // Invoked by name, so NextScene must keep that exact name.
        Invoke("NextScene", 1);
    }

    private void NextScene()
    {
        GameObject.Find("RSXLManager").GetComponent<RSXLManager>().Init();
    }

    IEnumerator PlayAudio(string audioPath)
    {
        yield return new WaitForSeconds(1);
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, audioPath, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
    }

}
