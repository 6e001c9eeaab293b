/*
 * Drives a tool that the user drags onto six targets, with handGO bringing it in and taking it
 * away. handMoveFlag is the phase: 0 waits 4 seconds, 1 slides the tool and hand left, 2 allows
 * dragging, and 3 carries both off to the right. The pointer handlers move the tool by pointer
 * deltas and send it back toward minPos on release. The collision handlers time each contact and
 * call the target's GreenFlyController. After six clears the tool is destroyed and brushGO's
 * controller takes over.
 */
using Garrovan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PropMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Vector3 vec3;
    private Vector3 pos;
    private Vector3 _position;
    private Transform _parent;
    /// <summary>
    /// Number of targets cleared; reaching 6 starts the exit sequence.
    /// </summary>
    private int chongCount;
    private int handMoveFlag;
    private bool moveFlag;
    private bool moveContinue;
    private bool putFlag;
    /// <summary>
    /// World position where the slide-in stopped; a released drag moves back toward it.
    /// </summary>
    private Vector3 minPos;
    private bool showFinger;
    public GameObject brushGO;
    public GameObject upGO;
    public GameObject downGO;
    public GameObject handGO;
    public GameObject bgGO;
    public GameObject enableTouch;
    public GameObject finger;
    private AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        // timer is shared: it first counts this 4 second delay, then the contact time in the
        // collision handlers.
        timer = 4;
        chongCount = 0;
        handMoveFlag = 0;
        moveFlag = false;
        moveContinue = false;
        putFlag = false;
        showFinger = true;
        audio = bgGO.transform.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (handMoveFlag == 0)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                handMoveFlag = 1;
                timer = 2;
            }
        }

        if (handMoveFlag == 1)
        {
            // Both objects move left at 15 units per second until the tool's world x reaches 3.
            if (this.transform.position.x > 3)
            {
                this.transform.Translate(Vector3.left * Time.deltaTime * 15.0f);
                handGO.transform.Translate(Vector3.left * Time.deltaTime * 15.0f);
                Debug.Log(handGO.transform.position.x);
            }
            else
            {
                minPos = this.transform.position;
                moveFlag = true;
                handMoveFlag = 2;
                audioPlay("Audio/tooth_xiya_welcome_2");
            }
        }
        // Shows the finger hint once, only before any target is cleared and after the welcome clip
        // has finished.
        if(chongCount == 0 && handMoveFlag == 2 && showFinger && !audio.isPlaying)
        {
            showFinger = false;
            enableTouch.SetActive(false);
            finger.SetActive(true);
            finger.GetComponent<FingerMoveController>().moveReset();
            finger.GetComponent<FingerMoveController>()._moveFlag = true;
        }
        if (chongCount == 6)
        {
            if (handMoveFlag == 2)
            {
                moveFlag = false;
                moveContinue = false;
                // Returns the tool to the parent and local position recorded at the last pointer
                // down.
                this.transform.SetParent(_parent);
                this.transform.localPosition = _position;
                if (handGO.transform.position.x > 7.8f)
                {
                    handGO.transform.Translate(Vector3.left * Time.deltaTime * 15.0f);
                }
                else
                {
                    handMoveFlag = 3;
                }
            }
            else if (handMoveFlag == 3)
            {
                if (this.transform.position.x < 19)
                {
                    this.transform.Translate(Vector3.right * Time.deltaTime * 15.0f);
                    handGO.transform.Translate(Vector3.right * Time.deltaTime * 15.0f);
                    Debug.Log(handGO.transform.position.x);
                }
                else
                {
                    // Hands control to brushGO by resetting its handMoveFlag to 0, and shows the
                    // up and down objects.
                    Destroy(this.gameObject);
                    brushGO.GetComponent<BrushMoveController>().handMoveFlag = 0;
                    upGO.SetActive(true);
                    downGO.SetActive(true);
                }
            }
        }
        // While dragging is enabled, the hand withdraws to the right until its x reaches 15.
        if (moveFlag)
        {
            if (handGO.transform.position.x < 15)
            {
                handGO.transform.Translate(Vector3.right * Time.deltaTime * 15.0f);
            }
        }

        if (putFlag)
        {
            // Stops once the local x is within 0.1 of the x recorded at pointer down, so this
            // check, not arrival at minPos, ends the return.
            if (Mathf.Abs(this.transform.localPosition.x - _position.x) > 0.1f)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, minPos, Time.deltaTime * 12.0f);
            }
            else
            {
                putFlag = false;
            }
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (moveContinue)
        {
            putFlag = true;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (moveFlag)
        {
            moveContinue = true;
            putFlag = false;
            finger.SetActive(false);

            // vec3 keeps the last pointer world point, and OnDrag adds each difference to pos.
            // This keeps the tool's offset from the pointer instead of making it jump to the
            // pointer.
            vec3 = Camera.main.ScreenToWorldPoint(data.position);

            Vector3 worldPos = Camera.main.ScreenToWorldPoint(data.position);

            Debug.Log("-------------" + worldPos.x + "," + worldPos.y);
            Debug.Log("+++++++++++++" + this.transform.position.x + "," + this.transform.position.y);

            pos = this.transform.GetComponent<RectTransform>().position;
            _position = this.transform.localPosition;
            _parent = this.transform.parent;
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
    private float timer = 2;
    public void OnCollisionEnter2D(Collision2D coll)
    {
        // Each new contact restarts the 2 second countdown and shows the water effect.
        timer = 2;
        this.transform.Find("WaterGO").gameObject.SetActive(true);
        coll.gameObject.GetComponent<GreenFlyController>().act2Func();
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        // The contact must outlast 2 seconds of accumulated deltaTime. Then the target loses its
        // BoxCollider2D so it stops colliding, and the clear is counted.
        if (timer < 0)
        {
            timer = 2;
            Destroy(coll.gameObject.GetComponent<BoxCollider2D>());
            coll.gameObject.GetComponent<GreenFlyController>().act3Func();
            this.transform.Find("DieGO").GetComponent<AudioSource>().Play();
            this.transform.Find("WaterGO").gameObject.SetActive(false);
            // The sixth clear is delayed: waitFunc raises the count to 6 after 1.5 seconds, before
            // the exit sequence starts.
            if(chongCount == 5)
            {
                Invoke("waitFunc", 1.5f);
                
            }
            else
            {
                chongCount++;
            }
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        // A target left before the countdown ran out gets act1Func, and the countdown restarts.
        if(timer > 0)
        {
            timer = 2;
            coll.gameObject.GetComponent<GreenFlyController>().act1Func();
            this.transform.Find("WaterGO").gameObject.SetActive(false);
        }
    }

    public void waitFunc()
    {
        chongCount++;
        enableTouch.SetActive(true);
        audioPlay("Audio/tooth_xiya_done");
    }

    public void audioPlay(string clipname)
    {
        
        // Keeps only the part after the last '/', so "Audio/tooth_xiya_done" becomes
        // "tooth_xiya_done". With no '/', the index is -1 + 1 = 0 and the whole string is used.
        string name = clipname.Substring(clipname.LastIndexOf("/")+ 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), name, audio, null);
    }
}
