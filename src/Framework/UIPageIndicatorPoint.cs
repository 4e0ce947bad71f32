using UnityEngine;
using Framework;

namespace Framework
{
    /// <summary>
    /// ページインジケーター用のポイント
    /// </summary>
    public class UIPageIndicatorPoint : MonoBehaviour
    {
        [SerializeField]
        private UISprite _off_sprite = null;
        [SerializeField]
        private UISprite _on_sprite = null;

        // プロパティ
        /// <summary>
        /// 位置合わせフラグを取得・設定する。
        /// </summary>
        public bool Located {
            get {
                return _bLocated;
            }
            set {
                _bLocated = value;
                if (_on_sprite != null) {
                    _off_sprite.gameObject.SetActive(_bLocated ? false : true);
                    _on_sprite.gameObject.SetActive(_off_sprite.gameObject.activeSelf ? false : true);
                } else {
                    _off_sprite.color = _bLocated ? Color.red : Color.white;
                }

            }
        }
        // メンバ変数
        // 位置合わせフラグ
        private bool _bLocated = false;

        //-------------------------------------------------------------------
        // 初期化
        private void Awake()
        {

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

    }
}
