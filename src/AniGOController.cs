/*
 * Plays the Animators in aniGOList one at a time. Start freezes them all, then a coroutine
 * advances an index once per second and playAnimator unfreezes only that entry. The index cycles
 * 0, 1, 2, 0, so only the first three entries ever play.
 */
using Garrovan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AniGOController : MonoBehaviour
{
    public List<GameObject> aniGOList;
    public float timer = 1.0f;

    /// <summary>
    /// Starts at -1 so that the first tick advances it to 0.
    /// </summary>
    private int lastIdx = -1;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < aniGOList.Count; i++)
        {
            aniGOList[i].GetComponent<Animator>().speed = 0;
        }
        StartCoroutine(animationFunc());
    }

    IEnumerator animationFunc()
    {
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = 1.0f;
                if (lastIdx < 2)
                {
                    lastIdx += 1;
                }
                else
                {
                    lastIdx = 0;
                }
                playAnimator(lastIdx);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Sets speed 1 on the entry at idx and 0 on every other entry; an idx outside the list leaves
    /// all of them frozen.
    /// </summary>
    public void playAnimator(int idx)
    {
        for (int i = 0; i < aniGOList.Count; i++)
        {
            if (i == idx)
            {
                aniGOList[i].GetComponent<Animator>().speed = 1;
            }
            else
            {
                aniGOList[i].GetComponent<Animator>().speed = 0;
            }
        }
    }
}
