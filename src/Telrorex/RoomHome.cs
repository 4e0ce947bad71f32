/*
 * Runs a room home screen: a scene singleton holds the menu, bonus gauges, displayed character,
 * item cursor, share and hide buttons, and exposes them to other code through static nested
 * classes that forward to its instance fields. LoadResourceReq must come first, since it records
 * the character id that Initialize later instantiates and that finalize unloads when the singleton
 * is destroyed. The hide button and the share coroutine both switch off the currently active
 * objects in m_buttonHideTargetObjArray plus the menu root, then turn back on only the ones they
 * switched off. RoomImpactGauge draws one bonus kind with a pulsing back bar, and
 * RoomImpactGaugeInitializer refreshes a gauge set whenever its object is enabled after
 * initialization.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
	// ================================================================================================================
	//	RoomHome

	public class RoomHome : SingletonBase<RoomHome>
	{
		// ================================================================================================================
		//	public method	

		public static bool isInitialized { get { return Instance.m_isInitialized; } }

		// ----------------------------------------------------------------
		//	メニューボタン

		public class MenuButton
		{
			/// <summary>
			/// Starts the animated set change as a coroutine on the singleton and returns at once;
			/// callers that must wait poll isChanging.
			/// </summary>
			public static void ChangeButtonSet( RoomDef.eMenuButtonSet in_menuButtonSet )
			{
				Instance.StartCoroutine( Instance.m_menu.RoutineChange( in_menuButtonSet ) );
				// Share visibility switches straight away, before the menu animation ends, and is
				// on only for the Home set.
				ShereButton.SetActive( in_menuButtonSet == RoomDef.eMenuButtonSet.Home );
			}

			public static void SetEnableAll( bool in_onoff )
			{
				Instance.m_menu.SetButtonEnableAll( in_onoff );
			}

			/// <summary>
			/// Every created button carrying this enum value is changed, so duplicates in one set
			/// all follow.
			/// </summary>
			public static void SetEnable( RoomDef.eMenuButton in_menuButton, bool in_onoff )
			{
				Instance.m_menu.SetButtonEnable( in_menuButton, in_onoff );
			}

			/// <summary>
			/// When the requested set equals the current one, RoutineChange sets and clears the
			/// flag before its first yield, so this already reads false right after ChangeButtonSet
			/// returns.
			/// </summary>
			public static bool isChanging{ get { return Instance.m_menu.isChangingMenuButtonSet; } }

			public static RoomMenuButton FindBackButton()
			{
				return Instance.m_menu.FindBackButton();
			}
		}

		// ----------------------------------------------------------------
		//	シェアボタン

		public class ShereButton
		{
			public static void SetActive( bool in_onoff )
			{
				Instance.m_shareButtonObj.SetActive( in_onoff );
			}
		}

		// ----------------------------------------------------------------
		//	インパクトゲージセット

		public class GaugeSet
		{
			/// <summary>
			/// Goes through gauge_set_t.isActive, which does nothing when the value is unchanged.
			/// </summary>
			public static void SetActive( RoomDef.eImpactGaugePos in_gaugePos, bool in_onoff )
			{
				Instance.get_gauge_set( in_gaugePos ).isActive = in_onoff;
			}

			public static bool IsActive( RoomDef.eImpactGaugePos in_gaugePos )
			{
				return Instance.get_gauge_set( in_gaugePos ).isActive;
			}

			/// <summary>
			/// Refreshes every gauge of the chosen set; the MainCast set also rebuilds the special
			/// skill message list from the current disposed items.
			/// </summary>
			public static void UpdateParameter( RoomDef.eImpactGaugePos in_gaugePos )
			{
				Instance.get_gauge_set( in_gaugePos ).UpdateParameter();

				switch( in_gaugePos )
				{
				case RoomDef.eImpactGaugePos.MainCast:
					Instance.m_spSkillMsg.UpdateParameter();
					break;
				}
			}
		}

		// ----------------------------------------------------------------
		//	アイテムカーソル

		public class ItemCursor
		{
			/// <summary>
			/// Size and depth are applied before the cursor object is switched on.
			/// </summary>
			public static void	   Activate( Vector2 in_size, int in_depth )
			{
				Instance.m_itemCursor.SetSize( in_size );
				Instance.m_itemCursor.SetDepth( in_depth );
				Instance.m_itemCursor.gameObject.SetActive( true );
			}

			public static void	Deactivate()
			{
				Instance.m_itemCursor.gameObject.SetActive( false );
			}

			/// <summary>
			/// Write-only; it moves the cursor without changing its active state.
			/// </summary>
			public static Vector3	position
			{
				set { Instance.m_itemCursor.transform.position = value; }
			}

			public static bool		disposeOK
			{
				set { Instance.m_itemCursor.disposeOK = value; }
			}
		}

		// ----------------------------------------------------------------

		public static void LoadResourceReq()
		{
			// Records the character id that Initialize instantiates and finalize unloads, so it
			// has to run before Initialize.
			Instance.load_resource_req();
		}

		public static void Initialize()
		{
			// Builds menu, gauges, character and cursor, and sets isInitialized at the end.
			Instance.initialize();
		}

		// ----------------------------------------------------------------

		public static Transform itemDisposeRoot{ get { return Instance.m_itemDisposeRoot; } }

		// ================================================================================================================
		//	protected method group	SingletonBase<T> override

		protected override void OnSingletonAwake()
		{
			// Hides both the skill explanation and the no-skill object before any UpdateParameter
			// call.
			m_spSkillMsg.Reset();
		}

		// ================================================================================================================
		//	static accessor group

		public static RoomDef.GridParam GetGridParam( RoomDef.eDisposeCategory in_category ) { return Instance.m_gridParamArray[ (int)in_category ]; }

		// ----------------------------------------------------------------

		public static void SetDispMainCastButtonActive( bool in_onoff )
		{
			// Switches the character's root object, not m_mainCastObj itself, so the character's
			// own on/off state is kept for when the root comes back.
			Instance.m_castDispButtonObj.SetActive( in_onoff );
			Instance.m_mainCastRootObj.SetActive( in_onoff );

			Instance.m_buttonHideButtonObj.SetActive( in_onoff );
		}

		public static void SetEditInfoObjActive( bool in_onoff )
		{
			Instance.m_editInfoObj.SetActive( in_onoff );
		}


		// ================================================================================================================
		//	public method group

		// ----------------------------------------------------------------
		//	センパイ表示ボタンが押された時の処理

		public void OnClickDispMainCast()
		{
			// Toggles against the current state: a shown character gets hidden, and the reverse.
			disp_main_cast( !m_mainCastObj.activeSelf );
		}

		// ----------------------------------------------------------------
		//	ぼーなす

		public void OnClickBonus()
		{
			// Acts only while the bonus button is visible; disp_main_cast hides it whenever the
			// character is hidden.
			if ( m_bonusButtonObj.activeSelf )
			{
				gauge_set_t gauge_set = get_gauge_set( RoomDef.eImpactGaugePos.MainCast );
				// Flipping the MainCast set also refreshes its gauges when it turns on, through
				// the isActive setter.
				gauge_set.isActive = !gauge_set.isActive;
				update_puzzle_bonus_button_label();
			}
		}

		// ----------------------------------------------------------------
		//	しゃれーて押した時の処理

		public void OnClickShare()
		{
			StartCoroutine( routine_share() );
		}

		// ----------------------------------------------------------------

		public void OnClickButtonHide()
		{
			// A second press while hiding is ignored, so the recorded list is not overwritten by
			// an empty one.
			if ( !m_isButtonHide )
			{
				m_isButtonHide = true;
				// Only objects that are active right now are recorded, so ones that were already
				// off stay off after restoring.
				m_buttonHidingObjList.Clear();
				System.Array.ForEach
					(	m_buttonHideTargetObjArray,
						(GameObject go) =>
						{
							if ( go.activeSelf )
							{
								m_buttonHidingObjList.Add( go );
								go.SetActive( false );
							}
						}
					);
				// The menu root is handled apart from the target array and is always turned back
				// on in Update.
				m_menu.SetActive( false );
				m_buttonHideInfoObj.SetActive( true );
			}
		}

		// ================================================================================================================
		//	private method group

		// ----------------------------------------------------------------

		void Start()
		{
		}

		// ----------------------------------------------------------------

		void Update()
		{
			// Hiding ends on any frame where the left mouse button is held; GetMouseButton reports
			// held, not only newly pressed.
			if ( m_isButtonHide )
			{
				if ( Input.GetMouseButton( 0 ) )
				{
					m_isButtonHide = false;
					m_menu.SetActive( true );
					m_buttonHideInfoObj.SetActive( false );
					// Restores exactly the objects the hide press switched off.
					m_buttonHidingObjList.ForEach
					(
						(GameObject go) =>
						{
							go.SetActive( true );
						}
					);
				}
			}
		}

		// ================================================================================================================
		//	protected method group	SingletonBase<T> override

		protected override void OnSingletonDestroy()
		{
			finalize();
		}

		// ----------------------------------------------------------------
		//	リソースロードのリクエスト

		void load_resource_req()
		{
			// Kept in a field so finalize unloads the same id that was requested, whatever the
			// current id is later.
			m_loadCharaId = PorthosComm.currentCharaId;
			CommonContainer.AssetBundle.Character.AddRequest( m_loadCharaId );
		}

		// ----------------------------------------------------------------
		//	初期化

		void initialize()
		{
			// メニューボタンの初期化
			{
				// Clears old buttons and sorts the position layouts, which Create's first-fit
				// search relies on.
				m_menu.Initialize();
				m_menu.Create( RoomDef.eMenuButtonSet.Home );
			}

			// インパクトゲージの初期化
			{
				// A fresh set already has m_isActive false, so this assignment only changes a set
				// that was active; otherwise its root keeps the state it has in the scene.
				System.Array.ForEach( m_gaugeSetArray, ( gauge_set_t gs ) => { gs.Initialize(); gs.isActive = false; } );
			}

			// キャラの生成
			{
				// Uses the id recorded by load_resource_req and parents the character under the
				// main cast root with the inspector depth offset.
				m_mainCastObj = RoomContainer.InstantiateCharacter( m_loadCharaId, m_mainCastRootObj.transform, m_mainCastDepthOffset );
				// Also shows the bonus button and sets both button labels.
				disp_main_cast( true );
			}

			// アイテムカーソルの初期化
			{
				// The cursor lives under the item dispose root and stays off until
				// ItemCursor.Activate.
				GameObject go = RoomContainer.CreateUi( RoomDef.eUiPrefab.ItemCursor, m_itemDisposeRoot );
				m_itemCursor = go.GetComponent<RoomItemCursor>();
				m_itemCursor.gameObject.SetActive( false );
			}

			// しゃれーてボタンの初期化
			{
				update_share_button_state();
			}

			m_editInfoObj.SetActive( false );
			m_buttonHideInfoObj.SetActive( false );

			// Set last, so a RoomImpactGaugeInitializer enabled during setup skips its refresh
			// until everything is built.
			m_isInitialized = true;
		}

		// ----------------------------------------------------------------

		void finalize()
		{
			// Cleared first so RoomImpactGaugeInitializer stops refreshing while teardown runs.
			m_isInitialized = false;

			Util.SafeDestroy( ref m_mainCastObj );
			Util.SafeDestroyGameObject( ref m_itemCursor );

			// Zero is the field's starting value, so nothing is unloaded when no positive id was
			// ever recorded.
			if ( m_loadCharaId > 0 )
			{
				CommonContainer.AssetBundle.Character.UnloadRequest( m_loadCharaId );
			}

			// Runs after the unload request above so that request is included.
			Framework.AssetBundleManager.UnloadExec();
		}

		// ----------------------------------------------------------------

		gauge_set_t get_gauge_set( RoomDef.eImpactGaugePos in_gaugePos ) { return m_gaugeSetArray[ (int)in_gaugePos ]; }

		// ----------------------------------------------------------------
		//	センパイの表示切替

		void disp_main_cast( bool in_onoff )
		{
			// The bonus button follows the character: hidden character, hidden bonus button.
			m_mainCastObj.SetActive( in_onoff );
			m_bonusButtonObj.SetActive( in_onoff );

			// The label names the next action: with the character shown it reads the OFF key.
			m_castDispLabel.text = LocalizationManager.Get( in_onoff ? "ROOM_CAST_DISP_OFF" : "ROOM_CAST_DISP_ON" );

			update_puzzle_bonus_button_label();
		}

		// ----------------------------------------------------------------
		//	ぼーなすぼたんの表示更新

		void update_puzzle_bonus_button_label()
		{
			// Likewise names the next action: an active MainCast gauge set gives the HIDE key.
			gauge_set_t gauge_set = get_gauge_set( RoomDef.eImpactGaugePos.MainCast );
			m_bonusButtonLabel.text = LocalizationManager.Get( gauge_set.isActive ? "ROOM_PUZZLE_BONUS_HIDE" : "ROOM_PUZZLE_BONUS_SHOW" );
		}

		// ----------------------------------------------------------------
		//	しゃれーてボタンの表示更新

		void update_share_button_state()
		{
			// Exactly one of the two share button variants is on, picked by the reward flag.
			bool	is_reward			= RoomData.isRewardSNSPost;
			m_shareButtonRewardOnObj.SetActive( is_reward );
			m_shareButtonRewardOffObj.SetActive( !is_reward );
		}

		// ----------------------------------------------------------------
		//	しゃれーて

		IEnumerator routine_share()
		{
			// Hides the menu and the active target objects while the post runs, then restores only
			// those recorded in the local list.
			m_menu.SetActive( false );

			List<GameObject> hide_obj_list = new List<GameObject>();
			System.Array.ForEach
					(	m_buttonHideTargetObjArray,
						(GameObject go) =>
						{
							if ( go.activeSelf )
							{
								go.SetActive( false );
								hide_obj_list.Add( go );
							}
						}
					);

			// Waits for the whole post coroutine before restoring anything.
			yield return StartCoroutine( SNSPostManager.Instance.PostRoom( RoomData.isRewardSNSPost ) );

			hide_obj_list.ForEach
					(
						(GameObject go) =>
						{
							go.SetActive( true );
						}
					);

			m_menu.SetActive( true );

			// When a reward was available, it stays available unless SNSPostManager.isGetDia
			// reports it was obtained, and the button variant is then refreshed.
			if ( RoomData.isRewardSNSPost )
			{
				RoomData.isRewardSNSPost = !SNSPostManager.isGetDia;
				update_share_button_state();
			}
		}



		// ================================================================================================================
		//	private member var group

		[ System.Serializable ]
		class menu_t
		{
			// ================================================================================================================
			//	public method group

			public bool isChangingMenuButtonSet { get; private set; }

			// ----------------------------------------------------------------

			public void Initialize()
			{
				// Ascending sort by slot count, so Create's first match is the smallest layout
				// with enough slots.
				ReleaseAll();
								// 長さ順にソートする
				System.Array.Sort
					(	m_buttonPosArray, 
						( button_pos_t lhs, button_pos_t rhs ) => { return lhs.m_posArray.Length.CompareTo( rhs.m_posArray.Length ); } 
					);
			}

			// ----------------------------------------------------------------

			public void ReleaseAll()
			{
				m_roomMenuButtonList.ForEach( ( RoomMenuButton btn ) => { GameObject.Destroy( btn.gameObject ); } );
				m_roomMenuButtonList.Clear();
			}

			// ----------------------------------------------------------------

			public void SetButtonEnableAll( bool in_onoff )
			{
				m_roomMenuButtonList.ForEach( ( RoomMenuButton btn ) => { btn.SetButtonEnable( in_onoff ); } );
			}

			// ----------------------------------------------------------------

			public void SetButtonEnable( RoomDef.eMenuButton in_menuButton, bool in_onoff )
			{
				// Compares each button's menuButton; no match leaves everything unchanged.
				m_roomMenuButtonList.ForEach( ( RoomMenuButton btn ) => { if ( btn.menuButton == in_menuButton ) btn.SetButtonEnable( in_onoff ); } );
			}

			// ----------------------------------------------------------------

			public void Create( RoomDef.eMenuButtonSet in_menuButtonSet )
			{
				m_currentMenuButtonSet = in_menuButtonSet;

				// Indexed by the enum value, so the inspector array order has to follow
				// eMenuButtonSet.
				button_set_t button_set = m_buttonSetArray[ (int)in_menuButtonSet ];

				button_pos_t button_pos = null;
				// First fit: with layouts of 3, 5 and 8 slots and a set of 4 buttons, the 5-slot
				// layout is picked.
				foreach ( button_pos_t btn_pos in m_buttonPosArray )
				{
					if ( btn_pos.m_posArray.Length >= button_set.m_buttonArray.Length )
					{
						button_pos = btn_pos;
						break;
					}
				}

				// When no layout is big enough, the largest one is used, and loop_max drops the
				// extra buttons: 10 buttons on 8 slots creates only the first 8.
				if ( null == button_pos )
				{
					button_pos = m_buttonPosArray[ m_buttonPosArray.Length - 1 ];
				}

				int loop_max = UnityEngine.Mathf.Min( button_pos.m_posArray.Length, button_set.m_buttonArray.Length );
				for ( int i = 0; i < loop_max; ++i )
				{
					RoomDef.eMenuButton e_menu_button = button_set.m_buttonArray[ i ];
					// Entries at or below Invalid leave their slot empty but still use up position
					// index i.
					if ( e_menu_button > RoomDef.eMenuButton.Invalid )
					{
						GameObject go = RoomContainer.CreateUi( RoomDef.eUiPrefab.MenuButton, button_pos.m_posArray[ i ] );
						RoomMenuButton room_menu_button = go.GetComponent<RoomMenuButton>();
						m_roomMenuButtonList.Add( room_menu_button );
						// Added to the list before Initialize, so ReleaseAll and the enable calls
						// reach it either way.
						room_menu_button.Initialize( RoomDefinition.GetMenuButtonParam( e_menu_button ) );
					}
				}
			}

			// ----------------------------------------------------------------

			public IEnumerator RoutineChange( RoomDef.eMenuButtonSet in_menuButtonSet )
			{
				// Cleared at the end; while the coroutine is still waiting this stays true.
				isChangingMenuButtonSet = true;

				// Same set: no animation and no rebuild.
				if ( m_currentMenuButtonSet != in_menuButtonSet )
				{
					m_currentMenuButtonSet = in_menuButtonSet;
					// Old buttons are disabled so they cannot be pressed while sliding out.
					SetButtonEnableAll( false );
					m_animator.SetTrigger( "OutReq" );
					// Waits until the animator enters the state tagged out, then until that
					// state's normalized time reaches 1, meaning the clip has played once.
					while ( !m_animator.GetCurrentAnimatorStateInfo( 0 ).IsTag( "out" ) ) { yield return null; }
					while ( m_animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime < 1.0f ) { yield return null; }
					// Old buttons are destroyed and new ones built only after the out animation
					// has finished.
					ReleaseAll();
					Create( in_menuButtonSet );
					// New buttons stay disabled until the in animation reaches the end of the stay
					// state.
					SetButtonEnableAll( false );
					m_animator.SetTrigger( "InReq" );
					while ( ! m_animator.GetCurrentAnimatorStateInfo( 0 ).IsTag( "stay" ) ) { yield return null; }
					while ( m_animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime < 1.0f ) { yield return null; }
					SetButtonEnableAll( true );
				}

				isChangingMenuButtonSet = false;
			}

			// ----------------------------------------------------------------

			public void SetActive( bool in_onoff )
			{
				m_rootObj.SetActive( in_onoff );
			}

			// ----------------------------------------------------------------
			//	現在のButtonSetにおける戻るボタンを返す

			public RoomMenuButton FindBackButton()
			{
				// The back button enum comes from the set most recently passed to Create or
				// RoutineChange.
				RoomDef.eMenuButton e_menu_button = m_buttonSetArray[ (int)m_currentMenuButtonSet ].m_backButton;
				int	find = m_roomMenuButtonList.FindIndex( ( RoomMenuButton menu_button ) => { return menu_button.menuButton == e_menu_button; } );
				return m_roomMenuButtonList[ find ];
			}

			// ================================================================================================================
			//	inner class	

			[ System.Serializable ]
			class button_pos_t
			{
				/// <summary>
				/// Slot transforms; the count sets how many buttons this layout can hold.
				/// </summary>
				public Transform[]	m_posArray;
			}

			[ System.Serializable ]
			class button_set_t
			{
				/// <summary>
				/// Buttons in slot order; an entry at or below Invalid leaves that slot empty.
				/// </summary>
				public RoomDef.eMenuButton[]	m_buttonArray;
				/// <summary>
				/// The button FindBackButton looks up among the created buttons.
				/// </summary>
				public RoomDef.eMenuButton		m_backButton;
			}

			// ================================================================================================================
			//	inspector var

			[ SerializeField ] GameObject 		m_rootObj;				// ルートオブジェクト
			[ Space( 8.0f ) ]
			[ SerializeField ] button_pos_t[]	m_buttonPosArray;		// ボタン位置配列
			/// <summary>
			/// One entry per eMenuButtonSet value, read by enum index.
			/// </summary>
			[ SerializeField, ArrayEnumLabel( typeof( RoomDef.eMenuButtonSet ) ) ] button_set_t[]		m_buttonSetArray;	// ボタンセット配列
			[ Space( 8.0f ) ]
			[ SerializeField ] Animator			m_animator;				// アニメーター

			// ================================================================================================================
			//	private member var

			RoomDef.eMenuButtonSet				m_currentMenuButtonSet;

			/// <summary>
			/// Buttons created by Create; ReleaseAll destroys them and empties the list.
			/// </summary>
			List<RoomMenuButton>				m_roomMenuButtonList = new List<RoomMenuButton>();
		}

		// ----------------------------------------------------------------
		// インパクトゲージセットクラス

		[ System.Serializable ]
		class gauge_set_t
		{
			// ================================================================================================================
			//	public method group

			// ----------------------------------------------------------------

			public void Initialize()
			{
				// Position i gets gauge kind i, so with 2 positions only the first two
				// eImpactGauge kinds are shown.
				List<RoomImpactGauge> impact_gauge_list = new List<RoomImpactGauge>();

				for ( int i = 0; i < m_posArray.Length; ++i )
				{
					RoomDef.eImpactGauge e_impact = (RoomDef.eImpactGauge)i;
					GameObject	go = RoomContainer.CreateUi( RoomDef.eUiPrefab.ImpactGauge, m_posArray[ i ] );
					RoomImpactGauge room_impact_gauge = go.GetComponent<RoomImpactGauge>();
					room_impact_gauge.Initialize( e_impact );
					impact_gauge_list.Add( room_impact_gauge );
				}

				// Indexed by eImpactGauge, which GetImpactGauge relies on.
				m_impactGaugeArray = impact_gauge_list.ToArray();
			}

			// ----------------------------------------------------------------
			//	セット全体の表示切替

			public bool isActive
			{
				get { return m_isActive; }
				set
				{
					// Only a change does anything, so repeated assignments do not refresh or
					// animate again.
					if ( m_isActive != value )
					{
						m_isActive = value;
						if ( m_isActive )
						{
							// Values are refreshed before the set becomes visible.
							UpdateParameter();
						}
						// A root object takes precedence; the animator's isOpen bool is used only
						// when no root is assigned.
						if ( null != m_rootObj )
						{
							m_rootObj.SetActive( m_isActive );
						}
						else
						{
							if ( null != m_animator )
							{
								m_animator.SetBool( "isOpen", m_isActive );
							}
						}
					}
				}
			}

			// ----------------------------------------------------------------
			//	ゲージを返す

			public RoomImpactGauge	GetImpactGauge( RoomDef.eImpactGauge in_impactGauge )
			{
				return m_impactGaugeArray[  (int)in_impactGauge ];
			}

			// ----------------------------------------------------------------
			//	ゲージの表示更新

			public void UpdateParameter()
			{
				// Each gauge reads its own bonus from RoomData.
				System.Array.ForEach( m_impactGaugeArray, ( RoomImpactGauge impact_geuge ) => { impact_geuge.UpdateParameter(); } );
			}

			// ================================================================================================================
			//	inspector var

			[ SerializeField ] GameObject  				m_rootObj;			// このセットのルートオブジェクト
			[ SerializeField ] Animator					m_animator;			// アニメーター
			[ SerializeField, ArrayEnumLabel( typeof( RoomDef.eImpactGauge ) ) ] Transform[] m_posArray;	// インパクトゲージ表示位置配列（要素数でこのセットのインパクトゲージ表示数が決まる）

			[ System.NonSerialized ]
			public RoomImpactGauge[]	m_impactGaugeArray;

			/// <summary>
			/// Not serialized, so it starts false on every load.
			/// </summary>
			bool 						m_isActive;
		}

		// ----------------------------------------------------------------

		[ System.Serializable ]
		class sp_skill_msg_t
		{
			[ System.Serializable ]
			class explanation_t
			{
				// ================================================================================================================
				//	public member var
				
				public GameObject						m_rootObj;
				public UIScrollView						m_scrollView;
				public UIGrid							m_grid;
				
				[ System.NonSerialized ]
				public List<RoomSkillTextCell>	m_cellList = new List<RoomSkillTextCell>();
				
				// ================================================================================================================
				//	public method group
				
				public void	Initialize( System.Collections.Generic.List<RoomDef.DisposedItem> in_disposedItemList )
				{
					m_rootObj.SetActive( true );
					
					// One cell per disposed item, created under the grid.
					foreach ( RoomDef.DisposedItem disposedItem in in_disposedItemList )
					{
						GameObject			go = RoomContainer.CreateUi( RoomDef.eUiPrefab.SkillTextCell, m_grid.transform );
						RoomSkillTextCell	cell = go.GetComponent<RoomSkillTextCell>();
						m_cellList.Add( cell );
						cell.disposedItem = disposedItem;
					}
					
					// The last cell hides its separator line; this needs a non-empty list, which
					// UpdateParameter checks before calling.
					m_cellList[ m_cellList.Count - 1 ].lineObjActive = false;
					
					// Lays out the grid first, then puts the scroll view back to its start and
					// refreshes its scrollbars.
					m_grid.Reposition();
					m_scrollView.ResetPosition();
					m_scrollView.UpdateScrollbars();
				}
				
				public void	Reset()
				{
					// Cells are moved under the Middle panel before Destroy because Unity destroys
					// objects only at the end of the frame; without the move they would still be
					// grid children when Reposition runs below.
					Transform panel_transform = UiManager.Instance.GetPanel( UiManager.ePanel.Middle ).transform;
					
					m_cellList.ForEach
					(	( RoomSkillTextCell cell ) =>
						{
							cell.transform.parent = panel_transform;
							GameObject.Destroy( cell.gameObject );
						}
					);
					m_cellList.Clear();
					m_grid.Reposition();
					m_rootObj.SetActive( false );
				}
			}

			[ SerializeField ] explanation_t	m_explanation;
			[ SerializeField ] GameObject		m_noSkillObj;

			public void	Reset()
			{
				// Also empties the cell list, so the next UpdateParameter starts from zero cells.
				m_explanation.Reset();
				m_explanation.m_rootObj.SetActive( false );
				m_noSkillObj.SetActive( false );
			}

			public void	UpdateParameter()
			{
				// Each update rebuilds from scratch instead of patching the existing cells.
				Reset();

				List<RoomDef.DisposedItem> list = RoomData.DisposedItem.specialList;

				// Non-empty list shows the explanation cells; empty shows the no-skill object
				// instead.
				if ( list.Count > 0 )
				{
					m_explanation.Initialize( list );
				}
				else
				{
					m_noSkillObj.SetActive( true );
				}
			}
		}
		
		// ----------------------------------------------------------------

		[ System.Serializable ]
		class grid_t
		{
			public GameObject	m_objRoot;
			public UIGrid		m_uiGridX;
			public UIGrid		m_uiGridY;
		}

		// ================================================================================================================
		//	inspector

		// ----------------------------------------------------------------
		//  キャラ

		[ SerializeField ] GameObject m_mainCastRootObj;	// キャラのルートオブジェクト
		[ SerializeField ] int        m_mainCastDepthOffset;// キャラ用Depthオフセット値

		// ----------------------------------------------------------------
		//	キャラ表示ボタン

		[ SerializeField, Space( 8.0f ) ]
		GameObject			m_castDispButtonObj;
		[ SerializeField ]
		UILabel				m_castDispLabel;

		// ----------------------------------------------------------------
		//	ぼーなすボタン	

		[ SerializeField, Space( 8.0f ) ]
		GameObject			m_bonusButtonObj;
		[ SerializeField ]
		UILabel				m_bonusButtonLabel;

		// ----------------------------------------------------------------
		//	しゃれーてボタン

		[ SerializeField, Space( 8.0f ) ]
		GameObject			m_shareButtonObj;
		[ SerializeField ]
		GameObject			m_shareButtonRewardOnObj;
		[ SerializeField ]
		GameObject			m_shareButtonRewardOffObj;
		
		// ----------------------------------------------------------------
		//	ボタン非表示ボタン

		[ SerializeField, Space( 8.0f ) ]
		GameObject			m_buttonHideButtonObj;
		[ SerializeField ]
		GameObject[]		m_buttonHideTargetObjArray;
		[ SerializeField ]
		GameObject			m_buttonHideInfoObj;
				
		// ----------------------------------------------------------------
		//	メニューボタン

		[ SerializeField, Space( 8.0f ) ]
		menu_t		m_menu;

		// ----------------------------------------------------------------
		//	インパクトゲージ

		[ ArrayEnumLabel( typeof( RoomDef.eImpactGaugePos ) ), Space( 8.0f ) ]
		[ SerializeField ]
		gauge_set_t[]	m_gaugeSetArray;

		// ----------------------------------------------------------------
		//	スペシャルスキル説明マネージャー

		[ Space( 8.0f ) ]
		[ SerializeField ]
		sp_skill_msg_t		m_spSkillMsg;

		// ----------------------------------------------------------------
		//	アイテム処分系

		[ SerializeField, Space( 8.0f ) ]
		Transform			m_itemDisposeRoot;

		/// <summary>
		/// One entry per eDisposeCategory, read through GetGridParam by enum index.
		/// </summary>
		[ SerializeField, ArrayEnumLabel( typeof( RoomDef.eDisposeCategory ) ) ]
		RoomDef.GridParam[]	m_gridParamArray;

		[ SerializeField ] GameObject					m_editInfoObj;

		// ================================================================================================================
		//	private member var

		bool					m_isInitialized;				// 初期化済みか
		int 					m_loadCharaId = 0;				// リクエストしたCharaId

		/// <summary>
		/// Instantiated in initialize and destroyed in finalize.
		/// </summary>
		GameObject				m_mainCastObj;
		
		RoomItemCursor			m_itemCursor;

		bool					m_isButtonHide = false;
		/// <summary>
		/// Filled by OnClickButtonHide and replayed in Update to switch the same objects back on.
		/// </summary>
		List<GameObject>		m_buttonHidingObjList = new List<GameObject>();
	}

	// ================================================================================================================
	//	Impact Gauge クラス

	public class RoomImpactGauge : MonoBehaviour
	{
		// ================================================================================================================
		//	public method group

		// ----------------------------------------------------------------

		public void Initialize( RoomDef.eImpactGauge in_impactGauge )
		{
			m_eImpactGauge				= in_impactGauge;
			// The enum value indexes the key arrays below, which have four entries in eImpactGauge
			// order.
			m_impactNameLabel.text		= LocalizationManager.Get( c_impactNameKeyArray[ (int)m_eImpactGauge ] );

			RoomDef.ImpactGaugeColor colorset = RoomDefinition.GetImpactGaugeColor( m_eImpactGauge );
			m_impactNameLabel.gradientTop		= colorset.impactNameLabel;
			m_impactValueLabel.color			= colorset.impactValueLabel;
			m_gaugeFrontSprite.color			= colorset.gaugeFrontSprite;
		}

		// ----------------------------------------------------------------
		//	表示更新

		public void UpdateParameter()
		{
			// When no bonus exists for this kind, the value and both bars go to zero.
			RoomDef.ItemBonus	item_bonus = RoomData.ItemBonus.Get( m_eImpactGauge );
			if ( null != item_bonus )
			{
				impactValue			= item_bonus.impactAddValue;
				// Bonus values are percentages: 40 gives a 0.4 fill, and 150 gives 1.5, clamped to
				// a full bar.
				gaugeFrontValue		= UnityEngine.Mathf.Clamp01( item_bonus.gaugeValue * 0.01f );
				gaugeBackValue		= UnityEngine.Mathf.Clamp01( item_bonus.gaugeAddValue * 0.01f );
			}
			else
			{
				impactValue			= 0;
				gaugeFrontValue		= 0.0f;
				gaugeBackValue		= 0.0f;
			}
		}

		// ================================================================================================================
		//	private property group

		int impactValue { set { m_impactValueLabel.text = string.Format( LocalizationManager.Get( c_impactValueKeyArray[ (int)m_eImpactGauge ] ), value ); } }
		/// <summary>
		/// Sets the sprite fill directly, with no animation.
		/// </summary>
		public float gaugeFrontValue { set { m_gaugeFrontSprite.fillAmount = value; } }
		public float gaugeBackValue { set { m_gaugeBackSprite.fillAmount = value; } }

		// ================================================================================================================
		//	MonoBehaviour override	

		void Awake()
		{
			// Clears the text and bars before Initialize fills them.
			m_impactNameLabel.text	= string.Empty;
			m_impactValueLabel.text	= string.Empty;
			gaugeFrontValue			= 0.0f;
			gaugeBackValue			= 0.0f;
		}
	
		// ----------------------------------------------------------------

		void Start()
		{
		}

		// ----------------------------------------------------------------

		void Update()
		{
			// Ping-pongs the back bar alpha between 0 and 1: with alphaAddSpeed 2 it rises for 0.5
			// seconds, is clamped to 1, falls for 0.5 seconds, and repeats.
			if ( m_isGaugeBackAlphaAdd )
			{
				m_gaugeBackAlpha += RoomDefinition.impactGaugeAnim.alphaAddSpeed * Util.deltaTime;
				if ( m_gaugeBackAlpha >= 1.0f )
				{
					// Reverses direction and clamps so an overshoot does not carry into the next
					// frame.
					m_isGaugeBackAlphaAdd = !m_isGaugeBackAlphaAdd;
					m_gaugeBackAlpha = 1.0f;
				}
			}
			else
			{
				m_gaugeBackAlpha -= RoomDefinition.impactGaugeAnim.alphaAddSpeed * Util.deltaTime;
				if ( m_gaugeBackAlpha <= 0.0f )
				{
					m_isGaugeBackAlphaAdd = !m_isGaugeBackAlphaAdd;
					m_gaugeBackAlpha = 0.0f;
				}
			}

			// The 0 to 1 phase is scaled so the back bar never goes above alphaMax.
			float alpha = m_gaugeBackAlpha * RoomDefinition.impactGaugeAnim.alphaMax;
			m_gaugeBackSprite.alpha = alpha;
		}

		// ----------------------------------------------------------------

		void OnDestroy()
		{
		}
		
		// ================================================================================================================
		//	private member var

		static readonly string[] c_impactNameKeyArray = new string[]
		{
			"ROOM_IMPACT_EXP",
			"ROOM_IMPACT_PIECE_SCORE",
			"ROOM_IMPACT_TIME",
			"ROOM_IMPACT_SCORE",
		};
		/// <summary>
		/// Format keys in the same eImpactGauge order as the name keys; the localized text serves
		/// as the format string for the value.
		/// </summary>
		static readonly string[] c_impactValueKeyArray = new string[]
		{
			"ROOM_IMPACT_EXP_VALUE_FORMAT",
			"ROOM_IMPACT_PIECE_SCORE_VALUE_FORMAT",
			"ROOM_IMPACT_TIME_VALUE_FORMAT",
			"ROOM_IMPACT_SCORE_VALUE_FORMAT",
		};
		// ----------------------------------------------------------------
		//	インスペクター

		[ SerializeField ] UILabel				m_impactNameLabel;
		[ SerializeField ] UILabel				m_impactValueLabel;

		[ Space( 8.0f ), SerializeField ]
		UISprite			m_gaugeFrontSprite;
		[ SerializeField ]
		UISprite			m_gaugeBackSprite;

		// ----------------------------------------------------------------

		private RoomDef.eImpactGauge m_eImpactGauge;

		private float				m_gaugeBackAlpha;
		/// <summary>
		/// The pulse starts rising from zero.
		/// </summary>
		private bool				m_isGaugeBackAlphaAdd = true;
	}

	// ============================================================================================================================

	public class RoomImpactGaugeInitializer : MonoBehaviour
	{
		/// <summary>
		/// Chooses which of RoomHome's gauge sets this object refreshes.
		/// </summary>
		[ SerializeField ]
		RoomDef.eImpactGaugePos m_impactGaugePos;

		void OnEnable()
		{
			// Refreshes only when the singleton exists and has finished initializing, since the
			// gauges are created inside initialize.
			if ( SingletonBase<RoomHome>.Exists && RoomHome.isInitialized )
			{
				RoomHome.GaugeSet.UpdateParameter( m_impactGaugePos );
			}
		}
	}
}
