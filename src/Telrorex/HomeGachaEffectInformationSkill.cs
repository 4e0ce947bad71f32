/*
 * Skill details shown in the result panel. Write-only properties set the name, the explanation,
 * the NEW and level-up marks, and the experience text. SetLevel formats the level label.
 */
using UnityEngine;

namespace Telrorex {
    // スキル情報 UI
    public class HomeGachaEffectInformationSkill : MonoBehaviour {
        [SerializeField]
        private UILabel _label_name;                // キャラクター名
        [SerializeField]
        private UILabel _label_level;               // スキルレベル
        [SerializeField]
        private UILabel _label_explanation;         // スキル説明
        [SerializeField]
        private UILabel _label_gauge_percent;       // スキル経験値表示
        [SerializeField]
        private UISprite _sign_new;                 // NEWマーク
        [SerializeField]
        private UISprite _sign_lvup;                // スキルレベルアップマーク
        public string Name {
            set {
                // Name is the only setter here that allows an unassigned label.
                if(this._label_name != null) {
                    this._label_name.text = value;
                }
            }
        }

        public string Explanation {
            set { this._label_explanation.text = value; }
        }

        public bool New {
            set { this._sign_new.gameObject.SetActive(value); }
        }

        public bool LvUp {
            set { this._sign_lvup.gameObject.SetActive(value); }
        }

        public float Percent {
            // The rate is truncated, not rounded. For example, 0.456 becomes 45.6 and is shown as
            // "45%".
            set { this._label_gauge_percent.text = string.Format("{0}%", (int)(value * 100.0f)); }
        }

        public string PercentText
        {
            // Replaces the percentage with arbitrary text; the result panel uses it for the
            // max-level message.
            set { this._label_gauge_percent.text = value; }
        }

        void Awake() {

        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {
  

        }

        // スキルレベル設定
        public void SetLevel(int current, int max) {
            // Passes current and max as format arguments 0 and 1 of the localized template.
            _label_level.text = string.Format(Localization.Get("GACHA_SELECT_SKILL_LV"), current, max);
        }
    }
}
