/*
 * A time-bonus item: on its first click it plays an effect, hides its animated image and reports
 * Time to the handler. When the effect completes, the object is removed through the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;
public class ItemTime : Item
{
    public SkeletonGraphic imageSkeleton;
    public SkeletonGraphic effect;

    public override void OnClickItem()
    {
        base.OnClickItem();

        if (isClick)
        {
            return;
        }
        // Set before reporting, so repeat clicks or an AllBomb sweep cannot award the bonus twice.
        isClick = true;
        effect.gameObject.SetActive(true);
        effect.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
        {
            ObjectPoolManager.Instance.Release(gameObject.name, gameObject);

            var go = ObjectPoolManager.Instance.Get(gameObject.name);
            go.transform.SetParent(null);
            GameObject.DestroyObject(go);
        };
        imageSkeleton.gameObject.SetActive(false);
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
