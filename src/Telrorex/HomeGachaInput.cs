/*
 * Records per frame whether the left mouse button or a touch went down.
 */
using UnityEngine;

namespace Telrorex {
    public class HomeGachaInput : MonoBehaviour {
		private bool _bTapped = false;
		public bool Tapped
		{
            get {
                bool ret = _bTapped;
                // Reading clears the flag, so only the first reader in a frame sees a tap.
                _bTapped = false;
                return ret;
            }
            private set {
                _bTapped = value;
            }
		}
        void Start() {
        }

        void Update() {
            // Overwritten every frame, so a tap that is not read in its own frame is lost.
            _bTapped = Input.GetKeyDown(KeyCode.Mouse0);
        }
    }
}
