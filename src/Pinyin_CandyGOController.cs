/*
 * Drives one falling candy: Init labels it with a word, picks a random backdrop from itemSprites,
 * loads the word's candy sprite and starts a ten-second linear fall that returns it to ItemsPool
 * at the bottom. When it touches an object whose child Text matches its own name, it plays the
 * basket's right animation, pools itself and reports to Pinyin_CandyManager. Otherwise it bounces
 * aside, plays a wrong sound and animation, then pools itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pinyin_CandyGOController : MonoBehaviour
{
    public Sprite[] itemSprites;

    private Pinyin_CandyManager candyManager;
    void Start()
    {

    }

    public void Init(string goName, GameObject go)
    {
        // The object's name is the candy's identity: OnTriggerEnter2D compares it with the
        // basket's label text.
        gameObject.name = goName;
        candyManager = go.GetComponent<Pinyin_CandyManager>();
        // Random.Range with ints excludes the upper bound, so this picks index 0 to 4 and
        // itemSprites needs at least five entries.
        transform.GetComponent<Image>().sprite = itemSprites[Random.Range(0,5)];
        transform.GetComponent<Image>().SetNativeSize();
        transform.Find("Text").GetComponent<Text>().text = goName;
        // When the candy sprite finishes loading, Move restarts the fall from the current height,
        // so the remaining drop again takes the full ten seconds.
        InitSprite("PYLevel" + AppConst.sec_id, "candy_" + goName, transform.Find("Image").gameObject, () =>
        {
            Move();
        });
        gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        Move();
    }

    private void Move()
    {
        // Kills any running tween on this transform first so a restarted fall does not stack with
        // the earlier one.
        transform.DOKill();
        transform.DOLocalMoveY(-1000, 10).SetEase(Ease.Linear).OnComplete(() =>
        {
            ItemsPool.itemsPoolInstance.DestroyByPos(gameObject);
        });
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Both this line and the check below need a child named Text on the other collider; on the
        // basket that label holds the answer.
        Debug.Log(coll.transform.Find("Text").GetComponent<Text>().text);
        if (gameObject.name.Equals(coll.transform.Find("Text").GetComponent<Text>().text))
        {
            Debug.Log("恭喜你，接对了");
            transform.gameObject.transform.DOPause();
            candyManager.basketSpine.AnimationState.SetAnimation(0, "right", false).Complete += (a) =>
            {
                candyManager.basketSpine.AnimationState.SetAnimation(0, "stand", false);
            };
            ItemsPool.itemsPoolInstance.DestroyByPos(gameObject);
            candyManager.CheckTrueCount();
        }
        else
        {
            transform.gameObject.transform.DOPause();
            // Turning the trigger off keeps a bounced candy from entering this method again while
            // it flies away.
            gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
            // The path goes right 1.5 and up 1, then right another 1.5 and down 2, in half a
            // second, and the candy is pooled when it ends.
            transform.DOPath(new Vector3[]
            {transform.position,
            new Vector3(transform.position.x+1.5f,transform.position.y+1,transform.position.z),
            new Vector3(transform.position.x+3,transform.position.y-1,transform.position.z),
            }, 0.5f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                ItemsPool.itemsPoolInstance.DestroyByPos(gameObject);
            });
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_"+ "wrong" + Random.Range(1,3) }, SoundType.Effect, false, null);
            candyManager.basketSpine.AnimationState.SetAnimation(0, "wrong", false).Complete += (a) =>
            {
                candyManager.basketSpine.AnimationState.SetAnimation(0, "stand", false);
            };
        }
    }

    /// <summary>
    /// The callback runs only after a sprite is applied; an empty result, a non-sprite asset or a
    /// destroyed target ends silently without it.
    /// </summary>
    private void InitSprite(string bundleName, string assetName,GameObject assetGO,System.Action callback)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(bundleName, new string[] { assetName },
            (Object[] objs) =>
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
                if (assetGO == null)
                {
                    return;
                }
                assetGO.GetComponent<Image>().sprite = sprite;
                assetGO.GetComponent<Image>().SetNativeSize();
                assetGO.transform.localScale = Vector3.one;
                if (callback != null)
                {
                    callback();
                }
            });
    }


}
