/*
 * Shows an end-of-round panel that plays the "end" sound when it starts and raises one of two
 * callbacks. Home first switches the music back to "BGM_main", then raises OnHome, destroys the
 * panel and closes "ShapePanel". Continue raises OnContinue and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace XZYYS
{
    public class EndPanel : MonoBehaviour
    {
        public delegate void HomeHandler();
        public HomeHandler OnHome;

        public delegate void ContinueHandler();
        public ContinueHandler OnContinue;

        public Button homeBtn;
        public Button continueBtn;

        // Use this for initialization
        void Start()
        {
            homeBtn.onClick.AddListener(OnClickHome);
            continueBtn.onClick.AddListener(OnClickContinue);
            SoundManager.Instance.PlayBackSound("XZYYSSounds", "end");
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Unity destroys objects at the end of the frame, so the ClosePanel call after Destroy
        /// still runs in this method.
        /// </summary>
        void OnClickHome()
        {
            SoundManager.Instance.PlayBackSound("XZYYSSounds", "BGM_main");
            if (OnHome != null)
            {
                OnHome();
            }
            Destroy(this.gameObject);
            PanelManager.Instance.ClosePanel("ShapePanel");
        }

        void OnClickContinue()
        {
            if (OnContinue != null)
            {
                OnContinue();
            }
            Destroy(this.gameObject);
        }
    }
}
