/*
 * Moves the character Velvavia between screens of a side-scrolling scene. leftOrRight blocks
 * further input and may stop the letter finder's audio, then walks Velvavia to velvaviaPos1 (left)
 * or velvaviaPos2 (right). After that, changeScene fades sceneChangeImage in, shifts both layers
 * to the target screen, and places Velvavia at the opposite edge. It then fades the image out,
 * turns input back on, and triggers EggJump.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RockerManager : MonoBehaviour {

	public Canvas canvas;
	public GameObject sceneChangeImage;

	public GameObject velvaviaPos1;
	public GameObject velvaviaPos2;

	public GameObject RockerBtn;
    public GameObject Velvavia;

    public GameObject rockerBehand;
    public GameObject rockerBefore;

    /// <summary>
    /// isMoving stays true from the press until the fade-out has finished.
    /// </summary>
    public bool isMoving = false;

    /// <summary>
    /// While moveEnabled is false, presses are ignored, so only one move runs at a time.
    /// </summary>
    public bool moveEnabled = true;
    
    private float speed = 5f;
    /// <summary>
    /// screenCount is the target screen, and nowScreenCount is the screen last shown. Both start at
    /// 1, and no bounds are checked here.
    /// </summary>
    private int screenCount = 1;

    public int nowScreenCount = 1;
    
    void Start () {

    }

	/// <summary>
	/// 方向左右
	/// </summary>
	/// <param name="direction">Direction.</param>
	public void leftOrRight(string direction)
    {

        if (moveEnabled)
        {

            moveEnabled = false;
            isMoving = true;

            // If the letter finder's audioStep is at most 3, it is moved to 4 and its audio is
            // stopped.
            if (GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().audioStep <= 3)
            {
                GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().audioStep = 4;
                GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().StopAudio();
            }
            StartCoroutine(VelvaviaMove(direction));

        }

    }

	IEnumerator VelvaviaMove(string leftOrRight){

		// Animation 2 plays while walking, and animation 1 plays after arriving.
		Velvavia.GetComponent<VelvaviaPrinceController>().startAnimation(2);
		if (leftOrRight.Equals ("Left")) {
            // screenCount changes before the walk, so changeScene already sees the new target.
            screenCount--;
            while (Velvavia.transform.position.x > velvaviaPos1.transform.position.x)
            {
                Velvavia.transform.Translate(Vector3.left * Time.deltaTime * speed);
                yield return null;
            }

        }
        else
        {
            screenCount++;
            while (Velvavia.transform.position.x < velvaviaPos2.transform.position.x)
            {
                Velvavia.transform.Translate(Vector3.right * Time.deltaTime * speed);
                yield return null;
            }
		}

        Velvavia.GetComponent<VelvaviaPrinceController>().startAnimation(1);
        StartCoroutine(changeScene());
        yield return null;

    }

    IEnumerator changeScene()
    {
        // Alpha rises by 0.04 per frame, so the fade-in takes about 25 frames.
        while (sceneChangeImage.GetComponent<CanvasGroup>().alpha < 1)
        {
            sceneChangeImage.GetComponent<CanvasGroup>().alpha += 0.04f;
            yield return null;
        }
        sceneChangeImage.GetComponent<CanvasGroup>().alpha = 1;

        // Each screen is 2208 units wide. For example, screenCount 3 puts both layers at x -4416.
        rockerBehand.transform.localPosition = new Vector3((screenCount - 1) * -2208f, 0, 0);
        rockerBefore.transform.localPosition = new Vector3((screenCount - 1) * -2208f, 0, 0);

        // nowScreenCount still holds the old screen here. Moving right places Velvavia at pos1
        // with Act unrotated. Moving left places it at pos2 with Act turned 180 degrees on Y.
        if (nowScreenCount < screenCount)
        {
            Velvavia.transform.Find("Act").transform.rotation = Quaternion.Euler(0, 0, 0);
            Velvavia.transform.position = velvaviaPos1.transform.position;
        }
        else
        {
            Velvavia.transform.Find("Act").transform.rotation = Quaternion.Euler(0, 180, 0);
            Velvavia.transform.position = velvaviaPos2.transform.position;
        }


        while (sceneChangeImage.GetComponent<CanvasGroup>().alpha > 0)
        {
            sceneChangeImage.GetComponent<CanvasGroup>().alpha -= 0.04f;
            yield return null;
        }
        sceneChangeImage.GetComponent<CanvasGroup>().alpha = 0;

        // Input comes back only after the fade-out. nowScreenCount is updated last, so the
        // comparison above compares against the previous screen.
        isMoving = false;
        moveEnabled = true;
        nowScreenCount = screenCount;
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().EggJump();
        yield return null;
        StopCoroutine("changeScene");

    }




}
