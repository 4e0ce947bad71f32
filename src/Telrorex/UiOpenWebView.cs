/*
 * When clicked, opens the in-app web view, titled with the localized m_titleKey, on the URL looked
 * up for m_url, and passes m_infoTextKey through unchanged.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// WebViewを開くボタン処理.
    /// </summary>
    public class UiOpenWebView : MonoBehaviour
    {
        public string m_titleKey = null;
        [Space(8)]
        public NetworkData.eURL m_url;
        [Space(8)]
        public string m_infoTextKey = null;

        private void OnClick()
        {
            UiWindowFactory.OpenWebView(
                Framework.LocalizationManager.Get(m_titleKey),
                PorthosComm.networkData.GetURL(m_url),
                m_infoTextKey
            );
        }
    }
}
