/*
 * Runs the hook's state cycle. In STOP the object swings back and forth. In SHENCHANG, LineGO
 * stretches by Nonespeed each frame. In SHOUHUI it shrinks until it is short again, and the state
 * becomes XUANZHUAN. catchFuc starts an extension 0.1 s after a press in STOP, and the catch
 * controllers switch the state to SHOUHUI and set Nonespeed. In every state the hook is placed at
 * the line's end each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeaGame : MonoBehaviour
{
    public state GameState = state.STOP;
    public GameObject circleGO1;
    private float rota = 0.3f;
    public int boneCount;
    private bool allBonesCaught;
    public float Nonespeed = 0.005f;
    private GameObject lineGO;
    private GameObject gouziGO;

    private void Start()
    {
        NativeManager.StatisticFunc("SceneStep3", "KaoguScene");
        GameState = state.STOP;
        lineGO = transform.Find("LineGO").gameObject;
        gouziGO = transform.Find("GouziGO").gameObject;
    }

    private void Update()
    {
        if (GameState == state.STOP)
        {
            // Checked every frame while in STOP; audioStep is incremented only once when
            // boneCount reaches 5.
            if (boneCount == 5 && !allBonesCaught)
            {
                allBonesCaught = true;
                Debug.Log("恭喜你全部挖到了~~~~~~~~~~~~~~~~~");
                GameState = state.STOP;
                GameObject.Find("VelvaviaGO").GetComponent<BoneBoatController>().audioStep += 1;
            }
            transform.Rotate(new Vector3(0, 0, rota));
            // eulerAngles.z is read in the range 0–360, so this reverses the swing once the tilt
            // passes 40 degrees to either side (above 40 or below 320).
            if ((transform.eulerAngles.z > 40 && transform.eulerAngles.z < 180)
                || (transform.eulerAngles.z > 180 && transform.eulerAngles.z < 320))
            {
                rota = -rota;
            }
        }
        else if (GameState == state.SHENCHANG)
        {
            // Resetting the speed here means a slower speed set by a catch only lasts for the
            // reel-in that follows it.
            Nonespeed = 0.005f;
            lineGO.transform.localScale = lineGO.transform.localScale + new Vector3(0, Nonespeed, 0);
        }
        else if (GameState == state.SHOUHUI)
        {
            lineGO.transform.localScale = lineGO.transform.localScale - new Vector3(0, Nonespeed, 0);
            if (lineGO.transform.localScale.y < 0.1f)
            {
                // Snaps the line back to its rest scale so each extension starts from the same
                // length.
                lineGO.transform.localScale = new Vector3(2f, 0.1f, 1f);
                transform.Find("ShouhuiGO").GetComponent<AudioSource>().Stop();
                transform.Find("ShenchangGO").GetComponent<AudioSource>().Stop();
                GameState = state.XUANZHUAN;
            }
        }
        gouziGO.transform.position = lineGO.transform.Find("GouziPos").position;
    }

    public void catchFuc()
    {
        circleGO1.SetActive(false);
        if (GameState == state.STOP)
        {
            // circleGO1 is hidden on every press, but only a press in STOP starts an extension,
            // and the state changes 0.1 s later.
            Invoke("changeState", 0.1f);
        }
    }

    public void changeState()
    {
        transform.Find("ShenchangGO").GetComponent<AudioSource>().Play();
        GameState = state.SHENCHANG;
    }
}
