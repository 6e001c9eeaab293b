/*
 * Sends a clicked picture flying off screen. A click plays the selected word's study sound and a
 * shared effect through ClickSceneManager's audio sources, and it stops the object's scale
 * animation. The object then moves to a random point past one screen edge while spinning, and
 * ClickSceneManager is asked to remove it once the motion ends.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening.Plugins.Options;

public class GOClickManager : MonoBehaviour, IPointerClickHandler
{
    void Start()
    {
        
    }

    public void OnPointerClick(PointerEventData data)
    {
        ClickSceneManager clickSceneManager = GameObject.Find("ClickSceneManager").GetComponent<ClickSceneManager>();
        UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "study_" + clickSceneManager.selectName, clickSceneManager.audioSource);
        UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound, "sound_words", clickSceneManager.audioEffect);

        // 关闭动画
        transform.GetComponent<SW_GOScaleAnimation>().StopAnimation();

        RotateAndMove();
    }

    private void RotateAndMove()
    {
        Sequence mSequence = DOTween.Sequence();

        // The integer Random.Range excludes its upper bound, so this yields 1 to 4. Those values
        // pick the top edge (y 1628), bottom (y -1628), left (x -1904) or right (x 1904), with the
        // other coordinate random and truncated to whole units.
        int selectType = UnityEngine.Random.Range(1, 5);

        Vector3 endPos;
        if (selectType == 1)
        {
            endPos = new Vector3((int)UnityEngine.Random.Range(-1104f, 1104f), 1628, 0);
        }
        else if (selectType == 2)
        {
             endPos = new Vector3((int)UnityEngine.Random.Range(-1104f, 1104f), -1628, 0);
        }
        else if (selectType == 3)
        {
             endPos = new Vector3(-1904, (int)UnityEngine.Random.Range(-828f, 828f), 0);
        }
        else
        {
             endPos = new Vector3(1904, (int)UnityEngine.Random.Range(-828f, 828f), 0);
        }
        
        Debug.Log(endPos);

        mSequence.Append(transform.DOLocalMove(endPos, 1f));
        // Joined so that the spin runs alongside the 1 s move. The added angle is the current z
        // plus 540; for example, a card at 30 degrees turns 570 degrees.
        mSequence.Join(transform.DORotate(new Vector3(0f, 0f, transform.localRotation.eulerAngles.z + 540), 1f, RotateMode.LocalAxisAdd));

        mSequence.OnComplete(() => {
             GameObject.Find("ClickSceneManager").GetComponent<ClickSceneManager>().RemoveGO();
        });
    }
}
