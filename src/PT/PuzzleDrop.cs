using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PT
{
    /// <summary>
    /// A slot of PuzzlePanel's drop frame, bound to the frame image of the same index. It takes
    /// only the piece of its own index: the piece is hidden, the frame image shown in full and
    /// OnDropComplete reports it.
    /// </summary>
    public class PuzzleDrop : MonoBehaviour, IDropHandler
    {
        public delegate void DropComplete();
        public DropComplete OnDropComplete;

        private Image image;
        private int dropIndex;

        public void SetImage(Image img, int index)
        {
            image = img;
            dropIndex = index;
        }

        /// <summary>
        /// alpha from 0 (slot empty, image hidden) to 255 (image shown).
        /// </summary>
        public void SetImageAlpha(int alpha)
        {
            var color = image.color;
            color.a = alpha / 255f;
            image.color = color;
        }

        public void OnDrop(PointerEventData eventData)
        {
            // The dragged object is assumed to be a piece; another drag source would throw here.
            var drag = eventData.pointerDrag.GetComponent<PuzzleDrag>();
            if (drag.dragIndex != dropIndex)
            {
                return;
            }

            drag.gameObject.SetActive(false);
            SetImageAlpha(255);
            if (OnDropComplete != null)
            {
                OnDropComplete();
            }
        }
    }
}
