/*
 * Window holding the parts of the gacha result sequence: the doors, the logo, the information
 * panel, the doll, the 10-draw result, and the skip and share buttons. Each is a serialized
 * reference exposed through a read-only property. Awake only defers to the base window.
 */
using UnityEngine;

namespace Telrorex {
    public class HomeGachaEffectUI : UiWindow {
        [Header("- Parts")]
        [SerializeField]    private HomeGachaEffectAction _action;      // 左右のドア表示
        [SerializeField]    private HomeGachaEffectAppearance _apperance; // 演出背景ロゴ登場用
        [SerializeField]    private HomeGachaEffectInformation _information;    // 演出最後に出る情報
        [SerializeField]    private HomeGachaEffectDoll _doll;          // 演出中に登場するドール
        [SerializeField]    private Home10Gacha_result _10GachaResult;  // 10連ガチャの結果
        [SerializeField]    private HomeGachaEffectSkipButton _skip_btn;        // スキップボタン
        [SerializeField]    private HomeGachaShareButton _share_btn;    // シェアボタン

        public HomeGachaEffectAction Action {
            get { return this._action; }
        }

        public HomeGachaEffectAppearance Apperance {
            get { return _apperance; }
        }

        public HomeGachaEffectInformation Information {
            get { return this._information; }
        }

        public HomeGachaEffectDoll Doll {
            get { return this._doll; }
        }

        public Home10Gacha_result Result {
            get { return this._10GachaResult; }
        }

        public HomeGachaEffectSkipButton SkipButton {
            get { return _skip_btn; }
        }

        public HomeGachaShareButton ShareButton {
            get { return _share_btn; }
        }

        protected override void UiAwake() {
            base.UiAwake();


        }
    }
}
