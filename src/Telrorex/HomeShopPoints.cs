/*
 * Runs the points shop window. When preparation starts, it requests the item list through the
 * SimServerComm on this object and polls until the request ends. It then shows the banner, the
 * player's points and one cell per item, and only after that sets selfPrepared. Each cell calls
 * back into on_click_cell, which opens a dialog chosen by whether the points cover the price; on
 * Yes it sends a buy request and rebuilds the list from the response. m_currentPoints is shared by
 * both paths and written through currentPoints, which also refreshes the label.
 */
using UnityEngine;
using System;
using System.Collections;
using Framework;
using Network = Telrorex.Network;
using Debug = Framework.Debug;

namespace Telrorex
{
	public class HomeShopPoints : UiWindow
	{
		// 設定項目こちらに移動
		[UnityEngine.Header( "- HomeShopPoints" )]
		public GameObject       m_cellPrefab   = null;
		public GameObject       m_dialogPrefab = null;

		[UnityEngine.Space(8)]
		public UiBanner         m_banner         = null;

		[UnityEngine.Space(8)]
		public UILabel          m_pointsLabel    = null;

		[UnityEngine.Space(8)]
		public UIScrollView     m_scrollView     = null;
		public UIGrid           m_grid           = null;

		private	int				m_currentPoints = 0;
		/// <summary>
		/// Writing through this setter keeps the label in step; "#,0" groups thousands, so 12345
		/// shows as 12,345 and 0 as 0.
		/// </summary>
		int currentPoints
		{
			get { return m_currentPoints; }
			set
			{
				m_currentPoints = value;
				m_pointsLabel.text = m_currentPoints.ToString( "#,0" ) ;
			}
		}

		private string				m_url = string.Empty ;
		protected override void UiAwake()
		{
			base.UiAwake() ;
			// Set directly rather than through currentPoints, so the label stays blank instead of
			// showing 0 until the list arrives.
			m_pointsLabel.text = string.Empty ;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine( routine_load_item() ) ;
		}

		/// <summary>
		/// ヘルプボタン
		/// </summary>
		public void OnClickHelp()
		{
			UiWindowFactory.OpenWebView( LocalizationManager.Get("SHOP_POINTS_HELP_TITLE"), m_url, "INFO_WINDOW_CLOSE_1", false, null, UiManager.ePanel.Middle );
		}


		/////////////////////////////////////

		private IEnumerator routine_load_item()
		{
			SimServerComm comm = GetComponent<SimServerComm>() ;

			Network.GamePointShopItemListResponse  item_list_response = null ;
			// The callback keeps the response only on success and only if it is of the list type;
			// otherwise item_list_response stays null.
			comm.RequestComm
			(
				Network.GamePointShopItemListRequest.Create(),
				(bool success, ServerWebResponse response) =>
				{
					if( success )
					{
						item_list_response = response as Network.GamePointShopItemListResponse ;
					}
				},
				null
			);
			while( comm.isCommunicating )
			{
				yield return null ;
			}

			// If the request fails or returns no list, selfPrepared is never set. The banner
			// texture is awaited before bannerData is assigned.
			if( item_list_response != null && item_list_response.shop_item_list != null )
			{
				yield return CommonContainer.Banner.LoadTexture( item_list_response.banner_data, false );

				// バナー設定
				m_banner.bannerData = item_list_response.banner_data;
				currentPoints = item_list_response.current_point;
				create_cell_list( item_list_response.shop_item_list ) ;

				// ヘルプURL保存
				m_url = item_list_response.point_shop_help_url ;

				selfPrepared = true;
			}
		}

		private void on_click_cell( HomeShopPointsCell in_cell )
		{
			StartCoroutine( this.routine_on_click_cell( in_cell ) ) ;
		}


		private IEnumerator routine_on_click_cell( HomeShopPointsCell in_cell )
		{
			// 確認ダイアログ
			UiDialogHandle   handle              = UiManager.CreateDialog( m_dialogPrefab, UiManager.ePanel.Middle );
			DialogShopPoints dialog_shop_points = handle.InstanceAs<DialogShopPoints>();
			// Equal points count as enough: with 500 points, a 500-point item gets the Yes/No
			// dialog and a 501-point item gets the confirmation-only one.
			if( m_currentPoints >= in_cell.itemData.price )
			{
				dialog_shop_points.mode 		= DialogShopPoints.eMode.YesNo;
				dialog_shop_points.message 		= LocalizationManager.Get("SHOP_DIALOG_POINTS_USE_MSG");
			}
			else
			{
				dialog_shop_points.mode 		= DialogShopPoints.eMode.Confirmation;
				dialog_shop_points.message 		= LocalizationManager.Get("SHOP_DIALOG_POINTS_LACK_MSG");
			}
			dialog_shop_points.currentPoints = m_currentPoints;
			dialog_shop_points.pricePoints = in_cell.itemData.price;

			yield return StartCoroutine( handle.WaitForClose() ) ;

			// 選択結果表示
			if( handle.Result == UiDialogHandle.eResult.Yes )
			{
				Network.GamePointShopItemBuyResponse  item_buy_response = null ;
				SimServerComm comm = GetComponent<SimServerComm>() ;
				comm.RequestComm
				(
					Network.GamePointShopItemBuyRequest.Create( in_cell.itemData.shop_item_id ),
					(bool success, ServerWebResponse response) =>
					{
						if( success )
						{
							item_buy_response = response as Network.GamePointShopItemBuyResponse ;
						}
					},
					null
				);
				while( comm.isCommunicating )
				{
					yield return null ;
				}

				if( item_buy_response != null )
				{
					UiDialogFactory.OpenConfirmation( "DIALOG_INFORMATION", "SHOP_DIALOG_POINTS_USED_MSG", UiManager.ePanel.Middle, false, false );
					free_cell_list() ;
					// Destroy takes effect at the end of the frame, so waiting one frame lets the
					// old cells leave the grid before the new ones are added and repositioned.
					yield return null ;
					currentPoints = item_buy_response.current_point;
					create_cell_list( item_buy_response.shop_item_list ) ;

					PorthosComm.networkData.Set( item_buy_response );
				}
			}
		}

		private void create_cell_list( Network.PointShopItemData[] in_itemDataArray )
		{
			// The array must not be null; the load path checks this before calling. Every cell
			// gets on_click_cell as its callback.
			foreach( var itemData in in_itemDataArray )
			{
				GameObject   cell_obj = Framework.SingletonBase<Framework.UiManager>.Instance.Instantiate( m_cellPrefab, UiManager.TAG_DEFAULT, m_grid.transform ) ;
				HomeShopPointsCell cell_com = cell_obj.GetComponent<HomeShopPointsCell>() ;
				cell_com.Initialize( itemData, on_click_cell ) ;
			}

			// グリッド再配置
			m_grid.Reposition() ;

			// スクロールを真上に移動＆再計算
			m_scrollView.ResetPosition();
			m_scrollView.UpdateScrollbars();
		}

		private void free_cell_list()
		{
			foreach( Transform t in m_grid.GetChildList() )
			{
				UnityEngine.Object.Destroy( t.gameObject ) ;
			}

			// グリッド再配置
			m_grid.Reposition() ;

			// スクロールを真上に移動＆再計算
			m_scrollView.ResetPosition();
			m_scrollView.UpdateScrollbars();
		}
	}
}
