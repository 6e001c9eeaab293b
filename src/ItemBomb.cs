/*
 * A bomb item: the first click plays its effect, hides its image and reports Bomb to the handler.
 * The object is removed through the pool when the effect ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;
public class ItemBomb : Item {
    public Image image;
    public SkeletonGraphic effect;
    public override void OnClickItem()
    {
        base.OnClickItem();

        if(isClick)
        {
            return;
        }
        // Marked before reporting, because the handler's AllBomb calls OnClickItem on this bomb
        // too and must find it already used.
        isClick = true;
        effect.gameObject.SetActive(true);
        effect.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
        {
            ObjectPoolManager.Instance.Release(gameObject.name, gameObject);

            var go = ObjectPoolManager.Instance.Get(gameObject.name);
            go.transform.SetParent(null);
            GameObject.DestroyObject(go);
        };
        image.gameObject.SetActive(false);
        if (HandlerOnClickItem != null)
        {
            HandlerOnClickItem(itemType);
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        Move();
    }
}
