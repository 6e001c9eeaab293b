using UnityEngine;

/// <summary>
/// The hook at the end of the sea line. isCatch is set while a bone or a fake hangs on it. An empty
/// line that reaches maxLength is reeled in, and once the line is back in (XUANZHUAN) the swing
/// resumes, which also lets the caught bone or fake finish.
/// </summary>
public class GouziController : MonoBehaviour
{
    public bool isCatch;
    public float maxLength = 2f;
    private SeaGame seaGame;
    private Transform lineGO;

    void Start()
    {
        seaGame = transform.parent.GetComponent<SeaGame>();
        lineGO = transform.parent.Find("LineGO");
    }

    void Update()
    {
        if (seaGame.GameState == state.SHENCHANG && lineGO.localScale.y > maxLength)
        {
            transform.parent.Find("ShenchangGO").GetComponent<AudioSource>().Stop();
            transform.parent.Find("ShouhuiGO").GetComponent<AudioSource>().Play();
            seaGame.GameState = state.SHOUHUI;
        }
        else if (seaGame.GameState == state.XUANZHUAN)
        {
            seaGame.GameState = state.STOP;
        }
    }
}
