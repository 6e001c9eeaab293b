/*
 * Vehicle variant that slides its picture along the local x axis while playing Spine animations.
 * StartMove moves it to x 0 over two seconds, then sets moveComplete so answer clicks are
 * accepted. EndMove drives it to x -2300 over three seconds, fires OnCompelete and parks it at x
 * 2300.
 */
using UnityEngine;
using DG.Tweening;

public class Train : Vehicle
{

    public override void Start()
    {
        base.Start();
    }
    void Update()
    {

    }

    public override void StartMove()
    {
        base.StartMove();
        skeletonGraphic.AnimationState.SetAnimation(1, "move", true);

        vehicleImg.transform.DOLocalMoveX(0, 2f).OnComplete(() =>
        {
            moveComplete = true;
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
        });
    }

    public override void EndMove()
    {
        base.EndMove();
        skeletonGraphic.AnimationState.SetAnimation(1, "move", true);

        vehicleImg.transform.DOLocalMoveX(-2300, 3f).OnComplete(() =>
        {
            if (OnCompelete != null)
            {
                OnCompelete();
            }
            // The picture is parked at positive x after the callback, so the next StartMove slides
            // it in from that side to 0.
            vehicleImg.transform.localPosition = new Vector3(2300, 0, 0);
        });

    }
}
