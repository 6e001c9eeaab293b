/*
 * Groups a stage object, its Spine graphic and button for inspector editing.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StageInfo
{
    public GameObject stage;
    public SkeletonGraphic skeletonGraphic;
    public Button button;
}
