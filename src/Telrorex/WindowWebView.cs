/*
 * Window hosting an ActionWebView, whose URL is exposed through url. UiStart pushes the info text:
 * INFO_CONFIRM unless infoText is set before start. Closing hides the web view, waits a frame and
 * destroys it, pops the info text, and asks UiManager to close this window on the panel it was
 * instantiated on. On destroy the web view is destroyed if still present, and windowHandle is
 * removed from PorthosComm.WebViewHandle.
 */
using System.Collections;
using UnityEngine;
using Framework;

namespace Telrorex
{
public class WindowWebView : UiWindow
{

    [Header(" - Components")]
    public UILabel _titleLabel			= null;
    public ActionWebView _webView		= null;
    public UIToggle _toggle				= null;

    /// <summary>
    /// When set, this is removed from PorthosComm.WebViewHandle on destroy and then cleared, so it
    /// is removed once.
    /// </summary>
    public UiWindowHandle windowHandle	{ get; set; }

    private string _infoText			= "INFO_CONFIRM";

    public string url
    {
        get { return this._webView.m_URL; }
        set { this._webView.m_URL = value; }
    }

    public string infoText
    {
        set { this._infoText = value; }
    }

    protected override void UiStart()
    {
        base.UiStart();

        // The matching Pop happens in co_close.
        UiHomeInfoManager.Set(_infoText);
    }

    protected override void UiOnDestroy()
    {
        this.safe_webview_destroy();

        if(this.windowHandle != null)
        {
            PorthosComm.WebViewHandle.Remove( this.windowHandle );
            this.windowHandle = null;
        }
    }

    // ボタン
    public void OnPushClose()
    {
        StartCoroutine( co_close() );
    }

    private IEnumerator co_close()
    {

        if ( this._webView != null )
        {
            // The web view is hidden first and destroyed one frame later.
            this._webView.Visibility = false;
            yield return null;

            this.safe_webview_destroy();
        }

        UiHomeInfoManager.Pop();

        UiManager.CommandOption option = new UiManager.CommandOption()
        {
            panel = this.PANEL_ON_INSTANTIATED,
        };

        UiManager.CommandReq( this, UiManager.eCommand.Close, null, option );
    }

    private void safe_webview_destroy()
    {
        if ( this._webView != null )
        {
            // Destroy is given the ActionWebView component, so the component is destroyed, not the
            // GameObject it sits on; clearing the field makes later calls skip this step.
            GameObject.Destroy(this._webView);
            this._webView = null;
        }

    }
}
}
