/*
 * Runs the dressing screen: it fills two scrolling lists with three clothes and three caps each,
 * scrolls them a page at a time on button presses, and handles the home button. Start builds both
 * lists through addCloth and addCap, which call InitCloth to load and place each item
 * asynchronously. BtnClick changes the page and sets a direction flag, and Update slides the
 * content until it reaches that page. A coroutine sends statistics three seconds after start and
 * then changes what the home button reports, and AppConst.sec_id decides which item in each list
 * belongs to the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class FittingBtnManager : MonoBehaviour
{
    /// <summary>
    /// Shared counter, reset to 0 in Start here and by every pointer event in ClothMoveController.
    /// </summary>
    public static float waitTimer;

    public GameObject clothContent;

    public GameObject capContent;

    /// <summary>
    /// Direction flags read by Update; BtnClick sets at most one of each pair, and each flag clears
    /// itself once its page is reached.
    /// </summary>
    bool clothUpFlag = false;

    bool clothDownFlag = false;

    bool capUpFlag = false;

    bool capDownFlag = false;

    /// <summary>
    /// Pools of item ids 1 to 7 from which addCloth and addCap draw without repeats.
    /// </summary>
    List<int> randomCloth = new List<int>();

    List<int> randomCap = new List<int>();

    /// <summary>
    /// Local y of clothContent at start; page n sits at contentBenginY + (n - 1) * contentOffsetY
    /// for both lists.
    /// </summary>
    float contentBenginY;

    /// <summary>
    /// Page height; it is 864 only until Start replaces it with the height of clothContent's parent
    /// rect.
    /// </summary>
    private float contentOffsetY = 864;

    /// <summary>
    /// Scroll speed, multiplied by Time.deltaTime before Translate.
    /// </summary>
    private float mSpeed = 20f;

    int page = 1;

    int pageCount ;

    int page2 = 1;

    int pageCount2 ;

    /// <summary>
    /// Turns true after the three-second coroutine and selects "progress2" instead of "progress1"
    /// in the home button statistic.
    /// </summary>
    bool sceneStepFlag = false;

    // Use this for initialization
    void Start()
    {
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownfitting", "i_room_bkg", 1f, true);

        StartCoroutine(waitForCallUM());

        waitTimer = 0;

        contentBenginY = clothContent.transform.localPosition.y;

        contentOffsetY = clothContent.transform.parent.GetComponent<RectTransform>().rect.height;
        Debug.Log("----------:" + contentBenginY);

        page = 1;

        // CeilToInt(30 / 13.0f) = CeilToInt(2.31) = 3, so each list has pages 1 to 3.
        pageCount = Mathf.CeilToInt(30/13.0f);

        page2 = 1;

        pageCount2 = Mathf.CeilToInt(30 / 13.0f);

        for (int i = 1; i < 8; i++)
        {
            randomCloth.Add(i);
            randomCap.Add(i);
        }

        addCloth();
        addCap();
    }

    // Update is called once per frame
    void Update()
    {
        if (clothUpFlag)
        {
            // After a page decrease the target y is lower, so the content moves down until it is
            // within 0.5 units of it and is then snapped exactly onto the target to remove
            // overshoot.
            if (clothContent.transform.localPosition.y > contentBenginY + (page - 1) * contentOffsetY + 0.5f)
            {
                clothContent.transform.Translate(Vector3.down * Time.deltaTime * mSpeed);
            }
            else
            {

                clothUpFlag = false;
                clothContent.transform.localPosition = new Vector3(clothContent.transform.localPosition.x,
                                contentBenginY + (page - 1) * contentOffsetY,
                                clothContent.transform.localPosition.z);
            }
        }

        if (clothDownFlag)
        {
            // Mirror of the branch above: after a page increase the target is higher, for example
            // page 2 with a page height of 864 gives contentBenginY + 864.
            if (clothContent.transform.localPosition.y < contentBenginY + (page -1) * contentOffsetY - 0.5f)
            {
                clothContent.transform.Translate(Vector3.up * Time.deltaTime * mSpeed);
            }
            else
            {
                clothDownFlag = false;
                Debug.Log("contentBenginY+(page - 1) * contentOffsetY:" + contentBenginY + (page - 1) * contentOffsetY);
                clothContent.transform.localPosition = new Vector3(clothContent.transform.localPosition.x,
                                contentBenginY + (page - 1) * contentOffsetY,
                                clothContent.transform.localPosition.z);
            }
        }


        // The cap list uses the same start y and page height as the cloth list, with its own
        // counter page2.
        if (capUpFlag)
        {
            if (capContent.transform.localPosition.y > contentBenginY + (page2 - 1) * contentOffsetY + 0.5f)
            {
                capContent.transform.Translate(Vector3.down * Time.deltaTime * mSpeed);
            }
            else
            {

                capUpFlag = false;
                capContent.transform.localPosition = new Vector3(capContent.transform.localPosition.x,
                                contentBenginY + (page2 - 1) * contentOffsetY,
                                capContent.transform.localPosition.z);
            }
        }

        if (capDownFlag)
        {
            if (capContent.transform.localPosition.y < contentBenginY + (page2 - 1) * contentOffsetY - 0.5f)
            {
                capContent.transform.Translate(Vector3.up * Time.deltaTime * mSpeed);
            }
            else
            {
                capDownFlag = false;
                capContent.transform.localPosition = new Vector3(capContent.transform.localPosition.x,
                                contentBenginY + (page2 - 1) * contentOffsetY,
                                capContent.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 按钮点击触发器
    /// </summary>
    public void BtnClick(string idx)
    {
        // idx is the command string from the button; a string matching none of these does nothing.
        if (idx == "home")
        {
            Debug.Log("回到主界面");

            if(sceneStepFlag)
            {
                NativeManager.StatisticFunc("BackClick", "progress2");
            }
            else
            {
                NativeManager.StatisticFunc("BackClick", "progress1");
            }

            // The loading image is hidden only from the callback passed to OpenScene.
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false);
            });
        }
        else if (idx == "clothUp")
        {
            Debug.Log("clothUp"+clothContent.transform.position.y);
            // Page changes stay within 1 to pageCount, and setting one direction flag clears the
            // other, so a reversed press takes over in the middle of a scroll.
            if (page > 1)
            {
                page--;
                clothUpFlag = true;
                clothDownFlag = false;
            }
        }
        else if (idx == "clothDown")
        {
            Debug.Log("clothDown"+clothContent.transform.position.y);
            if (page < pageCount)
            {
                page++;

                clothDownFlag = true;
                clothUpFlag = false;
            }

        }
        else if (idx == "capUp")
        {
            Debug.Log("capUp");
            if (page2 > 1)
            {
                page2--;
                capUpFlag = true;
                capDownFlag = false;
            }
        }
        else if (idx == "capDown")
        {
            Debug.Log("CapDown");
            if (page2 < pageCount2)
            {
                page2++;

                capUpFlag = false;
                capDownFlag = true;
            }

        }

    }

    public void addCloth()
    {
        // Random.Range with int arguments excludes the maximum, so the slot for the scene's own
        // item is 1, 2 or 3.
        int _randomInt = UnityEngine.Random.Range(1, 4);

        // The scene's own id leaves the pool so it cannot appear twice; with sec_id 4 and slot 2,
        // ClothGO4 goes to slot 2 and two different ids from {1, 2, 3, 5, 6, 7} fill slots 1 and
        // 3.
        randomCloth.Remove(AppConst.sec_id);

        for (int i = 1; i < 4; i++)
        {
            if (i == _randomInt)
            {
                string spriteRes = "cloth_0"+ AppConst.sec_id;
                // Slots are 258 units apart, at y = -129.5, -387.5 and -645.5 for slots 1 to 3;
                // the sprite name is "cloth_0" followed by the id, such as "cloth_04".
                InitCloth("restownfitting", "ClothGO", clothContent.transform, new Vector3(142.5f, -129.5f - 258 * (i - 1), 0), Vector3.one, "IMGGO" + i, i, "ClothGO"+ AppConst.sec_id, new Vector3(0.9f, 0.9f, 0.9f), spriteRes);

            }
            else
            {

                int _index = UnityEngine.Random.Range(0, randomCloth.Count);
                int clothInt = randomCloth[_index];
                // Removing the drawn id keeps the two filler items different.
                randomCloth.Remove(clothInt);

                string spriteRes = "cloth_0" + clothInt;

                InitCloth("restownfitting", "ClothGO", clothContent.transform, new Vector3(142.5f, -129.5f - 258 * (i - 1), 0), Vector3.one, "IMGGO" + i, i, "ClothGO" + clothInt, new Vector3(0.9f, 0.9f, 0.9f), spriteRes);

            }
        }
    }

    /// <summary>
    /// Builds one list item through three chained asynchronous loads: the prefab, then the sprite
    /// for the Image on its "Cloth" child, then the same sprite for the SpriteRenderer on that
    /// child's "cloth" child. The item is created at scale zero and only given goLocalScale after
    /// the last load succeeds, so a stage that fails leaves it invisible. Each stage stops if this
    /// component was destroyed meanwhile.
    /// </summary>
    private void InitCloth(string abName, string assetName, Transform parentTran, Vector3 goLocalPos,Vector3 goLocalScale, string goName, int goIndex, string imageName, Vector3 imageLocalScale, string spriteRes)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;

            }
            GameObject prefab = objs[0] as GameObject;

            if (prefab == null)
            {
                return;

            }
            if (this == null)
            {
                return;

            }

            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.transform.SetParent(parentTran);
            go.transform.localPosition = goLocalPos;
            go.transform.localScale = Vector3.zero;
            // The outer object gets the slot name (IMGGO1 to IMGGO3), while the "Cloth" child is
            // renamed to the item name such as ClothGO4 or CapGO4, the form ClothMoveController
            // compares against.
            go.name = goName;

            Transform t_obj_c = go.transform.Find("Cloth");

            t_obj_c.name = imageName;

            t_obj_c.transform.localScale = imageLocalScale;

            UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { spriteRes }, (UnityEngine.Object[] imageObjs) =>
            {
                if (imageObjs.Length == 0)
                {
                    return;

                }

                Sprite sprite = imageObjs[0] as Sprite;

                if (sprite == null)
                {
                    return;

                }
                if (this == null)
                {
                    return;

                }

                t_obj_c.GetComponent<Image>().sprite= sprite;

                t_obj_c.GetComponent<Image>().SetNativeSize();

                // Looked up after the Image is set and captured for the next callback.
                Transform _finalObj = t_obj_c.transform.Find("cloth");

                UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { spriteRes }, (UnityEngine.Object[] spriteObjs) =>
                {

                    if (spriteObjs.Length == 0)
                    {
                        return;

                    }

                    Sprite _sprite = spriteObjs[0] as Sprite;

                    if (_sprite == null)
                    {
                        return;

                    }
                    if (this == null)
                    {
                        return;

                    }

                    _finalObj.GetComponent<SpriteRenderer>().sprite = _sprite;

                    go.transform.localScale = goLocalScale;
                });
            });
        });
    }

    /// <summary>
    /// Same scheme as addCloth for the cap list, with CapGO names, "cap_0" sprite names and images
    /// left at scale one.
    /// </summary>
    public void addCap()
    {
        int _randomInt = UnityEngine.Random.Range(1, 4);

        randomCap.Remove(AppConst.sec_id);

        for (int i = 1; i < 4; i++)
        {
            if (i == _randomInt)
            {
                string spriteRes = "cap_0" + AppConst.sec_id;
                InitCloth("restownfitting", "ClothGO", capContent.transform, new Vector3(142.5f, -129.5f - 258 * (i - 1), 0), Vector3.one, "IMGGO" + i, i, "CapGO" + AppConst.sec_id, Vector3.one, spriteRes);

            }
            else
            {

                int _index = UnityEngine.Random.Range(0, randomCap.Count);
                int capInt = randomCap[_index];
                randomCap.Remove(capInt);

                string spriteRes = "";

                spriteRes = "cap_0"+capInt;

                InitCloth("restownfitting", "ClothGO", capContent.transform, new Vector3(142.5f, -129.5f - 258 * (i - 1), 0), Vector3.one, "IMGGO" + i, i, "CapGO" + capInt, Vector3.one, spriteRes);

            }
        }
    }

    /// <summary>
    /// Waits three seconds, then marks the scene step and sends two statistics: a scene name
    /// derived from sec_id, where any id other than 1 to 6 reports "KaoguScene", and an event
    /// carrying sec_id and item_id as strings plus the trial value.
    /// </summary>
    private IEnumerator waitForCallUM()
    {
        yield return new WaitForSeconds(3);

        sceneStepFlag = true;

        string _sceneStepStr = "";

        if (AppConst.sec_id == 2)
        {
            _sceneStepStr = "CookScene";
        }

        else if (AppConst.sec_id == 6)
        {
            _sceneStepStr = "TeethScene";
        }

        else if (AppConst.sec_id == 4)
        {
            _sceneStepStr = "FireScene";
        }

        else if (AppConst.sec_id == 3)
        {
            _sceneStepStr = "CakeScene";
        }

        else if (AppConst.sec_id == 5)
        {
            _sceneStepStr = "PoliceScene";
        }

        else if (AppConst.sec_id == 1)
        {
            _sceneStepStr = "SupermarketScene";
        }

        else
        {
            _sceneStepStr = "KaoguScene";
        }
        
        NativeManager.StatisticFunc("SceneStep2", _sceneStepStr);

        JsonData _data = new JsonData();
        _data["sec_id"] = AppConst.sec_id.ToString();
        _data["item_id"] = AppConst.item_id.ToString();
        _data["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s1", _data);

    }

}
