using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

public class TEST : MonoBehaviour
{
    public SpriteAtlas spriteAtlas;

    public Image image;

    // Start is called before the first frame update
    void Start()
    {
        // Types the text out over 5 seconds with rich text enabled and no scrambling.
        gameObject.GetComponent<Text>().DOText("我 了解放了开发；弗拉；弗拉里发生了发啊", 5, true, ScrambleMode.None, null);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
