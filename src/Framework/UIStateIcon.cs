using UnityEngine;
using Framework;

namespace Framework
{
    /// <summary>
    /// ステートのアイコン
    /// （毒や麻痺状態のアイコン、毒アイコンなど）
    /// </summary>
    public class UIStateIcon : MonoBehaviour
    {
        // 状態アイコン画像 / ２段
        [SerializeField]
        private UISprite _icon = null;

        // プロパティ
        // Setter

        /// <summary>
        /// Sets a value indicating whether this <see cref="Framework.UIStateIcon"/> is visible.
        /// </summary>
        public bool Visible {
            set {
                _icon.gameObject.SetActive(value);
            }
        }

        // メソッド
        // - - - -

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
