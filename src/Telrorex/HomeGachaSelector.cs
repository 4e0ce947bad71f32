/*
 * Runs the gacha selection window. On prepare it fetches the gacha and banner lists from the
 * server, sets tab badges and names, loads the textures and builds one list cell per gacha under
 * the tab chosen by its gacha type. A price button click flows from callbackOnGachaRequestClicked
 * (balance check, remember the request) to gacha_confirm (dialog) to the HomeGacha sequence.
 * callbackGachaEvent then re-enables the return button when the sequence ends. The static Instance
 * lets SetButtonEnable reach the open window, and InitialTab passes a one-shot starting tab in
 * from outside.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telrorex;
using Telrorex.Network;
using Framework;
using Framework.Generic;

namespace Telrorex {
		public class HomeGachaSelector : UiWindow {
				/// <summary>
				/// The signature list cells use to report the chosen gacha type and price.
				/// </summary>
				public delegate void OnGachaRequest(GameDef.eGACHA_TYPE e_type, GachaPrice gachaPrice);
				
				public enum eTab
				{
						Normal,
						Event,
                        Room,
				};
				
				private static readonly eTab DEFAULT_TAB = eTab.Event;
				private static HomeGachaSelector _instance = null;
				private static eTab _initialTab = DEFAULT_TAB;		

				public static HomeGachaSelector	Instance
				{
						get { return _instance; }
						set
						{
								if( value != null )
								{
								}
								_instance = value;
						}
				}
				
				/// <summary>
				/// Reading it resets the value to DEFAULT_TAB, so a tab set before opening applies
				/// to a single read only, in select_tab().
				/// </summary>
				public static eTab	InitialTab
				{
						get
						{
								eTab tmp = _initialTab;
								_initialTab	= DEFAULT_TAB;
								
								return tmp;
						}
						set { _initialTab = value; }
				}
				
				///リクエストするガチャの種類
                public GameDef.eGACHA_TYPE		RequestedGachaType
				{
						get { return gacha_type; }
						private set { gacha_type = value; }
				}
				///リクエストするガチャのID
                public int				RequestedGachaID
				{
						get { return gacha_id; }
						private set { gacha_id = value; }
				}
				///リクエストするガチャの回数
				public int				RequestedGachaCount
				{
						get { return gacha_count; }
						private set { gacha_count = value; }
				}
				///リクエストするガチャのコイン
				public int				RequestedGachaCoin
				{
						get { return gacha_coin; }
						private set { gacha_coin = value; }
				}
				///リクエストするガチャの石
				public int				RequestedGachaCp
				{
						get { return gacha_cp; }
						private set { gacha_cp = value; }
				}


				/// <summary>
				/// Holds the scene objects of one tab. SetActive toggles its page, arrow and button
				/// look, and also resets the scroll view when the tab is shown.
				/// </summary>
				[Serializable]
				public class tab_t {
						public GameObject m_rootObj;
						public GameObject m_arrowObj;
						public UIButton m_button;
						public GameObject m_buttonActiveObj;
						public GameObject m_buttonDeactiveObj;
						public UIScrollView m_scrollView;
						public Transform m_cellRoot;
						public GameObject m_badgeObj;
						public UILabel m_label;
						[NonSerialized]
						public float m_cellOffsetY;

						public void SetActive(bool in_onoff)
						{
								m_rootObj.SetActive(in_onoff);
								m_arrowObj.SetActive(in_onoff);
								m_buttonActiveObj.SetActive(in_onoff);
								m_buttonDeactiveObj.SetActive(!in_onoff);

								if (in_onoff)
								{
										m_scrollView.ResetPosition();
										m_scrollView.UpdateScrollbars();
								}
						}
				}

				/// <summary>
				/// Indexed by eTab: Normal is 0, Event is 1 and Room is 2.
				/// </summary>
				[ArrayEnumLabel(typeof(eTab))]
				[Header("- HomeGachaSelector")]
				[SerializeField]
				tab_t[] m_tabArray;

				[Space(8)]
				[SerializeField]
				private UiBanner				_uiBanner;

                private List<GachaData>			_gacha_list = new List<GachaData>();

                int gacha_count = 0;
                int gacha_coin = 0;
                int gacha_cp = 0;

                GameDef.eGACHA_TYPE gacha_type = GameDef.eGACHA_TYPE.NORMAL;
                /// <summary>
                /// Starts at -1 and is set only by a gacha request. select_tab() uses it to reopen
                /// the tab holding the last requested gacha when the list is rebuilt.
                /// </summary>
                int gacha_id = -1;
                
                bool m_is_firstExecute = false;

                /// <summary>
                /// Indexed by eTab. co_Prepare fills slots 0, 1 and 2 from three tab-name fields of
                /// the banner response.
                /// </summary>
                string[] tab_names = new string[ System.Enum.GetNames( typeof( eTab ) ).Length ];

                //----------------------------------------------------------

                protected override void UiAwake()
				{
						base.UiAwake();

						Instance = this;

						// Opening the window hides every tab badge and clears the shared gacha
						// badge flag, then refreshes the home badges.
						Array.ForEach(m_tabArray, (tab) => {tab.m_badgeObj.SetActive( false );} );
						PorthosComm.networkData.isGachaBadgeActive = false;
						PorthosHome.SetBadge();

						// True when the home gacha tutorial flag is not yet set; UiStart then runs
						// tutorial().
						m_is_firstExecute = !PorthosComm.networkData.CheckTutorialFlag( GameDef.eTUTORIAL_FLAG_TYPE.HOME_GACHA );
				}

				protected override void onStartPreparing()
				{
						StartCoroutine(co_Prepare());
				}

				protected override void	UiStart()
				{
						base.UiStart();

                        if( m_is_firstExecute == true )
						{
								StartCoroutine( tutorial() );
						}
				}

				protected override void	UiOnDestroy()
				{
						// Clears the home busy state first. Instance is reset last, so
						// SetButtonEnable does nothing once the window is gone.
						HomeManager.Instance.ClearChildBusy();
						base.UiOnDestroy();
						Instance = null;
				}

				public void OnClickEventTab()
				{
						select_tab( eTab.Event );
				}

				public void OnClickNormalTab()
				{
						select_tab( eTab.Normal );
				}

				public void OnClickRoomTab()
				{
						select_tab( eTab.Room );
				}
				
				/// <summary>
				/// gacha_confirm subscribes this on Yes. At OnEnd it unsubscribes, so each draw
				/// handles its end once. When the last response marks the room item as over (value
				/// 1), it shows the mailbox notice.
				/// </summary>
				public void callbackGachaEvent( HomeGacha.eEvent id ){
						if( id == HomeGacha.eEvent.OnEnd )
						{
								// ガチャシーケンス終了時にイベントを解除
								HomeGacha.Event -= callbackGachaEvent;
								isReturnButtonEnabled = true;
								
								// ルームアイテムが重複でメールボックスに送られた場合
								if( PorthosComm.networkData.lastGachaExecResponse != null && PorthosComm.networkData.lastGachaExecResponse.is_room_item_over == 1)
								{
										StartCoroutine(co_NotifyRoomGachaSendedToMailBox());
								}
						}
				}
				
				public void CallbackOnClickOpenList()
				{
						StartCoroutine( "open_list" );
				}

				/// <summary>
				/// Affects every UIButton that GetComponentsInChildren finds under the open window,
				/// and does nothing when no window is open.
				/// </summary>
				public static void SetButtonEnable( bool in_onoff )
				{
						if( Instance != null )
						{
								foreach( UIButton uiButton in Instance.GetComponentsInChildren<UIButton>() )
								{
										uiButton.isEnabled = in_onoff;
								}
						}
				}

				public void RefreshGachaList( GachaData[] in_gacha_list, BannerData[] in_banner_list )
				{
						refresh_gacha_list( in_gacha_list, in_banner_list );
				}

				/// <summary>
				/// Resets every tab's offset, adds cells in list order so each tab stacks its cells
				/// top to bottom, then picks the tab to show.
				/// </summary>
				private void prepare_list()
				{
						Array.ForEach(m_tabArray, (tab) => {tab.m_cellOffsetY = 0.0f;} );
						
						for( int i = 0; i < _gacha_list.Count; i++ )
						{
								addListItem( _gacha_list[i] );
						}

						select_tab();
				}

				private void addListItem( GachaData data )
				{
						eTab eType = get_tab( data );
						tab_t tab = m_tabArray[(int)eType];
						GameObject itemObj = null;

						// A gacha with now_step above 0 uses the step-up cell, which sets itself
						// up through Initialize.
						if( data.now_step > 0 )
						{
								itemObj = create_step_up_gacha_list_item( data, tab );
						}
						else
						{
								itemObj = create_gacha_list_item( data, tab );
						}
						
						HomeGachaCellSize size = itemObj.GetComponent<HomeGachaCellSize>();
						// Cells stack downward. With heights 200 and 150, the first cell sits at y
						// 0, the second at -200, and the next offset becomes -350.
						itemObj.transform.position = Vector3.zero;
						itemObj.transform.localPosition = new Vector3( 0.0f, tab.m_cellOffsetY, 0.0f );
						tab.m_cellOffsetY -= size.height;

                        // A tab label is set only when the tab gets at least one cell.
                        tab.m_label.text = tab_names[(int)eType];
				}

				private GameObject create_gacha_list_item( GachaData in_gachaData, tab_t in_tab )
				{
						GameObject itemObj = HomeGachaFactory.CreateListItem( HomeGachaFactory.eListType.Gacha, in_tab.m_cellRoot );
						itemObj.SetActive( true );
						
						HomeGachaListItem item = itemObj.GetComponent<HomeGachaListItem>();
						item.Data = in_gachaData;
						item.onShowListButtonClicked += callbackOnShowListButtonClicked;
						item.onGachaRequestButtonClicked += callbackOnGachaRequestClicked;

						// More than one price means the two-button layout. With a single price
						// only BtnFirst is filled and the second button is erased. The loop stops
						// at the enum count of 2, so any further prices are ignored.
						bool b_premiumGacha	= in_gachaData.price.Length > 1;
						for( int i = 0; i < System.Enum.GetValues( typeof( HomeGachaListItem.eButtonKind ) ).Length; i++ )
						{
								if( !b_premiumGacha && i > 0 )	break;
								
								GachaPrice price		= in_gachaData.price[i];
								HomeGachaListItem.eButtonKind eButtonKind	= (HomeGachaListItem.eButtonKind)i;
								
								item.SetPrice                   ( eButtonKind, price );
								item.SetGachaEnable            ( eButtonKind, price.enable );
						}
						
						if( !b_premiumGacha )
						{
								item.EraseGachaSecond();
						}

						return itemObj;
				}

				private GameObject create_step_up_gacha_list_item( GachaData in_gachaData, tab_t in_tab )
				{
						GameObject itemObj = HomeGachaFactory.CreateListItem( HomeGachaFactory.eListType.StepUpGacha, in_tab.m_cellRoot );
						HomeStepUpGachaListItem item = itemObj.GetComponent<HomeStepUpGachaListItem>();

						item.Initialize( in_gachaData, callbackOnGachaRequestClicked );

						return itemObj;
				}

				private IEnumerator	gacha_confirm( GameDef.eGACHA_TYPE e_type, GachaPrice gacha_price )
				{
						// Picks the confirmation text by gacha type. EVENT uses the step-up text
						// when the price has a step above 0, and any unlisted type uses the normal
						// text.
						int num					= gacha_price.count;
						int money				= gacha_price.price_coin;
						int cp					= gacha_price.price_cp;

						bool is_ticket			= gacha_price.have_free_ticket_num > 0;
								
						string format = null;
						switch( e_type )
						{
								case GameDef.eGACHA_TYPE.NORMAL:	default:	format	= Localization.Get( "GACHA_SELECT_NORMAL_CONFIRMATION" );		break;
								case GameDef.eGACHA_TYPE.PREMIUM:			format	= Localization.Get( "GACHA_SELECT_PREMIUM_CONFIRMATION" );		break;
								case GameDef.eGACHA_TYPE.EVENT:
										if( gacha_price.step > 0 )
										{
												format = Localization.Get( "GACHA_SELECT_STEP_UP_CONFIRMATION" );
										}
										else
										{
												format = Localization.Get( "GACHA_SELECT_EVENT_CONFIRMATION" );
										}
										break;
								case GameDef.eGACHA_TYPE.ROOM_ITEM:			format	= Localization.Get( "GACHA_SELECT_ROOM_ITEM_CONFIRMATION" );	break;
						}

						// During the tutorial startup no dialog is shown and the result stays Yes,
						// so the draw starts at once.
						bool confirm = SingletonBase<HomeStatics>.Instance.m_startup != Home.eStartup.Tutorial;
						UiDialogHandle.eResult result = UiDialogHandle.eResult.Yes;

						if( confirm )
						{
								int item_id = 0;
						
								// With free tickets the dialog gets the ticket item id for the
								// gacha type and an amount of 1 in place of the coin price.
								if( is_ticket )
								{
										const int ITEM_ID_TICKET_NORMAL		= 1000;
										const int ITEM_ID_TICKET_PREMIUM	= 1001;
										const int ITEM_ID_TICKET_EVENT		= 1002;
										
										switch( e_type )
										{
												case GameDef.eGACHA_TYPE.NORMAL:		default:			item_id = ITEM_ID_TICKET_NORMAL;	break;
												case GameDef.eGACHA_TYPE.PREMIUM:							item_id = ITEM_ID_TICKET_PREMIUM;	break;
												case GameDef.eGACHA_TYPE.EVENT:								item_id	= ITEM_ID_TICKET_EVENT;	break;
										}
										
										money = 1;
								}

								UiDialogHandle handle = UiDialogFactory.OpenGacha(e_type, money, cp, item_id, string.Format(format, num), UiManager.ePanel.Middle, false);
										
								// ホームボタンを無効
								isReturnButtonEnabled = false;
								
								yield return StartCoroutine(handle.WaitForResponse());
								
								result = handle.Result;
						}
						
						switch( result )
						{
								case UiDialogHandle.eResult.Yes:
										// ガチャシーケンス呼び出し
										HomeGacha.Event += callbackGachaEvent;
										HomeGacha.Start( HomeGacha.eSequence.Normal );
										break;
								case UiDialogHandle.eResult.No:
										isReturnButtonEnabled = true;
										break;
								default:
										// 「はい/いいえ」ダイアログ表示中にホームに戻されても通る経路
										isReturnButtonEnabled = true;
										break;
						}
				}

				/// <summary>
				/// Skips the balance check when tickets are held. Otherwise CP is tested first: a
				/// 300 CP price with 100 CP owned opens the CP shop. If that test passes, coins are
				/// compared, and a price of 0 coins always passes.
				/// </summary>
				private void callbackOnGachaRequestClicked(GameDef.eGACHA_TYPE e_type, GachaPrice gacha_price )
				{
						int id					= gacha_price.gacha_id;

						int num					= gacha_price.count;
						int money				= gacha_price.price_coin;
						int cp					= gacha_price.price_cp;

						bool is_ticket			= gacha_price.have_free_ticket_num > 0;
						
						int money_num			= PorthosComm.userData.coin;
						int cp_num				= PorthosComm.userData.cp;

						if( !is_ticket )
						{
								if( cp > 0 && cp_num < cp )
								{
										StartCoroutine( SingletonBase<ShopManager>.Instance.OpenLackMoneyProcess( HomeShopMoney.eShopType.CP, UiManager.ePanel.Middle ) );
										return;
								}
								else if( money_num < money )
								{
										StartCoroutine( SingletonBase<ShopManager>.Instance.OpenLackMoneyProcess( HomeShopMoney.eShopType.COIN, UiManager.ePanel.Middle ) );
										return;
								}
						}

						//リクエストするガチャの情報をメンバ変数に保存する
						RequestedGachaType				= e_type;
						RequestedGachaID				= id;
						RequestedGachaCount				= num;
						RequestedGachaCoin				= money;
						RequestedGachaCp				= cp;

						StartCoroutine( gacha_confirm( e_type, gacha_price ) );
				}
				
				private void	callbackOnShowListButtonClicked(HomeGachaListItem item)
				{
						UiHandle handle = UiWindowFactory.Open(eWindow.GachaListInformation, UiManager.ePanel.Middle);
						handle.InstanceAs<HomeGachaListInformation>().Initialize(item.Data);
				}

				/// <summary>
				/// Adds a temporary SimServerComm, polls it each frame until it finishes, then
				/// removes it. On failure the textures are skipped, but the list is still built
				/// from whatever _gacha_list holds. selfPrepared is set only after the fade starts.
				/// </summary>
				private IEnumerator	co_Prepare()
				{
						BannerData[] banner_array = null;
						_uiBanner.Hide();

						SimServerComm comm = gameObject.AddComponent<SimServerComm>();
						
						comm.RequestComm
						(
								GameGachaBannerRequest.Create(),
								(bool success, ServerWebResponse response ) =>
								{
										if( success )
										{
												GameGachaBannerResponse gacha_banner_response	= response as GameGachaBannerResponse;
												
												if( gacha_banner_response != null )
												{
														_gacha_list.Clear();

														_gacha_list.AddRange( gacha_banner_response.gacha_list );

														// Only the Event and Normal badges come from the
														// response; the Room badge stays hidden from
														// UiAwake.
														set_bagde_active( eTab.Event,	gacha_banner_response.gacha_badge_event > 0	);
														set_bagde_active( eTab.Normal,	gacha_banner_response.gacha_badge_normal > 0	);

														if( gacha_banner_response.banner_list.Length > 0 )
														{
																banner_array = gacha_banner_response.banner_list;
														}

														tab_names[0] = gacha_banner_response.tab_name_coin_gacha;
														tab_names[1] = gacha_banner_response.tab_name_cp_gacha;
														tab_names[2] = gacha_banner_response.tab_name_gakuya_gacha;
												}
										}
								}
						);

						while( comm.isCommunicating )
						{
								yield return null;
						}

						Destroy( comm );


						if( comm.isSuccess )
						{
								// Every banner texture is loaded, but only the first banner is
								// shown.
								if( banner_array != null && banner_array.Length >= 1 )
								{
										yield return CommonContainer.Banner.LoadTexture( banner_array, false );
										_uiBanner.bannerData = banner_array[0];
										_uiBanner.Show();
								}

                                List<string> load_texture_names = new List<string>();
								foreach( var data in _gacha_list )
								{
										load_texture_names.Add( data.banner_file );
								}
								// The banner textures of all gacha cells load before prepare_list,
								// since each cell's Data setter reads its texture by file name.
								yield return CommonContainer.Banner.LoadTexture( load_texture_names.ToArray(), false );

						}

						prepare_list();
						yield return StartCoroutine( fade_wait() );
						selfPrepared	= true;
				}

				private IEnumerator	fade_wait()
				{
						// Waits one frame when the window is not opened yet, then fades to clear.
						if( !Opened ) yield return null;

						Fade.Start( Color.clear );
				}
				
				/// <summary>
				/// Blocks touch input until the scene change is done and the player closes the room
				/// item mailbox notice.
				/// </summary>
				private IEnumerator	co_NotifyRoomGachaSendedToMailBox() {
						Touchable = false;
				
						while( !SceneManager.IsDone )
						{
								yield return null;
						}
						
						UiDialogHandle done_handle = UiDialogFactory.OpenConfirmation( "GACHA_SELECT_SEND_ROOM_ITEM_T", "GACHA_SELECT_SEND_ROOM_ITEM_C" );								
						yield return StartCoroutine(done_handle.WaitForResponse());

						Touchable = true;
				}
				
				/// <summary>
				/// Replaces the gacha list and banner, collects the children of every tab's cell
				/// root, destroys them and rebuilds the cells. Unlike co_Prepare, it loads no
				/// textures.
				/// </summary>
				private void refresh_gacha_list( GachaData[] in_gacha_list, BannerData[] in_banner_list )
				{
						_uiBanner.Hide();
						_gacha_list.Clear();
						_gacha_list.AddRange( in_gacha_list );

						if( in_banner_list.Length > 0 )
						{
								_uiBanner.Show();
								_uiBanner.bannerData = in_banner_list[0];
						}

						Array.ForEach( m_tabArray, (tab) =>
							                     	{
															List<GameObject> children = new List<GameObject>();
															for( int i = 0; i < tab.m_cellRoot.childCount; ++i )
															{
																	GameObject obj = tab.m_cellRoot.GetChild( i ).gameObject;
																	if( obj == null ) continue;
							
																	children.Add( obj );
															}
							         
													       	children.ForEach( (go) => { Destroy(go); } );
								                     	}
							           	);
				
						prepare_list();
				}

				/// <summary>
				/// Disables only the buttons that are enabled now and remembers them. It then waits
				/// half a second, shows the four-page balloon, re-enables the same buttons,
				/// restores the home status buttons and sends the tutorial flag.
				/// </summary>
				private IEnumerator	tutorial()
				{
						HomeStatus.SetButtonEnable( false, true );
						UIButton[] button_array = Array.FindAll<UIButton>( this.GetComponentsInChildren<UIButton>(), (UIButton button) => { return button.isEnabled; } );

						Array.ForEach<UIButton>( button_array, (UIButton button) => { button.isEnabled = false; } );
						yield return new WaitForSeconds( 0.5f );
						
					 	yield return StartCoroutine( UiDialogFactory.OpenTutorialHooBalloon( DialogTutorialHooBalloon.ePosition.Middle, true, false,
                                                                                             										"TUTORIAL_HOME_GACHA_1_1",
                                                                                             										"TUTORIAL_HOME_GACHA_1_2",
                                                                                             										"TUTORIAL_HOME_GACHA_1_3",
                                                                                             										"TUTORIAL_HOME_GACHA_1_4" ).WaitForResponse() );

						Array.ForEach<UIButton>( button_array, (UIButton button) => { button.isEnabled = true; } );
						HomeStatus.SetButtonEnable( true, false );

						PorthosComm.SendTutorialFlag( GameDef.eTUTORIAL_FLAG_TYPE.HOME_GACHA, false );
				}
				
				private void select_tab()
				{
						// Reading InitialTab resets it. A gacha whose prices contain the last
						// requested id overrides it.
						eTab eType = InitialTab;
		
						foreach( var data in _gacha_list )
						{
								if( Array.Exists( data.price, (price) => { return price.gacha_id == gacha_id; } ) )
								{
										eType = get_tab( data );
										break;
								}
						}

						select_tab( eType );
				}
				
				private void select_tab( eTab in_tab )
				{
						for( int i = 0; i < m_tabArray.Length; ++i )
						{
								m_tabArray[i].SetActive( (int)in_tab == i );
						}
				}
				
				private eTab get_tab( GachaData in_gachaData )
				{
						// PREMIUM and any unlisted type fall to the Normal tab.
						GameDef.eGACHA_TYPE gacha_type = (GameDef.eGACHA_TYPE)in_gachaData.gacha_type;
						
						eTab eTab = eTab.Normal;
						switch( gacha_type )
						{
								case GameDef.eGACHA_TYPE.EVENT:				eTab = eTab.Event;			break;
								case GameDef.eGACHA_TYPE.NORMAL:			eTab = eTab.Normal;			break;
								case GameDef.eGACHA_TYPE.ROOM_ITEM:			eTab = eTab.Room;			break;
						}

						return eTab;
				}

				private void set_bagde_active( eTab in_eTab, bool in_onoff )
				{
						tab_t tab = m_tabArray[(int)in_eTab];
						tab.m_badgeObj.SetActive( in_onoff );
				}
		}
}
