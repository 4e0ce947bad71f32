/*
 * One row of the step-up gacha list. Initialize stores the gacha data and request callback, sets
 * the banner, fills each step slot from the price array, and shows or hides the popup, web-info
 * and cannot-draw parts. Tapping the gacha button finds the price whose step equals the current
 * step and hands the gacha type and that price to the callback. The other taps open an explanation
 * web view or the full list window.
 */
using UnityEngine;
using System;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	public class HomeStepUpGachaListItem : MonoBehaviour
	{
		/// <summary>
		/// View parts for one step slot, filled from one price entry.
		/// </summary>
		[System.Serializable]
		public class step_data_t
		{
			public UILabel					m_stepLabel;
			public UISprite					m_iconSprite;
			public UILabel					m_priceLabel;
			public UIButton					m_button;

			public GameObject				m_priceRoot;
			public UILabel					m_beforePriceLabel;
			public UILabel					m_afterPriceLabel;

			public GameObject				m_textRoot;
			public UILabel					m_salesTalkLabe;

			/// <summary>
			/// The shown cost picks free tickets first, then CP, then coin: tickets 0 and price_cp
			/// 300 show CP 300; if all are zero it stays CP with 0.
			/// </summary>
			public void Initialize( Network.GachaPrice in_gachaPrice , int in_currentStep )
			{
				Network.GameDef.ePRIZE_TYPE	prize_type	= Network.GameDef.ePRIZE_TYPE.CP;
				int		item_id		= 0;
				int		price_num	= 0;

				m_priceRoot.SetActive( false );
				m_textRoot.SetActive( false );

				if( in_gachaPrice.have_free_ticket_num > 0 )
				{	//	無料チケット
					prize_type	= Network.GameDef.ePRIZE_TYPE.ITEM;
					item_id		= 1002;
					price_num	= in_gachaPrice.have_free_ticket_num;
				}
				else if( in_gachaPrice.price_cp > 0 )
				{
					prize_type	= Network.GameDef.ePRIZE_TYPE.CP;
					price_num	= in_gachaPrice.price_cp;
				}
				else if( in_gachaPrice.price_coin > 0 )
				{
					prize_type	= Network.GameDef.ePRIZE_TYPE.DP;
					price_num	= in_gachaPrice.price_coin;
				}

				m_stepLabel.text			= in_gachaPrice.step.ToString();
				m_iconSprite.spriteName		= HomeStatics.PrizeNameToSpriteName( prize_type , item_id );
				m_priceLabel.text			= price_num.ToString();
				// Only the current step's slot can be tapped, and only if enabled: with now_step
				// 2, only the slot whose step is 2 is active.
				m_button.isEnabled			= ( in_gachaPrice.enable > 0 && in_gachaPrice.step == in_currentStep );

				// A sale message takes precedence over the before/after prices; both roots were
				// hidden above, so a slot whose optional labels are null shows neither.
				if( !string.IsNullOrEmpty( in_gachaPrice.sale_message ) && m_salesTalkLabe != null )
				{	//	セールストーク
					m_textRoot.SetActive( true );
					m_salesTalkLabe.text	= in_gachaPrice.sale_message;
				}
				else if( m_beforePriceLabel != null && m_afterPriceLabel != null )
				{	//	値引き前後の価格
					m_priceRoot.SetActive( true );
					m_beforePriceLabel.text	= in_gachaPrice.default_price_cp.ToString();
					m_afterPriceLabel.text	= in_gachaPrice.price_cp.ToString();
				}
			}
		}

		public step_data_t[]	m_stepDataArray;

		[Space(8)]
		public GameObject	m_popUpObj;
		public UILabel		m_popUpLabel;

		[Space(8)]
		public GameObject	m_extraObj;
		public UISprite		m_extraSprite;
		public UILabel		m_extraLabel;

		[Space(8)]
		public GameObject	m_cannotGachaObj;

		[Space(8)]
		public UITexture	m_baseTexture;

		[Space(8)]
		public GameObject	m_webViewRoot;
		public UILabel		m_webViewLabel;

		GachaData	m_gachaData;
		HomeGachaSelector.OnGachaRequest	m_onGachaRequest;

		void Awake()
		{
			// Keeps the popup text empty until Initialize fills it.
			m_popUpLabel.text		= string.Empty;
		}

		void Start()
		{
		}

		void Update()
		{
		}

		void OnDestroy()
		{
		}

		public void Initialize( GachaData in_gachaData , HomeGachaSelector.OnGachaRequest in_onGachaRequest )
		{
			m_gachaData				= in_gachaData;
			m_onGachaRequest		= in_onGachaRequest;

			//	バナーテクスチャ
			m_baseTexture.mainTexture	= CommonContainer.Banner.GetTexture( m_gachaData.banner_file );

			//	ステップ情報
			for( int i=0 ; i<m_stepDataArray.Length ; ++i )
			{
				step_data_t	step_data		= m_stepDataArray[i];
				// Slots beyond the number of prices are only disabled; their labels keep the
				// prefab's content.
				if( i < m_gachaData.price.Length )
				{	//	有効なPriceが配列に入っているので設定する
					step_data.Initialize( m_gachaData.price[i] , m_gachaData.now_step );
				}
				else
				{
					step_data.m_button.isEnabled	= false;
				}
			}

			//	ポップアップ
			if( !string.IsNullOrEmpty( m_gachaData.popup_msg ) )
			{
				m_popUpLabel.text	= m_gachaData.popup_msg;
				m_popUpObj.SetActive( true );
			}
			else
			{
				m_popUpObj.SetActive( false );
			}

			//	おまけ
			m_extraObj.SetActive(false);

			//	回転アイコン
			if( !string.IsNullOrEmpty( m_gachaData.url ) )
			{
				m_webViewRoot.SetActive(true);

				if( (Network.GameDef.eGACHA_TYPE)m_gachaData.gacha_type == Network.GameDef.eGACHA_TYPE.ROOM_ITEM )
				{	//	ロボ部屋
					m_webViewLabel.text		= LocalizationManager.Get( "GACHA_SELECT_STEP_UP_INFO_ROOM_ITEM" );
				}
				else
				{	//	ノーマル
					m_webViewLabel.text		= LocalizationManager.Get( "GACHA_SELECT_STEP_UP_INFO" );
				}
			}
			else
			{
				m_webViewRoot.SetActive(false);
			}

			//	ガチャを引けない状態の表示
			bool	is_active		= Array.Exists( m_gachaData.price , (Network.GachaPrice price) => { return ( price.enable > 0 ); } );
			m_cannotGachaObj.SetActive(!is_active);
		}

		public void OnClickGachaButton()
		{	//	タップ時

			//	現在のステップ状態のプライスを見つけてガチャリクエスト
			int index	= Array.FindIndex( m_gachaData.price , (Network.GachaPrice price) => { return ( price.step == m_gachaData.now_step ); } );
			if( index >= 0 )
			{
				Network.GachaPrice price	= m_gachaData.price[index];
				m_onGachaRequest( (Network.GameDef.eGACHA_TYPE)m_gachaData.gacha_type , price );
			}
		}

		public void OnClickExplanation()
		{	//	解説タップ
			string titleKey	= "GACHA_SELECT_STEP_UP_EXPLANATION_TITLE";
			// The title key switches to the room-item key for room-item gachas.
			if (m_gachaData.gacha_type == (int)GameDef.eGACHA_TYPE.ROOM_ITEM)
			{	//	ロボット部屋ガチャかどうかでUIが変わる
				titleKey = "GACHA_SELECT_ROOM_ITEM";
			}
			
			string title	= LocalizationManager.Get(titleKey);
			UiWindowFactory.OpenWebView( title , m_gachaData.url , "INFO_WINDOW_CLOSE_1" , false );
		}

		public void OnClickShowListButton()
		{	//	リストタップ
			// Opens the list window and passes it this row's gacha data.
			UiHandle	handle		= UiWindowFactory.Open( eWindow.GachaListInformation );
			HomeGachaListInformation	window	= handle.InstanceAs<HomeGachaListInformation>();
			window.Initialize( m_gachaData );
		}

	}
}
