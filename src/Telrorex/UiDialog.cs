/*
 * Project dialog base that, on UiAwake, can build a shared window frame from a prefab id and route
 * the frame's close buttons to the dialog's own OnSelectConfirmation handler. It then finds the
 * title bar's return button. That button is exposed read-only and through isReturnButtonEnabled,
 * which reads false and ignores writes when no return button was found. SetButtonColliderDisable
 * relies on UIButton.current, so it only works inside an NGUI button callback.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// Dialog用のベースポートクラス.
    /// </summary>
    public class UiDialog : Framework.UiDialog
    {
        [Header("- Porthos.UiDialog")]
        [SerializeField]
        private Framework.UiAnimatorController m_rootAnimatorController;

        [SerializeField]
        private Home.eWindowBasePrefab m_windowBasePrefab;

        private UIButton m_returnButton;
        public UIButton returnButton
        {
            get { return m_returnButton;}
        }

        public bool isReturnButtonEnabled
        {
            get { return m_returnButton != null ? m_returnButton.isEnabled : false; }
            set { if (m_returnButton != null) { m_returnButton.isEnabled = value; } }
        }

        /// <summary>
        /// ホーム画面ポートのアウェイク処理.
        /// </summary>
        protected override void UiAwake()
        {
            // ウィンドウベースの生成データが存在する場合はウィンドウベースを生成する
            if (CommonContainer.Instance != null && m_windowBasePrefab != Home.eWindowBasePrefab.None)
            {
                // The frame goes under the root animator's transform when one is assigned, and
                // under the dialog itself otherwise.
                var windowBaseParent = m_rootAnimatorController != null ? m_rootAnimatorController.transform : transform;

                // ウィンドウベースの生成
                GameObject windowBase = CommonContainer.CreateWindowBase(m_windowBasePrefab, windowBaseParent);

                // 座標原点に配置
                windowBase.transform.position = Vector3.zero;

                // The frame is moved to its parent's layer, recursively, only when the two differ.
                var layer = windowBaseParent.gameObject.layer;
                if (layer != windowBase.gameObject.layer)
                {
                    Framework.Utility.ChangeLayerRecursively(windowBase.transform, layer);
                }

                // ダイアログレイアウトとの関係解消
                var responders = windowBase.GetComponentsInChildren<Framework.UiCommandEventTrigger>();
                foreach (var candidate in responders)
                {
                    foreach (Framework.UiCommandEventTrigger.eEventType key in System.Enum.GetValues(typeof (Framework.UiCommandEventTrigger.eEventType)))
                    {
                        // Each event bound to Close is set to Invalid and replaced by an onClick
                        // to OnSelectConfirmation, so these buttons no longer send the UiManager
                        // Close command. The trigger's object must carry a UIButton. A trigger
                        // with several Close events gets one handler per event.
                        if (candidate[key] == Framework.UiManager.eCommand.Close)
                        {
                            candidate[key] = Framework.UiManager.eCommand.Invalid;
                            var button = candidate.GetComponent<UIButton>();
                            button.onClick.Add(new EventDelegate(OnSelectConfirmation));
                        }
                    }
                }
            }

            // This search runs whether or not a frame was built, and it also sees the frame's
            // buttons. Only active objects are searched, and the last one named return_btn wins.
            foreach (var child in gameObject.GetComponentsInChildren<UIButton>())
            {
	            // ダイアログのタイトル部分のボタン取得.
                if (child.name == "return_btn") { m_returnButton = child; }
            }
        }

        /// <summary>
        /// left_btn/right_btnの押下不可.
        /// </summary>
        public void SetButtonColliderDisable()
        {
            // UIButton.current is only set while an NGUI button callback runs. Outside one it is
            // null, and this line throws.
            var collider = UIButton.current.GetComponent<Collider>();
            collider.enabled = false;
        }
    }
}
