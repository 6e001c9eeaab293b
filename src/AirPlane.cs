/*
 * Animates the airplane's arrival and departure on top of the Vehicle hooks. StartMove slides and
 * tilts the image, then shakes and levels it, then loops the stand animation, starts the balloon
 * bob and sets moveComplete. EndMove stops the bob and flies the image off to the left, then calls
 * OnCompelete.
 */
using DG.Tweening;
using UnityEngine;

public class AirPlane : Vehicle {

	public BalloonFloat balloonFloat;

	public override void Start () {
		base.Start ();
	}

	void Update () {
	}

	public override void StartMove () {
		base.StartMove ();
		vehicleImg.transform.DOLocalMoveX (-100, 1f);
		vehicleImg.transform.DOLocalRotate (new Vector3(0, 0, 15f), 1f).OnComplete (delegate {

			vehicleImg.transform.DOLocalMoveX (0, 0.1f);
			vehicleImg.transform.DOShakeRotation (0.5f, new Vector3(0, 0, 1f), 10, 90, true);
			vehicleImg.transform.DOLocalRotate (new Vector3(0, 0, 0), 1f).OnComplete (delegate {
				skeletonGraphic.AnimationState.SetAnimation (1, "stand", true);
				balloonFloat.Play ();
				moveComplete = true;
			});
		});
	}

	public override void EndMove () {
		base.EndMove ();
		balloonFloat.Stop ();
		Tweener moveTween = vehicleImg.transform.DOLocalMoveX (-2500, 2f);
		vehicleImg.transform.DOLocalRotate (new Vector3(0, 0, -8f), 0.2f);
		moveTween.OnComplete (delegate {
			// Parked off to the right, so the next StartMove slides in from that side.
			vehicleImg.transform.localPosition = new Vector3 (2300, 0, 0);
			if (OnCompelete != null) {
				OnCompelete ();
			}
		});
	}
}
