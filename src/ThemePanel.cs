/*
 * Theme selection screen. Start wires each theme button to open the Scene panel with a one-based
 * id, the return button to go back to the main game, the user button to ask the native layer for
 * the user-centre window, and the sound toggle. The toggle is the inverse of PT_Util.sound_Switch:
 * on means muted. Choosing a theme stores its id in PT_Util.sceneId and replaces this panel with
 * the Scene panel.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThemePanel : MonoBehaviour {

    public List<Button> btnList;
    public Button returnBtn;
    public Button userBtn;
    public Toggle soundToggle;

    private ScenePanel scenePanel;
    private int curIndex;


    // Use this for initialization
    void Start() {
        for (int i = 0; i < btnList.Count; i++) {
            // Copying i into index gives each listener its own value; capturing i directly would
            // make every button pass btnList.Count + 1.
            int index = i + 1;
            btnList[i].onClick.AddListener(delegate { OnClickTheme(index); });
        }
        returnBtn.onClick.AddListener(OnClickReturn);
        userBtn.onClick.AddListener(delegate {
            // The request carries this object's name and "CallBackUserCenter" as the target for
            // the native reply.
            string funcName = "open_native_window";
            string backObj = gameObject.name;
            string backFunc = "CallBackUserCenter";
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic.Add("window_name", "user_center");
            NativeManager.NativeFunc(funcName, backObj, backFunc, paramDic);
        });
        // The toggle is set before its listener is added, so this initial value does not run
        // OnClickSound or replay the click sound.
        if (PT_Util.sound_Switch) {
            soundToggle.isOn = false;
            SoundManager.Instance.PlayBackSound("PTSounds", "background");
        } else {
            soundToggle.isOn = true;
        }
        soundToggle.onValueChanged.AddListener(OnClickSound);
    }

    // Update is called once per frame
    void Update() {

    }

    private void OnClickSound(bool active) {
        SoundManager.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate);
        // Turning the toggle on stops music and clears sound_Switch; turning it off restarts the
        // background track and sets it.
        if (active) {
            SoundManager.Instance.StopBackSound();
            PT_Util.sound_Switch = false;
        } else {
            SoundManager.Instance.PlayBackSound("PTSounds", "background");
            PT_Util.sound_Switch = true;
        }
    }

    private void OnClickTheme(int sceneID) {
        PT_Util.sceneId = sceneID;
        SoundManager.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate);
        PanelManager.Instance.OpenPanel("Scene", (res) => {
            scenePanel = res.GetComponent<ScenePanel>();
            scenePanel.gameObject.SetActive(true);
            scenePanel.SetSceneId(sceneID);
            // This panel is destroyed only inside the open callback, after the Scene panel has its
            // id.
            Destroy(gameObject);
        }, 0, false);
    }

    private void OnClickLeft() {
        SoundManager.Instance.PlaySound("PTSounds", new string[] { "scroll_left_2" }, SoundType.Operate);
        if (curIndex > 0) {
            curIndex--;
        }
        ShowPanel();
    }

    private void OnClickRight() {
        SoundManager.Instance.PlaySound("PTSounds", new string[] { "scroll_right_2" }, SoundType.Operate);
        // curIndex stays between 0 and btnList.Count inclusive, and OnClickGo opens theme curIndex
        // + 1, so curIndex 0 opens theme 1.
        if (curIndex < btnList.Count) {
            curIndex++;
        }
        ShowPanel();
    }

    private void OnClickGo() {
        OnClickTheme(curIndex + 1);
    }

    private void ShowPanel() {
    }

    private void OnClickReturn() {
        // All sounds, background and effects, stop before control goes back to GameType.Main.
        SoundManager.Instance.StopBackSound();
        SoundManager.Instance.StopAllSound();
        GameManager.Instance.Return(GameType.Main);
    }
}
