using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PT
{
    /// <summary>
    /// A jigsaw piece of PuzzlePanel. It knows its index and the place, scale and angle it was
    /// scattered to; it is held upright at full size while dragged and goes back to its place when
    /// no slot takes it. The matching PuzzleDrop hides it when it takes it.
    /// </summary>
    public class PuzzleDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public int dragIndex;

        private Vector3 pos;
        private Vector3 scale;
        private Vector3 angle;

        /// <summary>
        /// index is the piece's slot number; pos, scale and angle are where the scatter tween puts
        /// it, and where a missed drop sends it back.
        /// </summary>
        public void SetInfo(int index, Vector3 pos, Vector3 scale, Vector3 angle)
        {
            dragIndex = index;
            this.pos = pos;
            this.scale = scale;
            this.angle = angle;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drawn last so the held piece stays above the others, upright and at slot size.
            transform.SetAsLastSibling();
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
            SetDraggedPosition(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            SetDraggedPosition(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // A taken piece is hidden by its slot first and gets no end of drag; any other goes back.
            transform.localScale = scale;
            transform.localEulerAngles = angle;
            transform.DOLocalMove(pos, 0.2f).SetEase(Ease.Linear);
        }

        private void SetDraggedPosition(PointerEventData eventData)
        {
            var rt = gameObject.GetComponent<RectTransform>();
            var globalMousePos = Vector3.zero;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                rt.position = globalMousePos;
            }
        }
    }
}
