/*
 * Shows a random egg that pulses and cracks further with each tap. OnClickEgg locks input and
 * plays a tap effect at the pointer, and the effect unlocks input after 0.3 s. Each tap reveals
 * cracks up to the tap count. The tap that equals the crack count schedules ClickEnd, which hides
 * the egg and asks KnowManager to show the word panel.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
public class ClickEggPanel : MonoBehaviour
{
    public List<Sprite> eggSprites = new List<Sprite>();
    public List<GameObject> cracks = new List<GameObject>();
    public Button eggBtn;
    public GameObject eggEffect;

    int eggClickCount = 0;
    bool clickEnabled = true;
    void Start()
    {
        eggBtn.onClick.AddListener(OnClickEgg);
        InitEgg();
        eggBtn.gameObject.GetComponent<ItemAnimation>().Scale(null, 1.1f, 0.4f, -1);
    }

    void InitEgg()
    {
        eggBtn.gameObject.GetComponent<Image>().sprite = eggSprites[UnityEngine.Random.Range(0, eggSprites.Count)];
    }
    public void OnClickEgg()
    {
        if (!clickEnabled)
            return;
        clickEnabled = false;
        eggClickCount++;
        StartCoroutine(ShowEffect());
        // With 3 cracks, tap 1 shows crack 0, tap 2 shows cracks 0–1, and tap 3 shows all of them
        // and ends. Later taps reveal nothing but still play the sound.
        if (eggClickCount < cracks.Count)
        {
            for (int i = 0; i < eggClickCount; i++)
            {
                cracks[i].SetActive(true);
            }
        }
        else if (eggClickCount == cracks.Count)
        {
            for (int i = 0; i < cracks.Count; i++)
            {
                cracks[i].SetActive(true);
            }
            Invoke("ClickEnd", 0.5f);
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
    }
    IEnumerator ShowEffect()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the effect's own z, so only its screen position follows the pointer.
        eggEffect.transform.position = new Vector3(pos.x, pos.y, eggEffect.transform.position.z);
        eggEffect.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        eggEffect.SetActive(false);
        clickEnabled = true;
    }
    void ClickEnd()
    {
        eggBtn.gameObject.SetActive(false);
        GameObject.Find("KnowManger").GetComponent<KnowManager>().ShowWordPanel();
    }
    void Update()
    {
    }

}
