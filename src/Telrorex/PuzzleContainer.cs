/*
 * Acts as the puzzle scene's singleton hub: it loads prefab asset bundles, creates resident
 * objects, and builds pieces and effects, mostly from object pools. asset_bundle_add_request
 * gathers every inspector PrefabFile array into m_prefabFileList and requests its loads.
 * Initialize then runs routine_initialize, which initializes that same list and instantiates the
 * auto-instantiate prefabs, so AssetBundleLoadReq must be called first or nothing is initialized.
 * Create and CreateByPool find prefabs by enum ordinal, and objects popped outside the NGUI pool
 * are recorded in m_managedObjHash. That set is pruned in Update, and its objects are destroyed in
 * OnSingletonDestroy before the bundles are unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
	//+++++++++++++++++++++++++++++++++++++++++++++++++++++
	// パズル管理
	//+++++++++++++++++++++++++++++++++++++++++++++++++++++
	public class PuzzleContainer : SingletonBase<PuzzleContainer>
	{
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// アセットバンドル
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public class AssetBundle
		{
			/// <summary>
			/// Leads to the same request as AssetBundleLoadReq, which rebuilds the prefab list from
			/// all four arrays and asks each entry to load.
			/// </summary>
			private static void AddRequest()
			{
				SingletonBase<PuzzleContainer>.Instance.asset_bundle_add_request();
			}

			/// <summary>
			/// Loads a bundle file by name at most once, because the instance records every
			/// requested name in m_assetBundleFileHash and skips repeats.
			/// </summary>
			public static void AddRequest( string in_filename )
			{
				SingletonBase<PuzzleContainer>.Instance.asset_bundle_add_request( in_filename );
			}

			//+++++++++++++++++++++++++++++++++++++++++++++++++++++
			// アセットバンドルのストリームを解放
			//+++++++++++++++++++++++++++++++++++++++++++++++++++++
			public static void ReleaseWebStream()
			{
				// Covers only the names requested through AddRequest(string); the entries in the
				// prefab list are not included.
				SingletonBase<PuzzleContainer>.Instance.release_web_stream();
			}
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// UIオートインスタンス
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		[Serializable]
		public class UiAutoInstantiatePrefab : Util.PrefabFile
		{
			/// <summary>
			/// Panel on which UiManager places this resident UI instance during routine_initialize.
			/// </summary>
			public UiManager.ePanel	m_panel;
		};

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// オートインスタンス
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		[Serializable]
		public class AutoInstantiatePrefab : Util.PrefabFile
		{
			/// <summary>
			/// Parent for the instance created in routine_initialize; when null, the container's
			/// own transform is used.
			/// </summary>
			public Transform	m_root;
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// アセットバンドルファイル
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
        public enum ePrefab
        {
			/// <summary>
			/// Each value's ordinal indexes m_prefabArray through get_prefab, so inserting or
			/// reordering values shifts which inspector entry every value resolves to.
			/// </summary>
			UiReadyGo,
			UiClear,
			UiCurtain,
			UiFinish,
			UiTouchRestrictionWall,
			UiPiece,
			UiMatchDisplay,
			UiStoryProgress,
			UiCountDown,
			UiEfcRoomTimePlus,

			EfcErase,
			EfcEraseBySkill,
			EfcSkillTrail,
			EfcSkillCharge,
			EfcSkillUse,
			EfcFeverTrail,

			UiEfcPinball,

			EfcGenerateSpecialPiece,

			UiEfcTimePlus,
			UiEfcMagnet,

			EfcSKillChargePiece,
			EfcReplacePiece,

			UiEfcItemTimePlus,

			UiFeverMiddle,
			UiFeverMiddleLow,

			UiPieceScore,
			UiPieceScoreFever,

			UiSkillGauge,
			UiMenuButton,

			/// <summary>
			/// LV1 to LV8 must stay consecutive, because create_piece computes the effect as LV1
			/// plus the level and clamps the result at LV8.
			/// </summary>
			UiEfcSpecialPieceLV1,
			UiEfcSpecialPieceLV2,
			UiEfcSpecialPieceLV3,
			UiEfcSpecialPieceLV4,
			UiEfcSpecialPieceLV5,
			UiEfcSpecialPieceLV6,
			UiEfcSpecialPieceLV7,
			UiEfcSpecialPieceLV8,

			EfcLastBonus,
			EfcLastBonusHit,
			UiTreasureBox,
		};
		/// <summary>
		/// Root path passed to every PrefabFile.LoadReq in asset_bundle_add_request.
		/// </summary>
		public string					m_assetBundleRoot;

		[Space( 8f )]
		public UiAutoInstantiatePrefab[] m_uiAutoInstantiatePrefabArray;

		[Space( 8f )]
		public AutoInstantiatePrefab[]	m_autoInstantiatePrefabArray;

		/// <summary>
		/// Indexed by ePrefab ordinal, so the array must be at least as long as the highest value
		/// used; a shorter array makes Array.GetValue throw.
		/// </summary>
		[ArrayEnumLabel( typeof( ePrefab ) )]
		[Space( 8f )]
        public Util.PrefabFile[]		m_prefabArray;

        public enum eDialogPrefab
        {
	        /// <summary>
	        /// These ordinals index m_dialogPrefabArray in the same way as ePrefab indexes
	        /// m_prefabArray.
	        /// </summary>
	        CurtainCall,
	        LastBonusSP,
	        LastBonusSkill,
        };
		[ArrayEnumLabel( typeof( eDialogPrefab ) )]
		[Space( 8f )]
        public Util.PrefabFile[]        m_dialogPrefabArray;

        /// <summary>
        /// Default candidate kinds for the special-piece picker, used at awake and by
        /// InitializeSpecialPieceKind(int).
        /// </summary>
        [Space( 8f )]
		public PieceParam.eSpecialKindID[]	m_appearanceSpecialPieceKind;

		/// <summary>
		/// Concatenation of the four PrefabFile arrays; it stays empty until
		/// asset_bundle_add_request runs, and both initialization and unloading iterate it.
		/// </summary>
		private List<Util.PrefabFile>	m_prefabFileList = new List<Util.PrefabFile>();

		/// <summary>
		/// Resident UI instances that ShowAutoInstantiateUi and HideAutoInstantiateUi toggle as a
		/// group.
		/// </summary>
		private List<GameObject>		m_autoInstantiateUiObjList = new List<GameObject>();
		private List<GameObject>		m_autoInstantiateObjectList = new List<GameObject>();

		/// <summary>
		/// Sprite-name caches keyed by sprite id, one per sprite layer, so the atlas search in
		/// find_piece_sprite_name runs once per id and layer.
		/// </summary>
		private Dictionary<int,string>	m_pieceSpriteNameDictAdd = new Dictionary<int, string>();
		private Dictionary<int,string>	m_pieceSpriteNameDictMul = new Dictionary<int, string>();

		/// <summary>
		/// Names of bundles requested one by one; used to skip duplicate loads and to drive
		/// unloading and web-stream release.
		/// </summary>
		private HashSet<string>			m_assetBundleFileHash = new HashSet<string>();

		/// <summary>
		/// Picker for special-piece kinds, configured by initialize with a candidate list and a
		/// multiplier.
		/// </summary>
		private Util.no_reappearance_random_t< PieceParam.eSpecialKindID > m_randomSpecialPieceKind = new Util.no_reappearance_random_t< PieceParam.eSpecialKindID >();

		// これは managedObj あつかいで別枠で管理する
		private HashSet<GameObject>		m_managedObjHash = new HashSet<GameObject>();
		/// <summary>
		/// Seconds until the next prune check; the first check comes after 1 second and later
		/// checks every 2 seconds.
		/// </summary>
		private float					m_managedObjHashRefreshTimer = 1.0f;

		/// <summary>
		/// Flipped on each create_trail call, so successive trails bend toward alternating screen
		/// sides.
		/// </summary>
		bool							m_isEfcTrailReverse = false;



		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 初期化呼び出し
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		protected override void OnSingletonAwake()
		{
			// 出現、生成するコンテンツ
			initialize_random_special_piece_kind( 2 );
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 終了
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		protected override void OnSingletonDestroy()
		{
			// Objects made from m_autoInstantiatePrefabArray are destroyed here; the resident UI
			// list is not touched in this method.
			m_autoInstantiateObjectList.ForEach
			(
				( go ) =>
				{
					Destroy( go );
				}
			);
			m_autoInstantiateObjectList.Clear();

			if( m_managedObjHash.Count > 0 )
			{
				foreach( var obj in m_managedObjHash )
				{
					// Only objects still active are destroyed; inactive entries are only dropped
					// from the set by the Clear below.
					if( obj.IsActive() == true )
					{
						Destroy( obj );
					}
				}

				m_managedObjHash.Clear();
			}

			// Bundles are unloaded only after the instances above have been destroyed.
			asset_bundle_unload();
		}

		void Start()
		{
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// オブジェクト生成状況をチェック
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		void Update()
		{
			// The timer keeps running because each expiry resets it to 2 seconds.
			if( m_managedObjHashRefreshTimer > 0f )
			{
				m_managedObjHashRefreshTimer -= Util.deltaTime;

				if( m_managedObjHashRefreshTimer <= 0f )
				{
					// Pruning runs only above 16 entries; for example, 20 tracked objects with 5
					// inactive leave 15, while 16 or fewer are left as they are.
					if( m_managedObjHash.Count > 16 )
					{
						m_managedObjHash.RemoveWhere( ( obj ) => !obj.IsActive() );
					}

					m_managedObjHashRefreshTimer = 2f;	// 次のチェック時間。念のため少しストップ
				}
			}
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 非同期初期化
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static void AssetBundleLoadReq()
		{
			// Must come before Initialize, because routine_initialize only initializes the list
			// that this request builds.
			SingletonBase<PuzzleContainer>.Instance.asset_bundle_add_request();
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 非同期初期化
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static Coroutine Initialize()
		{
			// Runs on the singleton's MonoBehaviour; a caller can yield the returned Coroutine to
			// wait for both frames of initialization.
			return	SingletonBase<PuzzleContainer>.Instance.StartCoroutine( SingletonBase<PuzzleContainer>.Instance.routine_initialize() );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// お邪魔ピースの出現範囲設定
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static void InitializeSpecialPieceKind( int in_mul )
		{
			// Resets the picker with the inspector candidate list and the given multiplier.
			SingletonBase<PuzzleContainer>.Instance.initialize_random_special_piece_kind( in_mul );
		}

		/// <summary>
		/// Resets the picker with a caller-supplied candidate list in place of the inspector list.
		/// </summary>
		public static void InitializeSpecialPieceKind( int in_mul, params PieceParam.eSpecialKindID[] in_specialPieceKindIdArray )
		{
			SingletonBase<PuzzleContainer>.Instance.initialize_random_special_piece_kind( in_mul, in_specialPieceKindIdArray );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// UI表示切り替え
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static void ShowAutoInstantiateUi()
		{
			SingletonBase<PuzzleContainer>.Instance.set_active_auto_instantiate_ui( true );
		}

		public static void HideAutoInstantiateUi()
		{
			SingletonBase<PuzzleContainer>.Instance.set_active_auto_instantiate_ui( false );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// プーリングに事前登録
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static void Prepare( ePrefab in_prefab, int in_num, PoolManager.ePOOL_TYPE in_poolType )
		{
			SingletonBase<PuzzleContainer>.Instance.prepare( in_prefab, in_num, in_poolType );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// プレハブ取得
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static GameObject GetPrefab( ePrefab in_ePrefab )
		{
			// Resolves the prefab by the enum's ordinal; see get_prefab for out-of-range
			// behaviour.
			return	get_prefab<ePrefab>( SingletonBase<PuzzleContainer>.Instance.m_prefabArray, in_ePrefab );
		}

		public static GameObject GetDialogPrefab( eDialogPrefab in_eDialogPrefab )
		{
			return	get_prefab<eDialogPrefab>( SingletonBase<PuzzleContainer>.Instance.m_dialogPrefabArray, in_eDialogPrefab );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// オブジェクト生成
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// デフォルトのパネルに生成
		public static GameObject Create( ePrefab in_ePrefab )
		{
			// Defaults to the Middle panel.
			return	Create( in_ePrefab, UiManager.ePanel.Middle );
		}

		// 指定のパネルに生成
		public static GameObject Create( ePrefab in_ePrefab, UiManager.ePanel in_panel )
		{
			GameObject	prefabObj = get_prefab<ePrefab>( SingletonBase<PuzzleContainer>.Instance.m_prefabArray, in_ePrefab );
			// UiManager instantiates the prefab with the default tag under the requested panel.
			GameObject	obj = SingletonBase<Framework.UiManager>.Instance.Instantiate( prefabObj, UiManager.TAG_DEFAULT, in_panel );

			return obj;
		}

		// プレハブから生成
		public static GameObject Create( GameObject in_prefabObj, Transform in_parent )
		{
			// SetParent with worldPositionStays set to false keeps the prefab's local transform
			// relative to the new parent.
			var obj =  UnityEngine.Object.Instantiate( in_prefabObj );

			obj.transform.SetParent( in_parent, false );
			return obj;
		}
		
		// 指定のTransformに生成
		public static GameObject Create( ePrefab in_ePrefab, Transform in_parent )
		{
			GameObject	prefabObj = get_prefab<ePrefab>( SingletonBase<PuzzleContainer>.Instance.m_prefabArray, in_ePrefab );

			return	Create( prefabObj, in_parent );
		}



		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// オブジェクト取得
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// デフォルトのパネルから取得
		public static GameObject CreateByPool( ePrefab in_ePrefab, PoolManager.ePOOL_TYPE in_poolType = PoolManager.ePOOL_TYPE.NGUI )
		{
			// The default pool type is NGUI, so this overload routes through UiManager.
			return	CreateByPool( in_ePrefab, in_poolType, UiManager.ePanel.Middle );
		}

		// プレハブを直接指定します。
		public static GameObject CreateByPool( GameObject in_prefabObj, PoolManager.ePOOL_TYPE in_poolType, UiManager.ePanel in_panel )
		{
			GameObject	obj;

			// NGUI pooling is left to UiManager; any other pool type pops directly under the panel
			// transform and is tracked here.
			if( in_poolType == PoolManager.ePOOL_TYPE.NGUI )
			{
				obj = SingletonBase<Framework.UiManager>.Instance.InstantiateByPool( in_prefabObj, UiManager.TAG_DEFAULT, in_panel );
			}
			else
			{
				Transform	parentTransform = get_panel_transform( in_panel );
				var	pool	= in_poolType;

				obj	= PoolManager.PopInstance( in_prefabObj, Vector3.zero, Quaternion.identity, parentTransform, pool );

				// Scale is forced to one after the pop, whatever scale the pooled instance had
				// before.
				obj.transform.localScale = Vector3.one;

				// Registration lets Update prune the object and OnSingletonDestroy destroy it.
				if( SingletonBase<PuzzleContainer>.Instance != null )
				{
					SingletonBase<PuzzleContainer>.Instance.m_managedObjHash.Add( obj );
				}
			}

			return obj;
		}

		public static GameObject CreateByPool( ePrefab in_ePrefab, PoolManager.ePOOL_TYPE in_poolType, UiManager.ePanel in_panel )
		{
			GameObject	prefabObj = get_prefab<ePrefab>( SingletonBase<PuzzleContainer>.Instance.m_prefabArray, in_ePrefab );
		
			return	CreateByPool( prefabObj, in_poolType, in_panel );
		}

		// プレハブを直接指定します。
		public static GameObject CreateByPool( GameObject in_prefabObj, PoolManager.ePOOL_TYPE in_poolType, Transform in_parent )
		{
			// The instance takes the parent's world position and rotation as well as its
			// hierarchy.
			GameObject	obj	= PoolManager.PopInstance( in_prefabObj, in_parent.position, in_parent.rotation, in_parent, in_poolType );

			obj.transform.localScale = Vector3.one;

			if( SingletonBase<PuzzleContainer>.Instance != null )
			{
				SingletonBase<PuzzleContainer>.Instance.m_managedObjHash.Add( obj );
			}

			return obj;
		}

		public static GameObject CreateByPool( ePrefab in_ePrefab, PoolManager.ePOOL_TYPE in_poolType, Transform in_parent )
		{
			GameObject	prefabObj = get_prefab<ePrefab>( SingletonBase<PuzzleContainer>.Instance.m_prefabArray, in_ePrefab );
		
			return	CreateByPool( prefabObj, in_poolType, in_parent );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 特殊用
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++++
		// ピース作成
		public static GameObject CreatePiece( int in_pieceKind, PieceParam.eSize in_size )
		{
			return	SingletonBase<PuzzleContainer>.Instance.create_piece( in_pieceKind, in_size );
		}

		public static GameObject CreatePiece( PieceParam.eSpecialKindID in_pieceKind, int in_level )
		{
			return	SingletonBase<PuzzleContainer>.Instance.create_piece( in_pieceKind, in_level );
		}
		
		public static GameObject CreatePiece( PieceParam.eSpecialKindID in_pieceKind, int in_level, GameObject in_piecePrefab )
		{
			return	SingletonBase<PuzzleContainer>.Instance.create_piece( in_pieceKind, in_level, in_piecePrefab );
		}

		public static GameObject CreateTrail( ePrefab in_prefab, Vector3 in_startPosition, Vector3 in_goalPosition )
		{
			return	SingletonBase<PuzzleContainer>.Instance.create_trail( in_prefab, in_startPosition, in_goalPosition );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 出現ピース取得
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++++
		public static PieceParam.eSpecialKindID	GetRandomSpecialPieceKind()
		{
			// Each read of value returns a kind from the picker that the last initialize call
			// configured.
			return	SingletonBase<PuzzleContainer>.Instance.m_randomSpecialPieceKind.value;
		}



		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 
		// 
		// 内部メソッド
		// 
		// 
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 初期化をコルーチンで実行
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private IEnumerator routine_initialize()
		{
			// Initializes every prefab file requested earlier, then waits one frame before
			// instantiating anything.
			foreach( var prefab_file in m_prefabFileList )
			{
				prefab_file.Initialize();
			}

			yield return null;

			//=== オートインスタンスするPrefab作成 =============
			foreach( var auto_instantiate_prefab in m_uiAutoInstantiatePrefabArray )
			{
				// Entries without a loaded prefab are skipped and produce no instance.
				if( auto_instantiate_prefab.m_prefab != null )
				{
					// ゲーム開始時から使う常駐Ui用
					GameObject	go;

					go = SingletonBase<Framework.UiManager>.Instance.Instantiate( auto_instantiate_prefab.m_prefab, UiManager.TAG_DEFAULT, auto_instantiate_prefab.m_panel );

					m_autoInstantiateUiObjList.Add( go );
				}
			}
			foreach( var auto_instantiate_prefab in m_autoInstantiatePrefabArray )
			{
				if( auto_instantiate_prefab.m_prefab != null )
				{
					// ゲーム開始時から使うオブジェクト
					Transform	root = ( auto_instantiate_prefab.m_root != null ) ? auto_instantiate_prefab.m_root : this.transform;
					GameObject	go = UnityEngine.Object.Instantiate( auto_instantiate_prefab.m_prefab ) as GameObject;

					go.transform.SetParent( root, false );

					m_autoInstantiateObjectList.Add( go );
				}
			}


			// A second frame passes before the coroutine reports completion.
			yield return null;
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// ランダムに取得するお邪魔ピースの設定
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private void	initialize_random_special_piece_kind( int in_mul )
		{
			// Used from OnSingletonAwake with a multiplier of 2, and from
			// InitializeSpecialPieceKind(int).
			m_randomSpecialPieceKind.initialize( m_appearanceSpecialPieceKind, in_mul );
		}

		private void	initialize_random_special_piece_kind( int in_mul, params PieceParam.eSpecialKindID[] in_specialPieceKindIdArray )
		{
			m_randomSpecialPieceKind.initialize( in_specialPieceKindIdArray, in_mul );
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// UI表示切り替え
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private void	set_active_auto_instantiate_ui( bool in_onoff )
		{
			// Affects only the UI instances created in routine_initialize.
			m_autoInstantiateUiObjList.ForEach
			(
				( go ) =>
				{
					go.SetActive( in_onoff );
				}
			);
		}



		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// プーリングに事前登録
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private void	prepare( ePrefab in_prefab, int in_num, PoolManager.ePOOL_TYPE in_poolType )
		{
			// Pre-fills the pool with in_num instances of the resolved prefab.
			PoolManager.Prepare
			(
				get_prefab<ePrefab>( m_prefabArray, in_prefab ),
				in_num,
				in_poolType,
				false
			);
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// プレハブ取得
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private static GameObject get_prefab<T>( Array in_array, T in_enumIndex ) where T : IConvertible
		{
			// The enum becomes its ordinal and is used as the array index; an index out of range
			// throws, and an element that is not a PrefabFile becomes null, so reading m_prefab
			// throws.
			System.Int32	index = in_enumIndex.ToInt32( null );
			Util.PrefabFile	prefabFile = in_array.GetValue( index ) as Util.PrefabFile;

			return	prefabFile.m_prefab;
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// ゲームサイズで区分けしたパネルのTransformを取得
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++++
		private static Transform get_panel_transform( UiManager.ePanel in_panel )
		{
			// Used only for pool types other than NGUI in CreateByPool.
			return	SingletonBase<Framework.UiManager>.Instance.GetPanel( in_panel ).transform;
		}


		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// 特殊用
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		//-----------------------------------------------------
		// ピース作成
		//-----------------------------------------------------
		private GameObject create_piece( int in_pieceKind, PieceParam.eSize in_size )
		{
			// Normal piece: character, score and sprite id come from the play data for this kind.
			PuzzleStatics.PlayData.PieceInfo	pieceInfo = PuzzleStatics.FindPieceInfoByPieceKind( in_pieceKind );
			
			// ピースオブジェクト生成
			GameObject	pieceObj = PuzzleContainer.CreateByPool( ePrefab.UiPiece, PoolManager.ePOOL_TYPE.NGUI, UiManager.ePanel.MiddleLow );
			PuzzlePiece	piece = pieceObj.GetComponent<PuzzlePiece>();

			// スプライト名をロードして、キャッシュする。
			// パズルピースの画像はロード時間が重いため、ここでキャッシュしておく。
			piece.kindId = in_pieceKind;
			piece.charaId = pieceInfo.m_charaId;
			piece.score = pieceInfo.m_score;

			// Sprite names come from the per-layer caches, so repeated pieces of the same sprite
			// id skip the atlas search.
			string	spriteNameAdd = find_piece_sprite_name( m_pieceSpriteNameDictAdd, piece.m_spriteAdd, pieceInfo.m_spriteId );
			string	spriteNameMul = find_piece_sprite_name( m_pieceSpriteNameDictMul, piece.m_spriteMul, pieceInfo.m_spriteId );

			// Normal pieces use depth 0 and level 0.
			create_piece_common( pieceObj, spriteNameAdd, spriteNameMul, in_size, 0, 0 );

			return pieceObj;
		}

		private GameObject create_piece( PieceParam.eSpecialKindID in_pieceKind, int in_level )
		{
			// Special piece: both sprite layers use the kind's single sprite name, and the size is
			// always Large at depth 1.
			var	paramSpecial	= PieceParamExtentions.SpecialKindParam( in_pieceKind );
			var pieceObj		= CreateByPool( PuzzleContainer.ePrefab.UiPiece, PoolManager.ePOOL_TYPE.NGUI, UiManager.ePanel.MiddleLow );
			var piece			= pieceObj.GetComponent<PuzzlePiece>();

			piece.kindId	= ( int )in_pieceKind;
			piece.charaId	= 0;
			piece.score		= 0f;

			// ベース画像
			create_piece_common( pieceObj, paramSpecial.m_spriteName, paramSpecial.m_spriteName, PieceParam.eSize.Large, 1, in_level );

			// レベルエフェクト
			var	prefab	= ( PuzzleContainer.ePrefab ) Mathf.Min( ( int )PuzzleContainer.ePrefab.UiEfcSpecialPieceLV1 + in_level, ( int )PuzzleContainer.ePrefab.UiEfcSpecialPieceLV8 );

			PoolManager.ePOOL_TYPE	poolType = PoolManager.ePOOL_TYPE.OBJECT;
			// The OBJECT pool path parents the effect under the piece's effect root and registers
			// it in m_managedObjHash.
			CreateByPool( prefab, poolType, piece.m_efcRoot );

			return	pieceObj;
		}

		private GameObject create_piece( PieceParam.eSpecialKindID in_pieceKind, int in_level, GameObject in_piecePrefab )
		{
			// Same as the previous overload, except that the caller supplies the effect prefab and
			// no base sprite is set.
			var pieceObj = CreateByPool( PuzzleContainer.ePrefab.UiPiece, PoolManager.ePOOL_TYPE.NGUI, UiManager.ePanel.MiddleLow );
			var piece = pieceObj.GetComponent<PuzzlePiece>();

			piece.kindId = ( int )in_pieceKind;
			piece.charaId = 0;
			piece.score = 0f;

			// ベース画像
			create_piece_common( pieceObj, null, null, PieceParam.eSize.Large, 1, in_level );

			// レベルエフェクト
			var effect			= PoolManager.PopInstance( in_piecePrefab, piece.m_efcRoot, PoolManager.ePOOL_TYPE.OBJECT );
			effect.transform.localScale	= Vector3.one;

			m_managedObjHash.Add( effect );

			return pieceObj;
		}

		//-----------------------------------------------------
		// ピース作成共通処理
		//-----------------------------------------------------
		private GameObject create_piece_common( GameObject in_pieceObj, string in_spriteNameAdd, string in_spriteNameMul, PieceParam.eSize in_size, int in_depth, int in_level )
		{
			PuzzlePiece	piece = in_pieceObj.GetComponent<PuzzlePiece>();

			RuleDefinition.piece_t.size_param_t[]	pieceSizeParamArray = RuleDefinition.Instance.m_piece.m_sizeParamArray;
			// The size enum's ordinal indexes the rule table for display scale, touch scale and
			// score ratio.
			RuleDefinition.piece_t.size_param_t		sizeParam = pieceSizeParamArray[ ( int )in_size ];

			piece.size = in_size;
			piece.m_display.localScale	= new Vector3( sizeParam.m_displayScale, sizeParam.m_displayScale, 1f  );
			piece.m_touch.localScale	= new Vector3( sizeParam.m_touchScale,   sizeParam.m_touchScale,   1f );
			piece.InitializeDrop();

			// Scales the score set by the caller; special pieces start at 0, so their score stays
			// 0.
			piece.score	*= sizeParam.m_scoreRatio;
			piece.level = in_level;

			// 深さを設定
			piece.SetSpriteDepth( in_depth );

			// 通常ピースかお邪魔ピースか？
			piece.m_spriteAdd.spriteName	= in_spriteNameAdd;
			piece.m_spriteMul.spriteName	= in_spriteNameMul;

			// A sprite layer is shown only when it has a non-empty name.
			piece.m_spriteAdd.enabled		= string.IsNullOrEmpty( in_spriteNameAdd ) == false;
			piece.m_spriteMul.enabled		= string.IsNullOrEmpty( in_spriteNameMul ) == false;
			return in_pieceObj;
		}

		//-----------------------------------------------------
		// ピースのスプライト名検索
		//-----------------------------------------------------
		private string find_piece_sprite_name( Dictionary<int,string> in_dict, UISprite in_sprite, int in_id )
		{
			string	spriteName;

			if( ! in_dict.TryGetValue( in_id, out spriteName ) )
			{
				// Searches the atlas with the format "{0:d3}_", so id 7 becomes "007_"; whatever
				// the search returns is cached, so an unsuccessful search is not repeated.
				spriteName = Util.FindSpriteName( in_sprite.atlas, "{0:d3}_", in_id );
				in_dict.Add( in_id, spriteName );
			}

			return	spriteName;
		}

		//-----------------------------------------------------
		// 軌道生成
		//-----------------------------------------------------
		private GameObject create_trail( ePrefab in_ePrefab, Vector3 in_startPosition, Vector3 in_goalPosition )
		{
			GameObject	effectObj = PuzzleContainer.CreateByPool( in_ePrefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.Middle );
			EfcMove		effect;

			// With no effect object, no trail is built.
			if( effectObj == null )
			{
				return null;
			}

			effect = effectObj.GetComponent<EfcMove>();

			// 軌道の演算
			Vector3		randomPos = UnityEngine.Random.insideUnitCircle * 0.2f;
			// Control points sit at one third and two thirds of the way from start to goal.
			Vector3		startPos = Vector3.Lerp( in_startPosition, in_goalPosition, 0.33333334f ) + randomPos;
			Vector3		endPos = Vector3.Lerp( in_startPosition, in_goalPosition, 0.6666667f ) + randomPos;

			// Both control points then take the left or right movement-limit x, alternating on
			// each call, so the path bows out to a screen edge.
			float		posX = m_isEfcTrailReverse ? UiPosition.MoveLimit.rightBottom.position.x : UiPosition.MoveLimit.leftTop.position.x;

			m_isEfcTrailReverse = !m_isEfcTrailReverse;
			startPos.x = posX;
			endPos.x = posX;

			// The effect receives four points: the start, the two control points and the goal.
			effect.Initialize( in_startPosition, startPos, endPos, in_goalPosition );

			return effectObj;
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// アセットバンドルを追加
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private void		asset_bundle_add_request()
		{
			// Clearing first keeps repeated calls from adding the same entries again.
			m_prefabFileList.Clear();
			m_prefabFileList.AddRange( m_uiAutoInstantiatePrefabArray );
			m_prefabFileList.AddRange( m_autoInstantiatePrefabArray );
			m_prefabFileList.AddRange( m_prefabArray );
			m_prefabFileList.AddRange( m_dialogPrefabArray );

			foreach( Util.PrefabFile file in m_prefabFileList )
			{
				file.LoadReq( m_assetBundleRoot );
			}
		}

		private void		asset_bundle_add_request( string in_filename )
		{
			// A name is recorded only after its load has been started, so a repeated request does
			// nothing.
			if( ! m_assetBundleFileHash.Contains( in_filename ) )
			{
				AssetBundleManager.LoadStorageOrDownloadFile( in_filename );
				m_assetBundleFileHash.Add( in_filename );
			}
		}

		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		// アセットバンドルをアンロード
		//+++++++++++++++++++++++++++++++++++++++++++++++++++++
		private void		asset_bundle_unload()
		{
			// Unload requests go first to the prefab list and then to individually requested
			// files.
			foreach( Util.PrefabFile file in m_prefabFileList )
			{
				file.UnloadReq();
			}

			foreach( var filename in m_assetBundleFileHash )
			{
				AssetBundleManager.UnloadFile( filename );
			}

			// Runs once, after all unload requests have been queued.
			AssetBundleManager.UnloadExec();
		}

		private void release_web_stream()
		{
			// Releases the stream of each individually requested bundle; the set itself is left
			// unchanged.
			foreach( var file_name in m_assetBundleFileHash )
			{
				AssetBundleManager.ReleaseWebStream( file_name );
			}
		}
	}
}
