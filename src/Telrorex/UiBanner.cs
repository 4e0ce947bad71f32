/*
 * Home-screen banner that shows the texture for its BannerData and, when tapped, runs the action
 * the data names. Setting bannerData stores the data and loads its texture straight away. Show and
 * Hide only switch the texture component on and off. IsActiveBanner lets callers filter banners
 * before they are shown: most actions are always active, while the offer and party-registration
 * banners depend on runtime state.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// Homeのバナー.
    /// </summary>
    public class UiBanner : MonoBehaviour
    {
		public UITexture	m_uiTexture	= null;

		private Network.BannerData	m_bannerData	= null;
		public Network.BannerData	bannerData
		{
			set{
				m_bannerData	= value;
				m_uiTexture.mainTexture	= CommonContainer.Banner.GetTexture(value);
			}
		}

		/// <summary>
		/// 表示.
		/// </summary>
        public void Show()
		{
			m_uiTexture.enabled	= true;
		}

		/// <summary>
		/// 非表示.
		/// </summary>
        public void Hide()
		{
			m_uiTexture.enabled	= false;
		}
		
        public void OnClick()
        {
			// A tap does nothing until bannerData has been assigned.
			if (m_bannerData == null)    { return; }

	        switch ((Network.GameDef.eBANNER_ACTION)m_bannerData.action)
	        {
	        case Network.GameDef.eBANNER_ACTION.GACHA :
		        HomeManager.PushUiReq( HomeContainer.GetUiPrefab(Home.eUiPrefab.GachaSelector),
			        Home.ePushUiAction.CloseAllWindow );
		        break;

	        // EVENT and WEB_VIEW both open the in-app web view on the Middle panel, with the
	        // banner's param as the URL. WEB_OPEN instead hands param to the external browser.
	        case Network.GameDef.eBANNER_ACTION.EVENT :
	        case Network.GameDef.eBANNER_ACTION.WEB_VIEW :
		        UiWindowFactory.OpenWebView(
			        Localization.Get("DIALOG_INFORMATION"),
			        m_bannerData.param,
			        null,
			        false,
			        null,
			        Framework.UiManager.ePanel.Middle );
		        break;

	        case Network.GameDef.eBANNER_ACTION.PARTY_REGIST :
				// Party actions run as coroutines on the NoahPartyManager singleton, so they do
				// not depend on this banner's GameObject staying alive.
				Framework.SingletonBase<NoahPartyManager>.Instance.StartCoroutine
				(
					Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenRegisterAccount()
				);
		        break;
        
	        case Network.GameDef.eBANNER_ACTION.NOAH_OFFER:
		        TALVORA.Common.Singleton<SysNoahFacade>.Instance.Offer();
		        break;
	        
	        case Network.GameDef.eBANNER_ACTION.PARTY_FRIEND :
		        Framework.SingletonBase<NoahPartyManager>.Instance.StartCoroutine(
			        Framework.SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenMyRoom());
		        break;

			// 外部ブラウザ起動
			case Network.GameDef.eBANNER_ACTION.WEB_OPEN :
				Framework.ExternalBrowser.OpenURL( m_bannerData.param );
				break;

	        // Unknown action values are ignored.
	        default:
		        break;
	        }
		}

		/// <summary>
		/// バナーの表示可能判定.
		/// </summary>
		/// <param name="banner_data"></param>
		/// <returns></returns>
		public static bool IsActiveBanner( Network.BannerData banner_data )
		{
			bool isActive = true;
			var action = (Network.GameDef.eBANNER_ACTION)banner_data.action;
			switch( action )
			{
				case Network.GameDef.eBANNER_ACTION.NOAH_OFFER:
					isActive = SysNoahFacade.IsOfferEnable;
					break;

				case Network.GameDef.eBANNER_ACTION.PARTY_REGIST:
					// The registration banner stays active only until the account is registered.
					isActive = !Framework.SingletonBase<NoahPartyManager>.Instance.IsRegisteredAccount();
					break;
			}
			return isActive;
		}
    }
}
