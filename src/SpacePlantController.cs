/*
 * Handles one plant spot in a watering and picking scene. addPlant picks one of six plant prefabs
 * at random, loads it asynchronously, parents it here, and caches its StartGO, EndGO and BlingStar
 * children. While the manager's pickCount is below 3, each press moves the kettle to the press
 * point and plays the watering sound. Each release swaps the growth sprite, and the fourth release
 * shows the grown plant and raises pickCount. When the third plant grows, the kettle is destroyed
 * and the pick audio plays. After that, one more release on a grown spot sends its fruit into the
 * box and raises hadPickCount, and the third pick starts the manager's next-scene coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;


public class SpacePlantController : MonoBehaviour,IPointerUpHandler,IPointerDownHandler {
    private GameObject KettleGO;

    GameObject plantGO;
    GameObject startGO;
    GameObject endGO;
    GameObject blingStar;
    float time;
    public Vector3 pointA;
    public Vector3 pointB;
    Vector3 speed;
    public float ShotSpeed = 10f;
    public float g = -10f;
    Vector3 Gravity;
    Vector3 currentAngle;
    float dTime;
    int prefabIdx;
    string prefabName;
    string plantName;
    /// <summary>
    /// Tracks this spot's progress: 1 to 4 are growth stages, 5 means grown, and 6 means picked.
    /// </summary>
    int clickCount = 1;
    List<Transform> goList = new List<Transform>();
    string sourcePath = "outerspacescene/outerspacesource";
    void Start() {

    }
    public void OnPointerUp( PointerEventData data) {
        // pickCount is shared by all spots, so once it reaches 3 no spot grows further and
        // releases switch to picking.
        if (GameObject.Find("BGGO").GetComponent<SpacePlantManager>().pickCount < 3)
        {
            if (clickCount < 4)
            {
                clickCount++;
                // The suffix is the new stage. For example, "cm_0" with clickCount 2 loads
                // "cm_02".
                InitSprite(TownSceneNameManager.GetBundleName(), plantName + clickCount, startGO);
            }
            else if (clickCount == 4)
            {
                clickCount++;
                Destroy(startGO);
                endGO.SetActive(true);
                blingStar.SetActive(true);
                GameObject.Find("BGGO").GetComponent<SpacePlantManager>().pickCount++;
                // Only the release that grows the third plant removes the kettle and plays the
                // pick prompt.
                if(GameObject.Find("BGGO").GetComponent<SpacePlantManager>().pickCount == 3)
                {
                    Destroy(KettleGO);
                    GameObject.Find("BGGO").GetComponent<SpacePlantManager>().PlayAudio("space_plant_pick");
                }
            }
        }
        else if (GameObject.Find("BGGO").GetComponent<SpacePlantManager>().pickCount == 3 && clickCount == 5)
        {
            clickCount++;
            GameObject.Find("PickGO").GetComponent<AudioSource>().Play();
            if (blingStar != null)
            {
                Destroy(blingStar);
            }
            GameObject.Find("BoxGO").transform.Find("BoxCloseGO").gameObject.SetActive(false);
            GameObject.Find("BoxGO").transform.Find("BoxOpenGO").gameObject.SetActive(true);
            // Every child except the two leaf objects is collected and moved into the box.
            foreach (Transform child in endGO.transform)
            {
                if (!child.name.Equals("YeziGO1") && !child.name.Equals("YeziGO2"))
                {
                    goList.Add(child);
                }
            }
            for (int i = 0; i < goList.Count; i++)
            {
                StartCoroutine(moveToBox(goList[i]));
            }
            GameObject.Find("BGGO").GetComponent<SpacePlantManager>().hadPickCount++;
            // The third picked spot starts the scene change.
            if (GameObject.Find("BGGO").GetComponent<SpacePlantManager>().hadPickCount == 3)
            {
                StartCoroutine(GameObject.Find("BGGO").GetComponent<SpacePlantManager>().enterNextScene());
            }
        }
    }
    public void OnPointerDown( PointerEventData data) {
        // Removes the tutorial circle on the first press, if it exists.
        if(GameObject.Find("Circle") != null)
        {
            Destroy(GameObject.Find("Circle"));
        }
        if (GameObject.Find("BGGO").GetComponent<SpacePlantManager>().pickCount < 3)
        {
            GameObject.Find("SashuiGO").GetComponent<AudioSource>().Play();
            KettleGO = GameObject.Find("KettleGO");
            KettleGO.GetComponent<SpaceToolController>().actFunc(2);
            Vector3 pos = Camera.main.ScreenToWorldPoint(data.position);
            // The kettle is placed 3 units right and 1 unit down from the press point.
            KettleGO.transform.position = new Vector3(pos.x + 3.0f, pos.y - 1.0f, 0);
        }
    }

    public void addPlant() {
        // Random.Range(1, 7) gives 1 to 6, one value per plant type.
        prefabIdx = Random.Range(1, 7);
        if (prefabIdx == 1)
        {
            prefabName = "CMGO";
            plantName = "cm_0";
        }
        else if (prefabIdx == 2)
        {
            prefabName = "DJGO";
            plantName = "doujiao_0";
        }
        else if (prefabIdx == 3)
        {
            prefabName = "NGGO";
            plantName = "ng_0";
        }
        else if (prefabIdx == 4)
        {
            prefabName = "PGGO";
            plantName = "pg_0";
        }
        else if (prefabIdx == 5)
        {
            prefabName = "QZGO";
            plantName = "qiezi_0";
        }
        else
        {
            prefabName = "XHSGO";
            plantName = "xhs_0";
        }
        // The prefab loads asynchronously, so startGO, endGO and blingStar stay null until this
        // callback runs.
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(TownSceneNameManager.GetBundleName(), prefabName, (objs) => {
            /// 如果资源数量为 0 或 null ，则跳过
            if (objs.Length == 0) { return; }
            GameObject prefab = objs[0] as GameObject;
            /// 如果缓存下来的资源为 null ，则跳过
            if (prefab == null) { return; }
            /// 当前脚本是否被销毁
            if (this == null) { return; }
            plantGO = Instantiate(prefab);
            // Assigning transform.parent keeps the world position, so the local position and scale
            // are reset afterwards to sit exactly on the spot.
            plantGO.transform.parent = transform;
            plantGO.transform.localPosition = Vector3.zero;
            plantGO.transform.localScale = Vector3.one;
            startGO = plantGO.transform.Find("StartGO").gameObject;
            endGO = plantGO.transform.Find("EndGO").gameObject;
            blingStar = plantGO.transform.Find("BlingStar").gameObject;
        });
    }
    private IEnumerator moveToBox( Transform t)
    {
        Transform tParent = GameObject.Find("BoxGO").transform;
        // The item moves under the box's parent first and only becomes a child of the box on
        // arrival.
        t.SetParent(tParent.parent);
        Vector3 pPos = new Vector3(tParent.position.x, tParent.position.y + 0.5f, tParent.position.z);
        // Only the x distance is tested. The item moves at 15 units per second toward a point 0.5
        // above the box.
        while (Mathf.Abs(t.position.x - pPos.x) > 0.1f)
        {
            t.position = Vector3.MoveTowards(t.position, pPos, Time.deltaTime * 15f);
            yield return null;
        }
        if (Mathf.Abs(t.position.x - pPos.x) < 0.1f)
        {
            t.SetParent(tParent.transform);
            // Arriving items are put under the box and hidden, as if stored inside.
            t.gameObject.SetActive(false);
        }
        yield return null;
    }

    private void InitSprite(string abName, string assetName, GameObject go)
    {
        /// Load Sprite
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, (objs) => {
            /// 如果资源数量为 0 或 null ，则跳过
            if (objs.Length == 0) { return; }
            Sprite sprite = objs[0] as Sprite;
            /// 如果缓存下来的 icon 资源为 null ，则跳过，防止内存崩溃
            if (sprite == null) { return; }
            /// 当前脚本是否被销毁
            if (this == null || go == null) { return; }
            go.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            go.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        });
    }
}
