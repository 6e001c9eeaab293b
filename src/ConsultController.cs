/*
 * Shows a sign image chosen by AppConst.sec_id and keeps it bobbing up and down around its
 * starting position. Start picks the sprite name and loads it asynchronously into the Image, while
 * Update moves the object every frame.
 */
using UnityEngine;

using UnityEngine.UI;

public class ConsultController : MonoBehaviour
{

    private Vector3 _pos;

    private float _length;

    /// <summary>
    /// True while moving up; it flips at each end of the range from -0.1 to 0.1.
    /// </summary>
    bool upOrdown;

    void Start()
    {
        _pos = transform.position;
        _length = 0;
        upOrdown = true;

        string spriteName = "";

        // Ids 1 to 7 each map to one sprite in the "restownfitting" bundle.
        if(AppConst.sec_id==5)
        {
            spriteName = "biaozhi_jingcha";
        }
        else if(AppConst.sec_id==4)
        {
            spriteName = "biaozhi_xiaofangyuan";
        }
        else if (AppConst.sec_id == 3)
        {
            spriteName = "biaozhi_gaodianshi";
        }
        else if (AppConst.sec_id == 1)
        {
            spriteName = "biaozhi_chaoshi";
        }
        else if (AppConst.sec_id == 6)
        {
            spriteName = "biaozhi_yisheng";
        }
        else if (AppConst.sec_id == 2)
        {
            spriteName = "biaozhi_chushi";
        }
        else if (AppConst.sec_id == 7) {
            spriteName = "biaozhi_konglongkaogu";
        }

        InitSprite("restownfitting", spriteName, gameObject);
    }

    private void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;

            }
            Sprite sprite = objs[0] as Sprite;

            if (sprite == null)
            {
                return;

            }
            // The load finishes later, so the component may already be destroyed; Unity's == null
            // catches that.
            if (this == null)
            {
                return;

            }

            go.GetComponent<Image>().sprite = sprite;

            // SetNativeSize resizes the Image to the sprite's pixel size, so signs of different
            // sizes need no layout change.
            go.GetComponent<Image>().SetNativeSize();
        });
    }



    void Update()
    {
        // The step is a fixed 0.001 per frame and is not scaled by time, so the speed depends on
        // frame rate: from 0 it takes about 100 frames to reach 0.1, then about 200 to reach -0.1;
        // on the turning frame only the direction flips.
        if (upOrdown)
        {
            _length = _length + 0.001f;
            if (_length < 0.1)
            {
                transform.position = new Vector3(_pos.x,
                                              _pos.y + _length,
                                              _pos.z);
            }
            else
            {
                upOrdown = false;
            }
        }
        else
        {

            _length = _length - 0.001f;
            if (_length > -0.1)
            {
                transform.position = new Vector3(_pos.x,
                                              _pos.y + _length,
                                              _pos.z);
            }
            else
            {
                upOrdown = true;
            }

        }
    }

}
