using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Base intro for review scenes: types a sequence of lines, then plays the SZ_Anim ending and calls
/// StartComplete, which subclasses override to begin their game.
/// </summary>
public class SZ_Review : MonoBehaviour {

    public GameObject startAnim;

    public Spine.Unity.SkeletonGraphic startSG;

    public Text text;

    public Button jumpBtn;

    private int textIndex = 0;

    SZAnimInfo[] strArray;

    private bool isJump = false;

    private RectTransform txtRect;

    // Use this for initialization
    public virtual void Start() {
        txtRect = text.GetComponent<RectTransform>();
        jumpBtn.gameObject.SetActive(false);

        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_practice_general");

        // Skipping sets isJump so the typing chain and Wait never run; StartComplete is called
        // here directly instead.
        jumpBtn.onClick.AddListener(() => {
            isJump = true;
            UnitySingleton<SoundManager>.Instance.StopSceneSound();
            startAnim.SetActive(false);
            StartComplete();
        });
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// infoArray must hold at least one entry, since the first line is shown at once.
    /// </summary>
    public void SetStartText(params SZAnimInfo[] infoArray) {
        textIndex = 0;
        strArray = infoArray;
        ShowText(infoArray[textIndex].str, infoArray[textIndex].time, infoArray[textIndex].txtLength);
    }

    private void ShowText(string str, float time, float width) {
        // Each line sets its own text box width from txtLength; the height stays at 90.
        txtRect.sizeDelta = new Vector2(width, 90);
        text.text = string.Empty;

        text.DOText(str, time).OnComplete(() => {
            // A pending tween may still finish after a skip, so this return stops it from typing
            // the next line or starting the ending a second time.
            if (isJump) return;
            textIndex++;
            if (textIndex < strArray.Length) {
                ShowText(strArray[textIndex].str, strArray[textIndex].time, strArray[textIndex].txtLength);
            } else {
                StartCoroutine(Wait());
            }
        });
    }

    public virtual void StartComplete() {

    }

    /// <summary>
    /// Runs after the last line, with a two-second pause before the ending animation.
    /// </summary>
    IEnumerator Wait() {
        yield return new WaitForSeconds(2);

        startAnim.SetActive(false);

        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Anim", (GameObject go) => {
            SZ_AnimPanel panel = go.GetComponent<SZ_AnimPanel>();

            panel.EndSkeleton(() => {
                StartComplete();
            });
        });
    }

    /// <summary>
    /// The asset bundle is unloaded by this object's name, so the object's name must match the
    /// bundle it came from.
    /// </summary>
    private void OnDestroy() {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name);
        Util.ClearMemory();
    }
}
