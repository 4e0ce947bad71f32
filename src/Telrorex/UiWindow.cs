/*
 * Extends the framework window with an optional generated window base and a found return button.
 * At awake, when the common container exists and a base kind is chosen, it creates that base under
 * the root animator's transform or its own and moves the base onto the parent's layer. It then
 * picks the return button from its children. The other members expose these and switch child
 * renderers.
 */
using UnityEngine;

namespace Telrorex
{
    // Window用のベースポートクラス.
    public class UiWindow : Framework.UiWindow
    {
        [Header("- Porthos.UiWindow")]
        [SerializeField]
        private Framework.UiAnimatorController m_rootAnimatorController;

        [SerializeField]
        private Home.eWindowBasePrefab m_windowBasePrefab;

        private UIButton m_returnButton;
        public UIButton returnButton
        {
            get { return m_returnButton; }
        }

        public Framework.UiAnimatorController rootAnimatorController
        {
            get { return m_rootAnimatorController; }
        }

        // UiAwakeより前に設定すること.
        public Home.eWindowBasePrefab windowBasePrefab
        {
            get { return m_windowBasePrefab; }
            set { m_windowBasePrefab = value; }
        }

        public bool isReturnButtonEnabled
        {
            get { return m_returnButton != null ? m_returnButton.isEnabled : false; }
            set { if (m_returnButton != null) { m_returnButton.isEnabled = value; } }
        }

        // ホーム画面ポートのアウェイク処理.
        protected override void UiAwake()
        {
            // ウィンドウベースの生成データが存在する場合はウィンドウベースを生成する
            if (CommonContainer.Instance != null && m_windowBasePrefab != Home.eWindowBasePrefab.None)
            {
                var windowBaseParent = m_rootAnimatorController != null ? m_rootAnimatorController.transform : transform;

                GameObject windowBase = CommonContainer.CreateWindowBase(m_windowBasePrefab, windowBaseParent);
                // Sets the world position, so the base sits at the world origin whatever the
                // parent's position.
                windowBase.transform.position = Vector3.zero;

                var layer = windowBaseParent.gameObject.layer;
                // Only the base's root layer is compared; a mismatch moves the whole base
                // hierarchy onto the parent's layer.
                if (layer != windowBase.gameObject.layer)
                {
                    Framework.Utility.ChangeLayerRecursively(windowBase.transform, layer);
                }
            }

            // Inactive children are not searched. If several buttons are named return_btn, the
            // last one found wins. With none, the return button stays null, so
            // isReturnButtonEnabled reads false and ignores sets.
            foreach (var child in gameObject.GetComponentsInChildren<UIButton>())
            {
                // ウィンドウのタイトル部分のボタン取得.
                if (child.name == "return_btn") { m_returnButton = child; }
            }
        }

        // エフェクト(NGUI以外の描画)の表示切り替え.
        public void SetEffectEnable(bool in_enable)
        {
            // The true argument includes inactive children, so renderers under hidden objects are
            // switched as well.
            foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>(true))
            {
                renderer.enabled = in_enable;
            }
        }
    }
}
