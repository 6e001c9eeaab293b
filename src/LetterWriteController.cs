/*
 * Drives a draggable handle that traces one letter stroke by filling its parent Image. The pickup
 * objects come from the LetterWriteManager's goChildList on the WriteLetterPannel object. Start
 * reparents those pickups under the fill Image so their local positions share the handle's
 * coordinates. OnPointerDown decides whether a press may drag, and OnDrag moves the handle.
 * OnCollisionStay2D saves the last valid position, sets fillAmount from the handle's position and
 * collects pickups. OnCollisionExit2D snaps the handle back when it leaves WriteCollider, and the
 * handle destroys itself once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LetterWriteController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// World-space pointer position from the previous event; OnDrag subtracts it from the new
    /// position to get the step to move by, so it must be set on every press before any drag.
    /// </summary>
    Vector3 fingerPos;//当前手指位置
    Vector3 startPos;//当前对象开始位置
    /// <summary>
    /// Local position saved on each collision frame while touching; OnCollisionExit2D restores it
    /// when the handle slips out of WriteCollider.
    /// </summary>
    Vector3 lastPos; //上一个位置
    /// <summary>
    /// Gates OnDrag and OnCollisionStay2D; set by OnPointerDown, cleared when a press misses the
    /// current fill or the handle leaves WriteCollider.
    /// </summary>
    bool touchEnabled;//当前是否使用该交互组件
    float fillAmount;//被设置的Fill值
    /// <summary>
    /// Empty helper object parented beside the handle, so placing it at a world point and reading
    /// its localPosition converts that point into the fill Image's local space.
    /// </summary>
    GameObject fingerGO;
    /// <summary>
    /// True until the first press, which is accepted without any fill check.
    /// </summary>
    bool isFirst = true;

    void Start()
    {
        startPos = transform.localPosition;
        // Parenting the helper to the same parent as the handle makes its localPosition directly
        // comparable with the fill formulas used below.
        fingerGO = new GameObject();
        fingerGO.transform.parent = transform.parent;
        InitWriteRect();
    }

    /// <summary>
    /// Resets the stroke: empty fill, an invisible WriteCollider sprite whose collider stays
    /// active, fixed collider and rect sizes for the handle, and every pickup moved under the fill
    /// Image.
    /// </summary>
    void InitWriteRect()
    {

        transform.parent.GetComponent<Image>().fillAmount = 0;
        // Alpha 0 hides the sprite without touching its collider, which the collision callbacks
        // still test by name.
        transform.parent.Find("WriteCollider").transform.GetComponent<SpriteRenderer>().color = new Color32(225,225,225,0);
        transform.GetComponent<BoxCollider2D>().size = new Vector2(50,50);
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
        

        for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count; i++)
        {
            // After reparenting, each pickup's localPosition is in the fill Image's space, which
            // the fill-value loops in OnCollisionStay2D rely on.
            GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i].parent = transform.parent;
            Debug.Log(GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i].position);
            Debug.Log(GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i].localPosition);
            Debug.Log(transform.position);
            Debug.Log(transform.localPosition);


        }



    }

    public void OnPointerUp(PointerEventData data)
    {
        
    }
    //手指按下时调动
    public void OnPointerDown(PointerEventData data)
    {
        Debug.Log("----------------write");

        // The manager's startWrite flag is consumed on the first press, so the statistic below is
        // reported once per stroke start, and only outside the scene named YYWriteScene.
        if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().startWrite)
        {
            GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().startWrite = false;

            Scene scene = SceneManager.GetActiveScene();
            if (!scene.name.Equals("YYWriteScene"))
            {
                NativeManager.StatisticFunc("SceneStep4", GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().theLetter);
            }
        }
        // ScreenToWorldPoint keeps the z of the screen position, which is 0 for this Vector2
        // input, so distance from the camera is not taken into account.
        fingerPos = Camera.main.ScreenToWorldPoint(data.position);
        Debug.Log(fingerPos);

        Debug.Log(transform.position);
        Debug.Log(transform.localPosition);
        // Moving the helper to the touch yields the touch in the fill Image's local space through
        // its localPosition.
        fingerGO.transform.position = fingerPos;
        Debug.Log(fingerGO.transform.localPosition);


            //第一次点击时 touchEnable=true
            //之后点击时 根据点击位置计算fillValue 与进度条当前进度一致时才可拖动
            if (isFirst) {
                touchEnabled = true;
                isFirst = false;
            // Runs once, since isFirst is cleared on the line above; later presses fall through to
            // the fill check.
            Destroy(transform.parent.Find("Finger").gameObject);
        }else
            {
            // Converts the touch into the fill value it would represent, using the same formula as
            // the fill method in use, so it can be compared with the current fillAmount.
            float fillCurrent = 0f;
            if (transform.parent.GetComponent<Image>().fillMethod == Image.FillMethod.Vertical)
            {
                float height = transform.parent.GetComponent<RectTransform>().rect.height;

                // Vertical fill counts from the top: with height 400, y = 200 gives 0, y = 100
                // gives (200 - 100) / 400 = 0.25 and y = -200 gives 1.
                fillCurrent = (height / 2 -  fingerGO.transform.localPosition.y) / height;
            }else if (transform.parent.GetComponent<Image>().fillMethod == Image.FillMethod.Horizontal)
            {
                float width = transform.parent.GetComponent<RectTransform>().rect.width;

                // Horizontal fill counts from the left edge: with width 400, x = -200 gives 0 and
                // x = 100 gives (200 + 100) / 400 = 0.75.
                fillCurrent = (width / 2 +  fingerGO.transform.localPosition.x) / width;
            }
            else
            {
                // Any other fill method is treated as radial: the angle is measured from the
                // direction of the left edge's midpoint as seen from the rect's origin.
                Vector3 centerPos = new Vector3(-transform.parent.GetComponent<RectTransform>().rect.width/2, 0, 0);
                fillCurrent = GetAngle(fingerGO.transform.localPosition, centerPos) / 360f;
            }


            Debug.Log(fillCurrent);
            Debug.Log(transform.parent.GetComponent<Image>().fillAmount);
            //当前触摸位置的fillValue与当前进度条的进度值是否一致
            float distance = fillCurrent - transform.parent.GetComponent<Image>().fillAmount;
            Debug.Log(distance);
                //一致 当前滑块移动到点击的位置（同步拖动） touchEnable = true
                if (distance > -0.1f && distance < 0.1f)
                {
                    touchEnabled = true;
                // Keeps the handle's own z so only its x and y follow the touch.
                transform.position = new Vector3(fingerPos.x, fingerPos.y, transform.position.z);
                transform.parent.GetComponent<Image>().fillAmount = fillCurrent;
                    return;
                }

                //不一致 touchEnable = false
                touchEnabled = false;
            }

            
    }

    //每次拖动时执行
    public void OnDrag(PointerEventData data)
    {
        // Moves the handle by the pointer's world-space step rather than snapping it to the
        // pointer, so the offset between finger and handle from the press is kept.
        if (touchEnabled)
        {
            Debug.Log("Drag-------------");
            Vector3 deltaPos = Camera.main.ScreenToWorldPoint(data.position) - fingerPos;
            fingerPos = Camera.main.ScreenToWorldPoint(data.position);
            transform.position += deltaPos;
            // The helper tracks the handle here, not the raw pointer.
            fingerGO.transform.position = transform.position;
            Debug.Log("Drag-------------" + transform.position);
            Debug.Log("Drag-------------" + fingerGO.transform.position);

            // For Radial180 only, a step is undone when the handle's angle runs more than half a
            // turn ahead of the current fill. For example, fill 0.1 and angle 250 give 0.1 - 0.694
            // = -0.594, so the move is reverted.
            if (Image.FillMethod.Radial180 == transform.parent.GetComponent<Image>().fillMethod)
            {
                Vector3 centerPos = new Vector3(-transform.parent.GetComponent<RectTransform>().rect.width / 2, 0, 0);
                float Angle = GetAngle(transform.localPosition, centerPos);
                //当前进度值 - 当前进度对象的Angle
                if (transform.parent.GetComponent<Image>().fillAmount - Angle / 360f <= -0.5f)
                {
                    transform.position -= deltaPos;
                    fingerGO.transform.position = transform.position;
                }
            }

            


        }
        
        
    }
    
    //碰撞
    public void OnCollisionStay2D(Collision2D coll)
    {
        if (touchEnabled)
        {
            // Saved on every stay frame while dragging, so OnCollisionExit2D has the last position
            // that was still in contact.
            lastPos = transform.localPosition;
            // Direct contact with a pickup still listed collects it, independently of the
            // fill-based sweep further down.
            if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Contains(coll.transform))
            {
                
                Debug.Log(coll.transform.name);
                //如果滑动的不是s 直接销毁碰撞体 否则等滑块到1再销毁碰撞体
                if (!GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().theLetter.Equals("S"))
                {
                    Destroy(coll.gameObject.GetComponent<BoxCollider2D>());
                }else if(transform.parent.GetComponent<Image>().fillAmount == 1)
                {
                    Destroy(coll.gameObject.GetComponent<BoxCollider2D>());
                }

                LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");


                // Collecting a pickup always means moving it under WriteLetter, stopping its
                // scaling, starting its rotate and move animations and removing it from
                // goChildList; every branch below repeats these steps.
                coll.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                coll.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                coll.gameObject.GetComponent<GORotateManager>().startAnimation();
                coll.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(coll.transform);

                // For S, once exactly two pickups remain the first stroke is closed at full fill
                // and the handle, with its helper, moves under the sibling Write2 to its StartPos
                // child to draw the second stroke.
                if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().theLetter.Equals("S") && GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count == 2)
                {
                    transform.parent.GetComponent<Image>().fillAmount = 1;
                    Transform block = transform.parent;
                    transform.parent = block.parent.Find("Write2");
                    transform.position = block.parent.Find("Write2").Find("StartPos").position;
                    Debug.Log(transform.parent.name);
                    fingerGO.transform.SetParent(transform.parent);
                    fingerGO.transform.position = transform.position;
                    Debug.Log(fingerGO.transform.parent.name);
                }

                
            }

            // Contact with WriteCollider means the handle is inside the letter area, so the fill
            // follows the handle and every pickup the fill has passed is collected.
            if (coll.gameObject.name.Equals("WriteCollider"))
            {
                if (transform.parent.GetComponent<Image>().fillMethod == Image.FillMethod.Vertical)
                {
                    float height = transform.parent.GetComponent<RectTransform>().rect.height;

                    transform.parent.GetComponent<Image>().fillAmount = (height / 2 - transform.localPosition.y) / height;
                    // A pickup is collected when its own fill value, worked out with the same
                    // formula as the handle's, is below the current fill.
                    for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count; i++)
                    {
                        Transform go = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i];
                        float y = go.localPosition.y;
                        float goFillAmount = (height / 2 - y) / height;
                        Debug.Log(transform.parent.GetComponent<Image>().fillAmount + "--------------goFillAmount-----------" + goFillAmount);
                        if (goFillAmount < transform.parent.GetComponent<Image>().fillAmount)
                        {
                            Destroy(go.gameObject.GetComponent<BoxCollider2D>());

                            LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                            letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");

                            go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                            go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                            go.gameObject.GetComponent<GORotateManager>().startAnimation();
                            go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                            GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);

                            // Removing shifts the next item into slot i, so i is stepped back to
                            // examine that slot again instead of skipping it.
                            i -= 1;
                        }
                    }


                }
                else if (transform.parent.GetComponent<Image>().fillMethod == Image.FillMethod.Horizontal)
                {
                    float width = transform.parent.GetComponent<RectTransform>().rect.width;

                    transform.parent.GetComponent<Image>().fillAmount = (width / 2 + transform.localPosition.x) / width;
                    // Same sweep as the vertical case, using the left-to-right formula for each
                    // pickup's x.
                    for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count; i++)
                    {
                        Transform go = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i];
                        float x = go.localPosition.x;
                        float goFillAmount = (width / 2 + x) / width;
                        Debug.Log(transform.parent.GetComponent<Image>().fillAmount+"--------------goFillAmount-----------" + goFillAmount);
                        if (goFillAmount < transform.parent.GetComponent<Image>().fillAmount)
                        {
                            Debug.Log(transform.parent.GetComponent<Image>().fillAmount + "--------------goFillAmount-----------" + goFillAmount);
                            Debug.Log(go.gameObject.name);
                            Destroy(go.gameObject.GetComponent<BoxCollider2D>());
                            LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                            letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");

                            go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                            go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                            go.gameObject.GetComponent<GORotateManager>().startAnimation();
                            go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                            GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);

                            i -= 1;
                        }
                    }
                }
                else
                {

                    // Radial fill is the handle's angle around the rect origin over 360; for
                    // example, angle 90 gives 0.25 and angle 270 gives 0.75.
                    Vector3 centerPos = new Vector3(-transform.parent.GetComponent<RectTransform>().rect.width / 2, 0, 0);
                    //当前进度值 - 当前进度对象的Angle
                    float Angle = GetAngle(transform.localPosition, centerPos);
                    transform.parent.GetComponent<Image>().fillAmount = Angle / 360f;
                    Debug.Log("---------------------------Angle FillAmout" + transform.parent.GetComponent<Image>().fillAmount);
                    if (!GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().theLetter.Equals("S"))
                    {
                        // For letters other than S each pickup behind the fill is collected, but
                        // its BoxCollider2D is not destroyed here.
                        for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count; i++)
                        {
                            Transform go = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i];
                            float goFillAmount = GetAngle(go.localPosition, centerPos) / 360f;
                            Debug.Log(transform.parent.GetComponent<Image>().fillAmount + "-------非s-------goFillAmount-----------" + goFillAmount);
                            if (goFillAmount < transform.parent.GetComponent<Image>().fillAmount)
                            {
                                LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                                letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");

                                go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                                go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                                go.gameObject.GetComponent<GORotateManager>().startAnimation();
                                go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                                GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);
                                i -= 1;
                            }
                        }
                    }
                    else
                    {
                        // While more than two S pickups remain, the sweep skips the last two,
                        // which belong to the second stroke, and collects the others only once the
                        // fill is exactly 1. The bound Count - 2 is recomputed after each removal.
                        if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count > 2)
                        {
                            for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count - 2; i++)
                            {
                                Transform go = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i];
                                float goFillAmount = GetAngle(go.localPosition, centerPos) / 360f;
                                Debug.Log(transform.parent.GetComponent<Image>().fillAmount + "-------S1-------goFillAmount-----------" + goFillAmount);
                                if (goFillAmount < transform.parent.GetComponent<Image>().fillAmount && transform.parent.GetComponent<Image>().fillAmount == 1)
                                {
                                    LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                                    letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");


                                    go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                                    go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                                    go.gameObject.GetComponent<GORotateManager>().startAnimation();
                                    go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                                    GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);
                                    i -= 1;
                                }
                            }
                        }
                        else
                        {
                            // Two or fewer pickups left means the S handle is on its second
                            // stroke.
                            Debug.LogError("S 第二笔");
                            for (int i = 0; i < GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count; i++)
                            {
                                Transform go = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList[i];
                                float goFillAmount = GetAngle(go.localPosition, centerPos) / 360f;
                                Debug.Log(transform.parent.GetComponent<Image>().fillAmount + "-------S2-------goFillAmount-----------" + goFillAmount);
                                // Pickups behind the fill are collected while more than one
                                // remains; the last one needs the fill to exceed 0.9, handled in
                                // the branch below.
                                if (goFillAmount < transform.parent.GetComponent<Image>().fillAmount && GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count > 1)
                                {
                                    Destroy(go.gameObject.GetComponent<BoxCollider2D>());
                                    LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                                    letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");


                                    go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                                    go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                                    go.gameObject.GetComponent<GORotateManager>().startAnimation();
                                    go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                                    GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);
                                    i -= 1;
                                }else if(GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count == 1)
                                {
                                    if (transform.parent.GetComponent<Image>().fillAmount > 0.9f)
                                    {
                                        Destroy(go.gameObject.GetComponent<BoxCollider2D>());
                                        LetterWriteManager letterWriteManager = GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>();
                                        letterWriteManager.PlayAudio(letterWriteManager.theLetter, "audio_" + letterWriteManager.theLetter + "_pron");


                                        go.transform.parent = GameObject.Find("WriteLetterPannel").transform.Find("WriteLetter");
                                        go.gameObject.GetComponent<GOScaleManager>().scaleEnabled = false;
                                        go.gameObject.GetComponent<GORotateManager>().startAnimation();
                                        go.gameObject.GetComponent<GOMoveManager>().startAnimation(null);
                                        GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Remove(go.transform);
                                        i -= 1;

                                    }
                                }

                            }

                        }
                    }


                }
            }

           


            // An empty list ends the stroke: dragging stops, the fill is forced to 1, the
            // letter-area collider and the handle's own collider are removed, and the handle is
            // shrunk to zero before being destroyed.
            if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count == 0)
            {
                touchEnabled = false;
                transform.parent.GetComponent<Image>().fillAmount = 1;
                Destroy(transform.parent.Find("WriteCollider").gameObject);
                Destroy(transform.GetComponent<BoxCollider2D>());
                transform.localScale = Vector3.zero;
                Debug.Log("删除当前滑块");
                Destroy(gameObject);
            }

        }
    }

    //离开碰撞体时执行
    public void OnCollisionExit2D(Collision2D coll)
    {
        //先判断是写字区域的碰撞体，如果是搜索进度条对象
        if (coll.gameObject.name.Equals("WriteCollider"))
        {
            Debug.Log("在字母区域外了");
            // Leaving the letter area ends the drag and puts the handle back at the last position
            // saved while it was still in contact.
            touchEnabled = false;
            transform.localPosition = lastPos;
            // If every pickup is already collected, the stroke finishes as in OnCollisionStay2D
            // and the manager's nextLine is then called.
            if (GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().goChildList.Count == 0)
            {
                touchEnabled = false;
                transform.parent.GetComponent<Image>().fillAmount = 1;
                Destroy(transform.parent.Find("WriteCollider").gameObject);
                Destroy(transform.GetComponent<BoxCollider2D>());
                transform.localScale = Vector3.zero;
                GameObject.Find("WriteLetterPannel").GetComponent<LetterWriteManager>().nextLine();
                Debug.Log("删除当前滑块");
                Destroy(gameObject);
            }
            else
            {
                // Otherwise the fill is recomputed from the restored position with the formula for
                // the current fill method, so the bar matches where the handle was put back.
                if(transform.parent.GetComponent<Image>().fillMethod==Image.FillMethod.Vertical)
                {
                    float height = transform.parent.GetComponent<RectTransform>().rect.height;
                    transform.parent.GetComponent<Image>().fillAmount = (height / 2 - transform.localPosition.y)/ height;
                }
                else if (transform.parent.GetComponent<Image>().fillMethod == Image.FillMethod.Horizontal)
                {
                    float width = transform.parent.GetComponent<RectTransform>().rect.width;
                    transform.parent.GetComponent<Image>().fillAmount = (width / 2 + transform.localPosition.x) / width;
                }
                else
                {
                    Vector3 centerPos = new Vector3(-transform.parent.GetComponent<RectTransform>().rect.width / 2, 0, 0);
                    //当前进度值 - 当前进度对象的Angle
                    float Angle = GetAngle(transform.localPosition, centerPos);
                    transform.parent.GetComponent<Image>().fillAmount = Angle / 360f;
                   
                        
                }
            }
            
        }
    }

    //执行销毁物件
    void destroySelf(bool _destroyEnabled)
    {
            Debug.Log("----------删除小物件---------");
        
    }

    /// <summary>
    /// Returns the angle from 0 to 360 that the vector _from makes with the vector _to, both taken
    /// from the origin. Vector2.Angle gives only 0 to 180, so the result is mirrored when _to lies
    /// above _from. With _to = (-200, 0): _from = (0, 200) gives 90, and _from = (0, -200) gives
    /// 360 - 90 = 270.
    /// </summary>
    float GetAngle(Vector3 _from, Vector3 _to)
    {
        float angle = Vector2.Angle(_from, _to);
        if (_to.y > _from.y)
        {
            angle = 360 - angle;
        }
        return angle;


    }




}
