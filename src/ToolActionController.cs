/*
 * Animates a tool either back to its slot or into the tool bag. moveBackFlag moves it toward
 * _minPos, then puts it back under _parent at local position _position. moveToBagFlag opens the
 * bag image and runs five steps: two wiggles of about 0.3 s each way at 40 degrees per second,
 * then a move to _bagPos while shrinking. On arrival the tool hides and its check mark in ListImg
 * is shown. closeBagFunc later closes the bag and adds one to ToolChoiceController.toolCount.
 */
using UnityEngine;

public class ToolActionController : MonoBehaviour
{
    public bool moveBackFlag;
    public bool moveToBagFlag;
    public Vector3 _position;
    public Vector3 _minPos;
    public Transform _parent;
    public Vector3 _bagPos;

    private float _alpha;
    private float rotateTime;
    /// <summary>
    /// Steps 1 and 3 rotate forward while rotateTime counts up to 0.3. Steps 2 and 4 rotate back
    /// while it counts down to 0. Step 5 moves the tool to the bag.
    /// </summary>
    private int step = 1;

    // Update is called once per frame
    void Update()
    {
        if (moveBackFlag)
        {
            if (Mathf.Abs(transform.position.x - _minPos.x) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, _minPos, Time.deltaTime * 15);
            }
            else
            {
                moveBackFlag = false;
                transform.SetParent(_parent);
                transform.localPosition = _position;
            }
        }
        if (moveToBagFlag)
        {
            GameObject.Find("BagBox").transform.Find("ToolBagImgOpen").gameObject.SetActive(true);
            GameObject.Find("BagBox").transform.Find("ToolBagImgClose").gameObject.SetActive(false);
            if (step == 1)
            {
                if (rotateTime < 0.3f)
                {
                    rotateTime = rotateTime + Time.deltaTime;
                    Debug.Log("------------" + transform.localRotation.z);
                    // At 40 degrees per second for about 0.3 s, each forward step turns the tool
                    // about 12 degrees, and the following step turns it back.
                    transform.localRotation *= Quaternion.Euler(0, 0, 40 * Time.deltaTime);
                }
                else
                {
                    step = 2;
                    rotateTime = 0.3f;
                }

            }
            else if (step == 2)
            {
                if (rotateTime > 0f)
                {
                    rotateTime = rotateTime - Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, -40 * Time.deltaTime);
                }
                else
                {
                    step = 3;
                    rotateTime = 0f;
                }
            }
            else if (step == 3)
            {
                if (rotateTime < 0.3f)
                {
                    rotateTime = rotateTime + Time.deltaTime;
                    Debug.Log("------------" + transform.localRotation.z);
                    transform.localRotation *= Quaternion.Euler(0, 0, 40 * Time.deltaTime);
                }
                else
                {
                    step = 4;
                    rotateTime = 0.3f;
                }

            }
            else if (step == 4)
            {
                if (rotateTime > 0f)
                {
                    rotateTime = rotateTime - Time.deltaTime;
                    transform.localRotation *= Quaternion.Euler(0, 0, -40 * Time.deltaTime);
                }
                else
                {
                    step = 5;
                    rotateTime = 0f;
                }
            }
            else if (step == 5)
            {
                if (Mathf.Abs(transform.position.x - _bagPos.x) > 0.1f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, _bagPos, Time.deltaTime * 8);
                    if (transform.localScale.x > 0f)
                    {
                        // Shrinks by 0.08 per frame while x is still positive.
                        transform.localScale = transform.localScale - new Vector3(0.08f, 0.08f, 0.08f);
                    }
                }
                else
                {
                    Debug.Log("--------------bag");
                    moveToBagFlag = false;
                    Invoke("closeBagFunc", 0.3f);
                    gameObject.SetActive(false);
                    // ToolChoiceController gives a required tool the same TrueGO name as its list
                    // entry, so this lookup finds the matching list item and shows its check mark.
                    GameObject.Find("ListImg").transform.Find(transform.name).Find("GouGO").gameObject.SetActive(true);
                }
            }
        }
    }

    public void closeBagFunc()
    {
        GameObject.Find("BagBox").transform.Find("ToolBagImgOpen").gameObject.SetActive(false);
        GameObject.Find("BagBox").transform.Find("ToolBagImgClose").gameObject.SetActive(true);
        // ToolChoiceController.Update waits for toolCount to reach 4.
        GameObject.Find("ToolBGImg").GetComponent<ToolChoiceController>().toolCount += 1;
    }
}
