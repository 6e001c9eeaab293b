using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Finger-painting canvas of the copybook. It draws brush strokes into a texture shown by the
/// RawImage on the same object, following the finger from press to drag.
/// </summary>
public class Painting : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public Color brushColor = Color.black;

    private const int size = 256;
    private const int brushRadius = 6;

    private Texture2D texture;
    private Vector2 lastPoint;

    void Awake()
    {
        texture = new Texture2D(size, size);
        Clear();
        GetComponent<RawImage>().texture = texture;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        lastPoint = ToPixel(eventData);
        DrawLine(lastPoint, lastPoint);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 point = ToPixel(eventData);
        DrawLine(lastPoint, point);
        lastPoint = point;
    }

    /// <summary>
    /// Wipes the canvas to transparent.
    /// </summary>
    public void Clear()
    {
        Color empty = new Color(0, 0, 0, 0);
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                texture.SetPixel(x, y, empty);
            }
        }
        texture.Apply();
    }

    /// <summary>
    /// A copy of the canvas as it is now, so it stays when the canvas is cleared.
    /// </summary>
    public Texture2D TextureToTexture2D()
    {
        Texture2D copy = new Texture2D(size, size);
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                copy.SetPixel(x, y, texture.GetPixel(x, y));
            }
        }
        copy.Apply();
        return copy;
    }

    // Screen point to texture pixel: the object's rect covers the whole texture.
    private Vector2 ToPixel(PointerEventData eventData)
    {
        RectTransform rt = GetComponent<RectTransform>();
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out local);
        Rect rect = rt.rect;
        return new Vector2((local.x - rect.x) / rect.width * size, (local.y - rect.y) / rect.height * size);
    }

    // Stamps round brush dots every pixel along the stroke.
    private void DrawLine(Vector2 from, Vector2 to)
    {
        int steps = Mathf.CeilToInt(Vector2.Distance(from, to)) + 1;
        for (int i = 0; i <= steps; i++)
        {
            Vector2 p = Vector3.Lerp(from, to, (float)i / steps);
            for (int x = (int)p.x - brushRadius; x <= (int)p.x + brushRadius; x++)
            {
                for (int y = (int)p.y - brushRadius; y <= (int)p.y + brushRadius; y++)
                {
                    if (x >= 0 && x < size && y >= 0 && y < size && (x - p.x) * (x - p.x) + (y - p.y) * (y - p.y) <= brushRadius * brushRadius)
                    {
                        texture.SetPixel(x, y, brushColor);
                    }
                }
            }
        }
        texture.Apply();
    }
}
