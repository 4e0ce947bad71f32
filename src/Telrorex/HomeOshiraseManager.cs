/*
 * Opens the information web view once the home screen is ready, and afterwards hands control back
 * to the home screen. Start launches a coroutine that waits until HomeManager is initialized and
 * idle. If a title curtain exists, it also waits for the curtain to open plus half a second, then
 * opens the web view and keeps its handle. When the window wakes again, a checked toggle in the
 * web view records the notice UID, and the UI is popped once HomeManager is idle.
 */
using UnityEngine;
using Framework;
using System.Collections;

namespace Telrorex
{
	/// <summary>
	/// お知らせ画面
	/// </summary>
    public class HomeOshiraseManager : SingletonBase<HomeOshiraseManager> {

        private UiHandle m_handle = null;

        private void Start()
        {
            base.StartCoroutine(routine_open_window());
        }

        protected override void OnSingletonAwake()
        {
        }

        protected override void OnSingletonDestroy()
        {
            // Destroying this singleton clears HomeManager's child-busy state.
            SingletonBase<HomeManager>.Instance.ClearChildBusy();
        }

        private void OnUiWindowWake()
        {
            if (m_handle != null)
            {
                WindowWebView content = m_handle.Instance as WindowWebView;
                // The UID is recorded only when the web view's toggle is on. A handle whose
                // instance is not a WindowWebView is ignored.
                if (content != null && content._toggle.value == true)
                {
                    SingletonBase<HomeManager>.Instance.SetOshiraseUID();
                }
            }
            base.StartCoroutine(wait_busy());
        }

        private IEnumerator routine_open_window()
        {
            while(HomeManager.isInitialized == false || 
                SingletonBase<HomeManager>.Instance.isCommandExecuting == true)
            {
                yield return null;
            }
            if (SingletonBase<TitleCurtain>.Instance != null)
            {
                while (TitleCurtain.isOpen == false)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.5f);
            }

            m_handle = UiWindowFactory.OpenWebView(Localization.Get("DIALOG_INFORMATION"), PorthosComm.networkData.GetURL(NetworkData.eURL.Information), null, true, null, (UiManager.ePanel.Middle));
        }

        private IEnumerator wait_busy()
        {
            // The pop is held back until HomeManager has finished its current command.
            while (SingletonBase<HomeManager>.Instance.isCommandExecuting == true)
            {
                yield return null;
            }
            HomeManager.PopUiReq();
        }
    }
}// namespace Telrorex
