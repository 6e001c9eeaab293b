/*
 * Changes the clothes or cap drawn on a Spine character by reassigning slot attachments from
 * skeletonDataSource, which ClothMoveController replaces with the chosen outfit's skeleton data
 * before calling loadRes. Because the attachment paths are the same for every outfit, the data
 * asset alone decides which images appear.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkinManager : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataSource;

    /// <summary>
    /// attachmentPath and targetSlot are rewritten for each slot change, so after a call they hold
    /// the last slot's values.
    /// </summary>
    [SpineAttachment(false, true, false, "", "skeletonDataSource", "", true, false)]
    public string attachmentPath;

    [SpineSlot("", "", false, true, false)]
    public string targetSlot;

    // Use this for initialization
    void Start()
    {
       
    }



    //更换服装
    public IEnumerator ChangeClothes(string path)
    {
        //身体
        attachmentPath = "normal/body/body";
        targetSlot = "body";
        // Each slot is found by name on the live SkeletonAnimation skeleton and given the
        // attachment at attachmentPath from skeletonDataSource; seven slots are set: body, upper
        // and lower parts of both arms, and both legs.
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //右臂上
        attachmentPath = "normal/arm_R_U/arm_R_U";
        targetSlot = "arm_R_U";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //右臂下
        attachmentPath = "normal/arm_R_D/arm_R_D";
        targetSlot = "arm_R_D";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //左臂下
        attachmentPath = "normal/arm_L_D/arm_L_D";
        targetSlot = "arm_L_D";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //左臂上
        attachmentPath = "normal/arm_L_U/arm_L_U";
        targetSlot = "arm_L_U";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //右腿
        attachmentPath = "normal/leg_R/leg_R";
        targetSlot = "leg_R";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
        //左腿
        attachmentPath = "normal/leg_L/leg_L";
        targetSlot = "leg_L";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);


        // All assignments run before this first yield, so they take effect during the
        // StartCoroutine call in loadRes.
        yield return null;
    }
    //更换帽子
    public IEnumerator ChangeCaps(string path)
    {

        // Only the cap slot changes, so the clothes stay as they were.
        attachmentPath = "normal/cap/cap";
        targetSlot = "cap";
        this.transform.GetComponent<SkeletonAnimation>().Skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);

        yield return null;
    }



    //加载资源
    public void loadRes(int type, string path)
    {
        // Type 1 changes the clothes, 2 changes the cap, and any other value does nothing;
        // ClothMoveController passes 1 for ClothGO names and 2 for CapGO names.
        if (type == 1)
            StartCoroutine(ChangeClothes(path));
        else if (type == 2)
        {
            StartCoroutine(ChangeCaps(path));
        }
    }






}
