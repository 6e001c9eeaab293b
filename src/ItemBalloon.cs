/*
 * A balloon item that pulses in size while rising. On its first click it plays a pop effect and a
 * numbered sound, then reports its type; the object is removed through the pool once the effect
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class ItemBalloon : Item {
    public List<Sprite> imageList;
    public Image image;
    public SkeletonGraphic effect;
    private int num = 0;
    public override void OnClickItem()
    {
        base.OnClickItem();

        if (isClick)
        {
            return;
        }
        // Set before reporting, so repeat clicks and a later AllBomb pass skip this balloon.
        isClick = true;
        effect.gameObject.SetActive(true);
        effect.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
        {
            ObjectPoolManager.Instance.Release(gameObject.name, gameObject);
            
            var go = ObjectPoolManager.Instance.Get(gameObject.name);
            go.transform.SetParent(null);
            GameObject.DestroyObject(go);
        };
        // The sound name is the number picked in OnCreate, 1 to 10.
        SoundManager.Instance.PlaySceneSound(num.ToString(),null);
        image.gameObject.SetActive(false);
        if(HandlerOnClickItem!=null)
        {
            HandlerOnClickItem(itemType);
        }
    }

    public override void OnCreate()
    {
        base.OnCreate();
        // Range(0, 10) gives 0 to 9, so imageList needs ten sprites; index 4 gives sound 5.
        var radom = UnityEngine.Random.Range(0, 10);
        image.sprite = imageList[radom];
        image.SetNativeSize();
        BalloonScale();

        num = radom+1;
        Move();
    }

    private void BalloonScale()
    {
        // Scales to 0.9 over a second and back over a second, repeating through recursion for as
        // long as the tweens run.
        image.transform.DOScale(new Vector3(0.9f, 0.9f, 0), 1f).OnComplete(() => {
            image.transform.DOScale(new Vector3(1, 1, 0), 1f).OnComplete(() => {
                BalloonScale();
            });
        });
    }
}
