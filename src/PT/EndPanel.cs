using UnityEngine;
using UnityEngine.UI;

namespace PT
{
    /// <summary>
    /// Shown when a picture is finished; Next runs OnNext, which the puzzle panel sets, and closes
    /// this panel.
    /// </summary>
    public class EndPanel : MonoBehaviour
    {
        public delegate void NextHandler();
        public NextHandler OnNext;

        public Button nextBtn;

        void Start()
        {
            nextBtn.onClick.AddListener(OnClickNext);
        }

        void OnClickNext()
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PTSounds", new string[] { "btn" }, SoundType.Operate, false, null);
            if (OnNext != null)
            {
                OnNext();
            }
            Destroy(this.gameObject);
        }
    }
}
