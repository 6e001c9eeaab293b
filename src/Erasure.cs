using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cover over a placed sticker: held down, the pointer rubs it away, and once most of it is
/// clear OnErasureComplete fires (once per Reset).
/// </summary>
public class Erasure : MonoBehaviour
{
    public delegate void ErasureComplete();
    public ErasureComplete OnErasureComplete;

    public RawImage rawImage;
    //覆盖颜色
    public Color color = Color.white;
    //橡皮半径
    public int radius = 40;
    //擦除比例
    public float completeRate = 0.7f;

    private Texture2D texture;
    private int clearNum;
    private bool isComplete;
    private Camera camera;

    void Start()
    {
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Erase(Input.mousePosition);
        }
    }

    /// <summary>
    /// Makes the cover texture, one pixel a unit of the image's rect, and fills it.
    /// </summary>
    public void InitColor()
    {
        Rect rect = rawImage.rectTransform.rect;
        texture = new Texture2D((int)rect.width, (int)rect.height);
        rawImage.texture = texture;
        Reset();
    }

    public void Reset()
    {
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {
                texture.SetPixel(x, y, color);
            }
        }
        texture.Apply();
        clearNum = 0;
        isComplete = false;
    }

    private void Erase(Vector3 screenPos)
    {
        if (isComplete)
            return;

        Vector2 localPos;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, screenPos, camera, out localPos))
            return;

        // Local point to pixel: the rect's lower-left corner is pixel (0, 0).
        Rect rect = rawImage.rectTransform.rect;
        int cx = (int)(localPos.x - rect.x);
        int cy = (int)(localPos.y - rect.y);
        Color clear = new Color(0, 0, 0, 0);
        for (int x = cx - radius; x <= cx + radius; x++)
        {
            for (int y = cy - radius; y <= cy + radius; y++)
            {
                if (x < 0 || y < 0 || x >= texture.width || y >= texture.height)
                    continue;
                if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > radius * radius)
                    continue;
                if (texture.GetPixel(x, y).a > 0)
                {
                    texture.SetPixel(x, y, clear);
                    clearNum++;
                }
            }
        }
        texture.Apply();

        if (clearNum >= texture.width * texture.height * completeRate)
        {
            isComplete = true;
            if (OnErasureComplete != null)
                OnErasureComplete();
        }
    }
}
