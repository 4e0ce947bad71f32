using System;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// トグルのフォントを状態に応じて変更する
    /// </summary>
    [RequireComponent(typeof(UIToggle))]
    public class UIToggleFontController : MonoBehaviour
    {
        // チェック状態ごとのプロパティ
        [Serializable]
        public class ToggleFontProperties
        {
            // 効果の種類
            public UILabel.Effect _labelEffect;
            // ラベル文字
            public string _labelText;
            // ローカライズキーかどうか
            public bool _isLocalizeKey;
            // 文字色
            public Color _fontColor = Color.white; // default color
            // 文字色効果
            public Color _effectColor = Color.white; // default color
        }

        // ラベル
        [SerializeField]
        [Space(10)]
        private UILabel _toggleLabel = null;

        // Onの時の表示設定
        [Header("On")]
        [SerializeField]
        private ToggleFontProperties _fontPropertyOn = null;

        // Offの時の表示設定
        [Header("Off")]
        [SerializeField]
        private ToggleFontProperties _fontPropertyOff = null;

        // Toggleボタン
        private UIToggle _toggle = null;

        //-------------------------------------------------------------------
        // 初期化
        private void Awake()
        {
            _toggle = GetComponent<UIToggle>();
            EventDelegate.Add(_toggle.onChange, OnValueChangeToggle);
        }

        //-------------------------------------------------------------------
        // 開始
        private void Start()
        {

        }

        //-------------------------------------------------------------------
        // 更新
        private void Update()
        {

        }

        //-------------------------------------------------------------------
        // 破棄直前
        private void OnDestroy()
        {

        }

        // メソッド
        // - - - -

        /// <summary>
        /// 値変更時の処理
        /// 現在のOnOff状態からTOOGLE特設を決定して、ラベルのプロパティに反映させる
        /// </summary>
        public void OnValueChangeToggle()
        {
            var fontProperty = _toggle.value ? _fontPropertyOn : _fontPropertyOff;
            string labelText = fontProperty._labelText;
            _toggleLabel.text = (fontProperty._isLocalizeKey) ? LocalizationManager.Get(labelText) : labelText;
            _toggleLabel.color = fontProperty._fontColor;

            _toggleLabel.effectStyle = fontProperty._labelEffect;
            if (UILabel.Effect.None != _toggleLabel.effectStyle)
                _toggleLabel.effectColor = fontProperty._effectColor;
        }
    }
}
