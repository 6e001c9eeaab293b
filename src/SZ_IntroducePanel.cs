/*
 * Shows one introduction image chosen by app id inside a content area sized to it; the close
 * button destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SZ_IntroducePanel : MonoBehaviour
{
    public Sprite[] spriteArray = new Sprite[2];
    public Image introduceImg;
    public RectTransform contentRTF;
    public Button closeBtn;

    // Use this for initialization
    void Start ()
    {
        closeBtn.onClick.AddListener(()=> {
            Destroy(gameObject);
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void ShowIntroduceInfo(int appId)
    {
        if(appId == 4)
        {
            introduceImg.sprite = spriteArray[0];
        }
        else
        {
            introduceImg.sprite = spriteArray[1];
        }
        introduceImg.SetNativeSize();

        // Width is fixed at 2080, while height copies the image's native height, so the content
        // area matches whichever image was picked.
        contentRTF.sizeDelta = new Vector2(2080.0f, introduceImg.GetComponent<RectTransform>().sizeDelta.y);
    }
}
