/*
 * Caution text row. The caller sets the text through Text and positions it by moving the inner
 * Root; the lineup window offsets it by (0, -25, 0).
 */
using UnityEngine;
using Framework.Generic;

namespace Telrorex {
    public class HomeGachaListInformationText : MonoBehaviour {
        [SerializeField]
        private GameObject _root;                       // ルート(テキスト用の表示位置となっている)
        [SerializeField]
        private UILabel _text;                         // 説明文

        public GameObject Root {
            get { return _root; }
        }
        public string Text {
            set { _text.text = value; }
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
