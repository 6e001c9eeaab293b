using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Finger painting on the built rocket: touching or brushing over a part paints it in colorIdx
/// (SpaceRocketColorController loads that colour), and the first painted part brings up the OK
/// button. SpaceRocketPuzzleManager removes this component when the painting is confirmed.
/// </summary>
public class SpaceRokectDrawController : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public int colorIdx = 1;
    private List<SpaceRocketColorController> paintedList = new List<SpaceRocketColorController>();

    public void OnPointerDown(PointerEventData data)
    {
        DrawFunc(data);
    }

    public void OnDrag(PointerEventData data)
    {
        DrawFunc(data);
    }

    private void DrawFunc(PointerEventData data)
    {
        foreach (SpaceRocketColorController part in GetComponentsInChildren<SpaceRocketColorController>())
        {
            if (!paintedList.Contains(part) && RectTransformUtility.RectangleContainsScreenPoint(part.GetComponent<RectTransform>(), data.position, data.pressEventCamera))
            {
                paintedList.Add(part);
                part.Reset(colorIdx, null, null);
                if (paintedList.Count == 1)
                {
                    ((SpaceRocketPuzzleManager)FindObjectOfType(typeof(SpaceRocketPuzzleManager))).drawCountFunc();
                }
            }
        }
    }
}
