/*
 * Places a native web view over the screen area covered by an NGUI widget, loads a page into it,
 * and turns messages sent back from the page into a command and query parameters raised through a
 * static event. All instances share one static host GameObject parented under the StaticManager
 * singleton. The first Start creates that host and initializes its web view with this instance's
 * handler; later instances reuse it and reset the callback to their own handler. Margins are
 * recomputed every frame but sent to the web view only when the widget's bounds change. OnDestroy
 * hides the view and loads a blank page instead of destroying it.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;
using Framework.Extension;
using System;

namespace Framework
{
	public class ActionWebView : MonoBehaviour
	{
		public delegate void WebViewDelegate(string cmd, Dictionary<string, string> qparams, string msg);
		public static event WebViewDelegate onClickWebView;

		public UIWidget m_targetWidget;
		public string m_URL = "http://dorbetor.jp/";

		private UIRoot m_uiRoot;
		private WebViewObject m_webViewObject;
		private Bounds m_bounds;
		private static GameObject m_webViewRoot;

		public bool Visibility {
			set {
				m_webViewObject.SetVisibility(value);
			}
		}

	    protected virtual void Awake () 
		{
			if( m_targetWidget == null ) {
			}

			// A sprite target is made fully transparent so that only the web view shows in its
			// place.
			if( m_targetWidget && m_targetWidget is UISprite ) {
				(m_targetWidget as UISprite).alpha = 0f;
			}

			m_webViewObject = gameObject.AddComponent<WebViewObject>();
			StaticManager.Push(gameObject);
		}
	   
	    protected virtual void Start()
		{
			if ( !m_webViewRoot ) {
				m_webViewRoot = new GameObject("webview");
				m_webViewRoot.transform.parent = SingletonBase<StaticManager>.Instance.transform;
				m_webViewObject = m_webViewRoot.AddComponent<WebViewObject>();
				m_webViewObject.Init(OnClickWebView, true);
			}
			else {
				// The shared host may already carry a WebViewObject, so it is reused and only the
				// message callback is replaced.
				m_webViewObject = m_webViewRoot.AddComponentIfNecessary<WebViewObject>();
				m_webViewObject.SetCallback(OnClickWebView);
			}

			CalcMargins();
	        m_webViewObject.LoadURL(m_URL);
			m_webViewObject.SetVisibility(true);
		}
	    
		protected virtual void Update()
		{
		    CalcMargins();
		}
	    
		protected virtual void OnDestroy()
		{
			if (m_webViewObject != null)
			{
				m_webViewObject.SetVisibility(false);
				m_webViewObject.LoadURL("about:blank");
			}
			StaticManager.Pop( gameObject );
		}

		public virtual void OnClickWebView(string msg)
		{
			string cmd;
			Dictionary<string, string> qparams;
			GetUriMessage(out cmd, out qparams, msg);
			if (onClickWebView != null) {
				onClickWebView(cmd, qparams, msg);
			}
		}

		private void CalcMargins()
		{
			if (m_targetWidget != null)
			{
				if (m_uiRoot == null) {
					m_uiRoot = m_targetWidget.gameObject.GetComponentInParent<UIRoot>();
				}

	            Camera cam = NGUITools.FindCameraForLayer(m_targetWidget.gameObject.layer);
				if (cam != null) {
		            Rect rect = cam.rect;
		            float fullHeight = 1f;
		            // fullHeight converts NGUI units to screen pixels; with Flexible scaling it
		            // stays at 1.
		            if (m_uiRoot && m_uiRoot.activeScaling != UIRoot.Scaling.Flexible) {
		                fullHeight = m_uiRoot.GetPixelSizeAdjustment(Mathf.CeilToInt(Screen.height * rect.height));
		            }

		            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cam.transform, m_targetWidget.transform, true, true);

					if (bounds != m_bounds) {
			            int realScreenWidth = StaticManager.RealScreenWidth;
			            int realScreenHeight = StaticManager.RealScreenHeight;
			            // These ratios map Screen pixels to the real device resolution reported by
			            // StaticManager; for example, 1920 real over 960 Screen gives 2.
			            float wrate = (float)realScreenWidth / Screen.width;
			            float hrate = (float)realScreenHeight / Screen.height;
			            
			            float x = Screen.width * (rect.x + rect.width * 0.5f);
			            float y = Screen.height * (rect.y + rect.height * 0.5f);
			            // Bounds are relative to the camera, so edges are offset from the viewport
			            // center (x, y). For example, with a 960x640 full-viewport camera, rates
			            // and fullHeight of 1, and a 400x200 widget centered at (0,100): left =
			            // 280, bottom = -200+320 = 120, width = 400, height = 200.
			            int left = Mathf.RoundToInt(((bounds.center.x - bounds.size.x / 2f) / fullHeight + x) * wrate);
			            int bottom = Mathf.RoundToInt((-(bounds.center.y + bounds.size.y / 2f) / fullHeight + y) * hrate);
			            int width = Mathf.RoundToInt(bounds.size.x / fullHeight * wrate);
			            int height = Mathf.RoundToInt(bounds.size.y / fullHeight * hrate);
			            
			            // Continuing the example, the margins are 280, 120, 960-680 = 280 and
			            // 640-320 = 320. Each margin is clamped at zero, so a widget that reaches
			            // past the screen edge never yields a negative margin.
			            m_webViewObject.SetMargins(Mathf.Max(left, 0), Mathf.Max(bottom, 0),
			                									Mathf.Max(realScreenWidth - (left + width), 0),
			                									Mathf.Max(realScreenHeight - (bottom + height), 0));

						m_bounds = bounds;
					}
				}
			}
		}

		/// <summary>
		/// Splits the message at the first '?' into the command and then into '&amp;'-separated
		/// pairs. For example, "open?id=5&amp;flag" gives cmd "open" with id="5" and flag="". A
		/// repeated key keeps its last value, text after a second '=' in a pair is dropped, and
		/// nothing is unescaped. A message without '?' becomes the whole command with an empty
		/// dictionary, and a null message throws.
		/// </summary>
		protected void GetUriMessage(out string cmd, out Dictionary<string, string> qparams, string msg)
		{
			qparams = new Dictionary<string, string>();
			var qidx = msg.IndexOf('?');
			if (qidx >= 0)
			{
				cmd = msg.Substring(0, qidx);
				var qs = msg.Substring(qidx + 1).Split('&');
				foreach (var param in qs)
				{
					var q = param.Split('=');
					qparams[q[0]] = q.Length > 1 ? q[1] : string.Empty;
				}
			}
			else
			{
				cmd = msg;
			}
		}
	}
}
