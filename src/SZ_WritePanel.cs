/*
 * Copybook writing screen with three modes held in panelType. In WriteWords the child draws the
 * character in a chosen color, RevealWords shows a grid of up to 20 saved attempts, and WriteName
 * is for drawing a name. Each button handler changes mode by toggling the same set of objects, and
 * OnClickHome steps back one mode. A finished attempt becomes a sprite in the next grid cell. The
 * name drawing is saved as a PNG under the persistent data path and loaded again on the next Start
 * to label the name button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SZ_WritePanel : MonoBehaviour
{
    public enum PanelType
    {
        WriteWords,//写字
        RevealWords,//显示 田字格
        WriteName,//写名
    }

    /// <summary>
    /// Brush colors, matched by index to the paintList buttons, so paintList can hold at most four
    /// buttons.
    /// </summary>
    private Color[] colorArray = new Color[] { Color.black, Color.red, Color.blue, Color.green };

    public Button homeBtn;
    public Button rightBtn;
    public Button clearBtn;
    public Button listBtn;
    public Button nameBtn;
    public Button completeBtn;
    public Button clearListBtn;
    public Button voiceBtn;

    public List<Button> paintList;
    public Text wordsTxt;
    public Painting writeWordsPaint;
    public Painting writeNamePaint;

    public GameObject gridObj;
    public GameObject colorsObj;
    public GameObject writeWordsObj;
    public GameObject writeNameObj;

    /// <summary>
    /// Next grid cell to fill; it wraps to 0 after 20, so new attempts overwrite the oldest.
    /// </summary>
    private int completeNum;
    /// <summary>
    /// Word id used for the sound lookup in OnClickVoice; set through SetInfo.
    /// </summary>
    private int wordsIndex;

    private PanelType panelType;
    private void Start()
    {
        homeBtn.onClick.AddListener(OnClickHome);
        rightBtn.onClick.AddListener(OnClickRight);
        clearBtn.onClick.AddListener(OnClickClear);
        listBtn.onClick.AddListener(OnClickList);
        nameBtn.onClick.AddListener(OnClickName);
        clearListBtn.onClick.AddListener(OnClickClearList);
        completeBtn.onClick.AddListener(OnClickComplete);
        voiceBtn.onClick.AddListener(OnClickVoice);

        for (int i = 0; i < paintList.Count; i++)
        {
            var index = i;
            paintList[i].onClick.AddListener(() =>
            {
                OnClickPaint(index);
            });
        }
        // Puts the saved name drawing, if there is one, on the name button.
        nameBtn.transform.GetChild(0).GetComponent<Image>().sprite = GetNameSprite();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Called by the opener: words is shown as text and index selects the word's sound.
    /// </summary>
    public void SetInfo(string words, int index)
    {
        wordsTxt.text = words;
        wordsIndex = index;
    }

    private void OnClickHome()
    {
        // Goes back one mode: writing returns to the copybook panel, the grid returns to writing,
        // and name drawing returns to the grid, discarding the unfinished name.
        switch (panelType)
        {
            case PanelType.WriteWords:
                UnitySingleton<PanelManager>.Instance.ShowPanel("SZ_CopybookPanel");
                Destroy(gameObject);
                break;
            case PanelType.RevealWords:
                panelType = PanelType.WriteWords;
                clearBtn.gameObject.SetActive(true);
                colorsObj.SetActive(true);
                homeBtn.gameObject.SetActive(true);
                writeWordsObj.SetActive(true);
                listBtn.gameObject.SetActive(true);
                voiceBtn.gameObject.SetActive(true);
                gridObj.SetActive(false);
                nameBtn.gameObject.SetActive(false);
                clearListBtn.gameObject.SetActive(false);
                clearBtn.gameObject.SetActive(true);
                break;
            case PanelType.WriteName:
                panelType = PanelType.RevealWords;
                gridObj.SetActive(true);
                nameBtn.gameObject.SetActive(true);
                writeNameObj.SetActive(false);
                writeNamePaint.Clear();
                clearListBtn.gameObject.SetActive(true);
                clearBtn.gameObject.SetActive(false);
                break;
        }
    }

    private void OnClickRight()
    {
        // Snapshot of the current drawing; it goes into the grid cell at completeNum, so the grid
        // needs at least 20 children.
        Texture2D texture2D = writeWordsPaint.TextureToTexture2D();

        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(1, 1));

        gridObj.transform.GetChild(completeNum).GetChild(0).GetComponent<Image>().sprite = sprite;

        completeNum++;

        // For example, the twentieth saved attempt fills cell 19 and the next one goes back to
        // cell 0.
        if (completeNum == 20)
        {
            completeNum = 0;
        }

        clearBtn.gameObject.SetActive(false);
        colorsObj.SetActive(false);
        homeBtn.gameObject.SetActive(false);
        listBtn.gameObject.SetActive(false);
        voiceBtn.gameObject.SetActive(false);
        writeWordsObj.SetActive(false);
        gridObj.SetActive(true);

        // panelType stays WriteWords; the grid is visible only for the two seconds RevealWords
        // waits before writing resumes.
        StartCoroutine(RevealWords());
    }

    private void OnClickClear()
    {
        // Any mode other than WriteWords clears the name canvas instead.
        if (panelType == PanelType.WriteWords)
        {
            writeWordsPaint.Clear();
        }
        else
        {
            writeNamePaint.Clear();
        }
    }

    private void OnClickClearList()
    {
        // Resetting the counter makes the next attempt fill the first cell again.
        completeNum = 0;

        for (int i = 0; i < gridObj.transform.childCount; i++)
        {
            gridObj.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = null;
        }
    }

    private void OnClickList()
    {
        panelType = PanelType.RevealWords;

        // The unfinished drawing is discarded when switching to the grid.
        writeWordsPaint.Clear();

        clearBtn.gameObject.SetActive(false);
        colorsObj.SetActive(false);
        listBtn.gameObject.SetActive(false);
        voiceBtn.gameObject.SetActive(false);
        homeBtn.gameObject.SetActive(false);
        writeWordsObj.SetActive(false);
        gridObj.SetActive(true);
        nameBtn.gameObject.SetActive(true);
        homeBtn.gameObject.SetActive(true);

        clearListBtn.gameObject.SetActive(true);
    }

    private void OnClickPaint(int index)
    {
        // Only the word canvas takes the chosen color; the name canvas keeps its own brush.
        writeWordsPaint.brushColor = colorArray[index];

        for (int i = 0; i < paintList.Count; i++)
        {
            float localPositionY = paintList[i].transform.localPosition.y;
            if (index == i)
            {
                // The selected swatch sticks out at x -60, while the others sit at x -115.
                paintList[i].transform.localPosition = new Vector3(-60, localPositionY, 0);
            }
            else
            {
                paintList[i].transform.localPosition = new Vector3(-115, localPositionY, 0);
            }
        }
    }

    private void OnClickName()
    {
        panelType = PanelType.WriteName;

        gridObj.SetActive(false);

        nameBtn.gameObject.SetActive(false);

        clearBtn.gameObject.SetActive(true);

        writeNameObj.SetActive(true);

        clearListBtn.gameObject.SetActive(false);
    }

    private void OnClickVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", UnitySingleton<CSVManager>.Instance.GetWordsInfo(wordsIndex, "Sound"), SoundType.Operate, false, null);
    }

    private void OnClickComplete()
    {
        panelType = PanelType.RevealWords;

        gridObj.SetActive(true);

        nameBtn.gameObject.SetActive(true);

        writeNameObj.SetActive(false);

        clearBtn.gameObject.SetActive(false);

        // The name drawing becomes the name button's icon and is also written to disk.
        Texture2D texture2D = writeNamePaint.TextureToTexture2D();

        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(1, 1));

        nameBtn.transform.GetChild(0).GetComponent<Image>().sprite = sprite;

        writeNamePaint.Clear();

        StartCoroutine(SaveNameSprite(texture2D));
    }

    private IEnumerator RevealWords()
    {
        // Keeps the grid visible for two seconds so the new attempt can be seen before writing
        // resumes.
        yield return new WaitForSeconds(2f);
        clearBtn.gameObject.SetActive(true);
        colorsObj.SetActive(true);
        homeBtn.gameObject.SetActive(true);
        writeWordsObj.SetActive(true);
        listBtn.gameObject.SetActive(true);
        voiceBtn.gameObject.SetActive(true);
        gridObj.SetActive(false);
        writeWordsPaint.Clear();
    }

    private IEnumerator SaveNameSprite(Texture2D texture2D)
    {
        yield return new WaitForEndOfFrame();

        byte[] binaryData = texture2D.EncodeToPNG();
        string path = "name.png";

        string dirPath = Application.persistentDataPath + "/Name/";

        string filePath = dirPath + path;

        if (!System.IO.Directory.Exists(dirPath))
        {
            System.IO.Directory.CreateDirectory(dirPath);
        }

        // Always writes Name/name.png, replacing any earlier name.
        System.IO.File.WriteAllBytes(filePath, binaryData);
    }

    private Sprite GetNameSprite()
    {
        // Without the Name folder no name has been saved; the null result is assigned as the name
        // button's sprite.
        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Name/"))
        {
            return null;
        }

        System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/Name/" + "name.png", System.IO.FileMode.Open);

        byte[] byteData = new byte[fileStream.Length];

        fileStream.Read(byteData, 0, byteData.Length);

        fileStream.Close();

        // LoadImage resizes this 2x2 placeholder texture to the PNG's own size.
        Texture2D texture = new Texture2D(2, 2);

        texture.LoadImage(byteData);

        texture.Apply();

        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    private void OnDestroy()
    {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name);
        Util.ClearMemory();
    }
}
