using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the toothbrush after the rinse: PropMoveController sets handMoveFlag to 0 when the germs
/// are gone, the brush slides in with the hand, the player scrubs each dirty spot for 2 seconds,
/// and once dirtCount spots are clean the brush slides out and the next scene opens after the
/// closing line.
/// </summary>
public class BrushMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// -1 waits for the rinse, 0 slides in, 1 playable, 2 slides out, 3 closing line.
    /// </summary>
    public int handMoveFlag = -1;
    public GameObject handGO;
    public GameObject bgGO;
    public GameObject finger;
    public int dirtCount;
    private int cleanCount;
    private float timer = 2;
    private bool moveContinue;
    private Vector3 vec3;
    private Vector3 pos;
    private Vector3 _position;
    private AudioSource audio;

    void Start()
    {
        audio = bgGO.transform.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (handMoveFlag == 0)
        {
            // Slides in like the rinse tool, until its world x reaches 3.
            if (this.transform.position.x > 3)
            {
                this.transform.Translate(Vector3.left * Time.deltaTime * 15.0f);
                handGO.transform.Translate(Vector3.left * Time.deltaTime * 15.0f);
            }
            else
            {
                handMoveFlag = 1;
                _position = this.transform.localPosition;
                audioPlay("Audio/tooth_shuaya_welcome");
            }
        }
        else if (handMoveFlag == 2)
        {
            if (this.transform.position.x < 19)
            {
                this.transform.Translate(Vector3.right * Time.deltaTime * 15.0f);
                handGO.transform.Translate(Vector3.right * Time.deltaTime * 15.0f);
            }
            else
            {
                handMoveFlag = 3;
                audioPlay("Audio/tooth_shuaya_done");
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (handMoveFlag == 1)
        {
            moveContinue = true;
            finger.GetComponent<FingerMoveController>()._brushFlag = false;
            finger.SetActive(false);
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos = this.transform.GetComponent<RectTransform>().position;
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (moveContinue)
        {
            var w = Camera.main.ScreenToWorldPoint(data.position) - vec3;
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos += w;
            this.transform.GetComponent<RectTransform>().position = pos;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (moveContinue)
        {
            moveContinue = false;
            this.transform.localPosition = _position;
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        timer = 2;
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (!moveContinue)
        {
            return;
        }
        timer -= Time.deltaTime;
        // A spot is clean after 2 seconds of brushing; the last one sends the brush away.
        if (timer < 0)
        {
            timer = 2;
            coll.gameObject.SetActive(false);
            cleanCount++;
            if (cleanCount == dirtCount)
            {
                moveContinue = false;
                this.transform.localPosition = _position;
                handMoveFlag = 2;
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        timer = 2;
    }

    public void audioPlay(string clipname)
    {
        string name = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), name, audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        if (this == null) return;
        if (handMoveFlag == 1)
        {
            // The welcome line has ended: the finger shows the brushing stroke.
            finger.SetActive(true);
            finger.GetComponent<FingerMoveController>().moveReset2();
            finger.GetComponent<FingerMoveController>()._brushFlag = true;
        }
        else if (handMoveFlag == 3)
        {
            handMoveFlag = 4;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownTeethDoctor2", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
    }
}
