using UnityEngine;
using Framework.Generic;

namespace Telrorex {
    /// <summary>
    /// List row that shows a label and reports clicks to any subscribed handler.
    /// </summary>
    public class HomeGachaListInformationButton : MonoBehaviour {
        public delegate void OnClickListItem();
        /// <summary>
        /// Multicast delegate; subscribers add themselves with +=.
        /// </summary>
        public OnClickListItem onButtonClicked;

        [SerializeField]
        private UILabel _label;                         // 説明文

        public string Text {
            set { _label.text = value; }
        }

        void Awake() {
        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {


        }

        public void OnButtonClicked() {
            // With no subscriber, a click does nothing.
            if(onButtonClicked != null) {
                onButtonClicked();
            }
        }
    }
}
