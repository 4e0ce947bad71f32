/*
 * Skip button wrapper. Visibility is the GameObject's active state, and onClick is the button's
 * own delegate list, so adding to it subscribes directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Telrorex {
    public class HomeGachaEffectSkipButton : MonoBehaviour {
        [SerializeField]    private UIButton _btn;

        public bool Visible {
            get { return this.gameObject.activeSelf; }
            set { this.gameObject.SetActive(value); }
        }

        public List<EventDelegate> onClick {
            get { return _btn.onClick; }
        }

        void Awake() {

        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {
   

        }
    }
}
