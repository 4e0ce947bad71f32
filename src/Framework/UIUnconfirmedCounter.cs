using UnityEngine;
using Framework;

namespace Framework
{
    /// <summary>
    /// 未読数表示カウンタ
    /// </summary>
    public class UIUnconfirmedCounter : MonoBehaviour
    {
        // 未読がある場合のアイコン
        [SerializeField]
        private UISprite _icon = null;
        // 未読数の表示
        [SerializeField]
        private UILabel _label = null;

        // 未読メッセージ数
        private int _count = 0;
        // 最大未読メッセージ数
        [SerializeField]
        private int _max = 99;

        // プロパティ
        // Getter/Setter
        public int Count {
            get { return _count; }
            set {
                // 前の値を保持
                int prev = _count;

				_count = Mathf.Clamp (value, 0, _max);
                _icon.gameObject.SetActive((_count > 0) ? true : false);
                if (prev != _count) {
                    _label.text = string.Format("{0}", _count);
                }
            }
        }

        //-------------------------------------------------------------------
        // 初期化
        private void Awake()
        {
            Count = 0;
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
