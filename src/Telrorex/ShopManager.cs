/*
 * A singleton that opens the money shop window and counts how many shop openings are outstanding.
 * OpenShop increments the counter and asks UiManager to open the shop prefab. SetShopClose
 * decrements it, so IsShopActive is true while opens outnumber closes. OpenLackMoneyProcess shows
 * a shortage dialog for CP or coins and, on Yes, opens the shop through the same path.
 */
using UnityEngine;
using System.Collections;
using Framework ;

namespace Telrorex
{
	public class ShopManager : Framework.SingletonBase<ShopManager>
	{
		[UnityEngine.SerializeField]
		private GameObject		m_ShopMoneyPrefab;
		/// <summary>
		/// This is a counter, not a flag: two opens and one close still report active. Extra
		/// SetShopClose calls push it below zero, and IsShopActive then stays false until enough
		/// opens match them.
		/// </summary>
		private int				is_active ;
		private bool			isShopActive { get{ return is_active > 0 ; } }

		// override  によって書き換えられる関数たち ==============================================
		protected override void OnSingletonAwake(){

		}

		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		/// <summary>
		/// destroy処理
		/// </summary>
		protected override void OnSingletonDestroy(){
			
		}
		// ==============================================================================



		// staticメンバー====================================================
		/// <summary>
		/// ショップ画面を開く
		/// </summary>
		/// <param name="in_type"></param>
		/// <param name="in_panel"></param>
		/// <param name="in_home">true== open後、UiWindow全体(home含む)が閉じる</param>
		static public void OpenShop( HomeShopMoney.eShopType in_type, UiManager.ePanel in_panel = UiManager.ePanel.Middle, bool in_home = false )
		{
			Instance.open_shop( in_type, in_panel, in_home ) ;
		}

		static public bool IsShopActive()
		{
			return Instance.isShopActive;
		}

		/// <summary>
		/// ショップ画面が閉じた
		/// </summary>
		static public void SetShopClose()
		{
			--Instance.is_active ;
		}
		// ==================================================================


		/// <summary>
		/// 不足分にピックアップして購入
		/// </summary>
		/// <param name="in_type"></param>
		/// <param name="in_panel"></param>
		/// <returns></returns>
		public IEnumerator OpenLackMoneyProcess( HomeShopMoney.eShopType in_type, UiManager.ePanel in_panel = UiManager.ePanel.Middle )
		{
			yield return StartCoroutine( lacking_money( in_type, in_panel ) ) ;
		}

		// private ===============================================
		private void open_shop( HomeShopMoney.eShopType in_type, UiManager.ePanel in_panel, bool in_home )
		{
			// The counter is raised before the window is requested, so IsShopActive is already
			// true when the open command is queued.
			++is_active ;

			var option = new UiManager.CommandOption();
			option.panel = in_panel;
			if( in_home )
			{
				// With in_home set, an AllClose request is queued before the Open request for the
				// shop.
				UiManager.CommandReq( UiManager.eCommand.AllClose, null, null );
			}

			// Writes the type onto the prefab passed to the open command; the value stays on the
			// prefab until the next call changes it.
			m_ShopMoneyPrefab.GetComponent<HomeShopMoney>().m_shop_type = in_type;

			UiManager.CommandReq( UiManager.eCommand.Open, m_ShopMoneyPrefab, option );

		}
		// ========================================================



		// コルーチン =============================================
		private IEnumerator lacking_money( HomeShopMoney.eShopType in_type, UiManager.ePanel in_panel )
		{
			// 不足ダイアログ
			string title = null;
			string msg = null;
			string info = null;

			// For any other shop type, title, msg and info stay null and are passed on as null.
			if ( in_type == HomeShopMoney.eShopType.CP)
			{
				title		= "DIALOG_LACKING_DIA_TITLE" ;
				msg			= "DIALOG_LACKING_DIA_MESSAGE" ;
				info 		= "INFO_NO_DIA" ;
			}
			else if (in_type == HomeShopMoney.eShopType.COIN)
			{
				title		= "DIALOG_LACKING_COIN_TITLE" ;
				msg			= "DIALOG_LACKING_COIN_MESSAGE" ;
				info 		= "INFO_NO_COIN" ;
			}

            // 購入確認ダイアログ
			UiDialogHandle handle_yesno_dialog = UiDialogFactory.OpenYesNo( title, msg, "DIALOG_RETURN", "DIALOG_GOTO_SHOP", in_panel, false ); ;
			// The home info text is overwritten one frame after the dialog opens.
			yield return null ;
			UiHomeInfoManager.Overwrite( info ) ;
			yield return StartCoroutine( handle_yesno_dialog.WaitForResponse() ) ;

			// On Yes the shop opens on the Middle panel whatever in_panel was, and without closing
			// other windows.
			if( handle_yesno_dialog.Result == UiDialogHandle.eResult.Yes )
			{
				// 購入

				OpenShop( in_type, UiManager.ePanel.Middle, false );
			}
		}
		// ========================================================
	}
}
