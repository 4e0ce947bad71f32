/*
 * Room item details shown in the result panel: rarity stars, a description text and a NEW mark,
 * each set through a write-only property.
 */
using UnityEngine;

namespace Telrorex {
    // 置物情報 UI
    public class HomeGachaEffectInformationRoomItem : MonoBehaviour {
        [SerializeField]        private UISprite[] _starSprites;                          // レアリティ表示
        [SerializeField]        private UILabel _label_description;                       // 置物の説明
        [SerializeField]        private UISprite _sign_new;                               // NEWマーク

        public string Description {
            set { this._label_description.text = value; }
        }

        public bool New {
            set { this._sign_new.gameObject.SetActive(value); }
        }

        public int Rarity {
            set {
                string spriteNameState;
                for(int i = 0; i < _starSprites.Length; ++i) {
                    UISprite sprite = _starSprites[i];
                    // The first value stars are on. For example, with five sprites a rarity of 3
                    // gives on, on, on, off, off. Zero turns all off, and any value at or above
                    // the sprite count turns all on.
                    spriteNameState = (value > i) ? "on" : "off";
                    sprite.spriteName = string.Format("gacha_star_{0}", spriteNameState);
                }
            }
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
