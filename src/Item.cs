/*
 * Base behaviour for items that rise up the screen and report clicks. Update moves the item up by
 * 200 units per second times moveSpeed and removes it once it has risen 2500 units from where
 * Start found it. Subclasses override OnClickItem and OnCreate. The spawner sets moveSpeed and
 * HandlerOnClickItem before calling OnCreate.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class Item : MonoBehaviour {

    public enum ItemType
    {
        Balloon,
        Bomb,
        Time
    }

    public delegate void HandlerClickItem(ItemType itemType);
    public HandlerClickItem HandlerOnClickItem;
    public ItemType itemType;
    protected bool isClick = false;

    public float moveSpeed { get; set; }
    private float y;

	void Start () {
        y = transform.localPosition.y;
        gameObject.GetComponent<Button>().onClick.AddListener(OnClickItem);
	}

	void Update () {
        
        // With moveSpeed 1, the item takes 12.5 seconds to cover 2500 units.
        if(transform.localPosition.y >= (y +2500))
        {
            // The object is passed to the pool's Release under its name; whatever Get then returns
            // for that name is detached and destroyed.
            ObjectPoolManager.Instance.Release(gameObject.name, gameObject);

            var go = ObjectPoolManager.Instance.Get(gameObject.name);
            go.transform.SetParent(null);
            GameObject.DestroyObject(go);
        }
        else
        {
            transform.Translate(Vector3.up * 200 * Time.deltaTime * moveSpeed);
        }
    }

    public virtual void OnClickItem()
    {
        // The base only checks isClick. Subclasses check it again after calling base, since a
        // return here does not stop them.
        if (isClick)
        {
            return;
        }
    }

    public virtual void OnCreate()
    {

    }

    public void Move()
    {
    }
}
