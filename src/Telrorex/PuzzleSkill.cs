/*
 * Runs a puzzle character's skill, from loading its data and effect prefabs, through the charge-up
 * presentation, to the timed effect and its cleanup. The static members all forward to the
 * singleton instance, so there is a single shared skill state. Callers must use them in order:
 * LoadRequest sets the character and creates the SkillData and asset requests, Initialize builds
 * the ability list, gauge step and per-level prefabs from that data, and UseSkillReq starts a
 * coroutine that plays the cut-in and then starts or extends m_impactTimer and runs each enabled
 * ability. Update counts the timer down and calls force_impact_finish at zero. force_impact_finish
 * releases the board object m_impactObj and runs the cleanup callbacks that abilities stored in
 * m_onImpactFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.sound;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// スキル管理クラス
	/// </summary>
	public class PuzzleSkill : SingletonBase<PuzzleSkill>
	{
		/// <summary>
		/// Signature of the cleanup callbacks that force_impact_finish runs when an impact ends.
		/// </summary>
		private delegate void on_impact_finish_t();
		/// <summary>
		/// Starts as an empty lambda so force_impact_finish can invoke it without a null check, and
		/// it is reset to empty after every invoke. impact_reduce_piece_kind appends with +=, while
		/// impact_erasePeriphery assigns, which replaces anything registered before it.
		/// </summary>
		private on_impact_finish_t m_onImpactFinish = () => { };

		/// <summary>
		/// スキルキャラクター画像アトラスファイル名フォーマット
		/// </summary>
		public string m_skillCharacterFileFormat;

		/// <summary> 使用キャラクターid </summary>
		private int m_charaId;
		/// <summary> 現在のスキルデータ </summary>
		private SkillData m_currentSkillData;
		/// <summary> スキル効果アビリティリスト </summary>
		private List<SkillData.eAbility> m_skillAbilityList;
		/// <summary> レベル毎のエフェクトプレハブ </summary>
		private efc_prefab_t[] m_efcPrefabArray;
		/// <summary> 1ピース消すごとのスキルゲージの加算量 </summary>
		private float m_addSkillGaugeAmountPerPiece;
		/// <summary> スキル発動中のチャージ表現を行っているか否か </summary>
		private bool m_isPlayingUseSkillEffect;
		/// <summary> スキル中のタイマー </summary>
		private float m_impactTimer;
		/// <summary> スキル中のオブジェクト </summary>
		private GameObject m_impactObj;
		/// <summary> タッチで消すスキルのシグナル表示タイマー </summary>
		private float m_eraseByTouchEffectTimer;

		//=========================================================================
		// エフェクトプレハブ
		//=========================================================================
		/// <summary> 発動しているレベル毎のエフェクトプレハブ格納クラス </summary>
		public class efc_prefab_t
		{
			/// <summary> ピース </summary>
			public GameObject m_piece;
			/// <summary> ピース配列 </summary>
			public GameObject[] m_pieceArray;
			/// <summary> 盤面の配列 </summary>
			public GameObject[] m_boardArray;
			/// <summary>
			/// ピースのプレハブを取得。
			/// </summary>
			/// <returns>エフェクトのプレハブ。</returns>
			/// <param name="in_idx">ピースの配列番号。</param>
			public GameObject GetPiecePrefab(int in_idx)
			{
				// Returns null when the array is missing or in_idx is at or past its end, so
				// callers such as erase_by_trace_t must handle a null prefab.
				return m_pieceArray != null && in_idx < m_pieceArray.Length ? m_pieceArray[in_idx] : null;
			}

			/// <summary>
			/// 盤面のプレハブを取得。
			/// </summary>
			/// <returns>エフェクトのプレハブ。</returns>
			/// <param name="in_idx">ボードの配列番号。</param>
			public GameObject GetBoardrefab(int in_idx)
			{
				// Same bounds rule as GetPiecePrefab, applied to the board-effect prefabs.
				return m_boardArray != null && in_idx < m_boardArray.Length ? m_boardArray[in_idx] : null;
			}
		}

		//=========================================================================
		// パブリック制御
		//=========================================================================
		/// <summary> 使用キャラクターidを取得。 </summary>
		public static int currentCharaId { get{ return Instance.m_charaId; } }

		/// <summary> 現在のスキルデータを取得。 </summary>
		public static SkillData currentSkillData{ get{ return Instance.current_skill_data; } }
		private SkillData current_skill_data{ get{ return m_currentSkillData; } }

		/// <summary> 現在のスキルデータの全レベルパラメータを取得。 </summary>
		public static SkillData.AllLevelParam currentAllLevelParam{ get{ return Instance.current_all_level_param; } }
		/// <summary>
		/// Reads the all-level parameters of the SkillData created in load_request, so it throws
		/// until LoadRequest has run.
		/// </summary>
		public SkillData.AllLevelParam current_all_level_param{ get{ return Instance.current_skill_data.m_allLevelParam; } }

		/// <summary> 現在のスキルのレベルパラメータを取得。 </summary>
		public static SkillData.LevelParam currentLevelParam{ get{ return Instance.current_level_param; } }
		/// <summary>
		/// The "current" level parameters are the SkillData's firstLevelParam, so the level is
		/// fixed when SkillData.CreateCurrentSkillData is called with the requested level.
		/// </summary>
		private SkillData.LevelParam current_level_param{ get{ return current_skill_data.firstLevelParam; } }

		/// <summary> 1ピース消すごとのスキルゲージの加算量を取得。 </summary>
		public static float addSkillGaugeAmountPerPiece{ get{ return Instance.add_skill_gauge_amount_per_piece; } }
		private float add_skill_gauge_amount_per_piece
		{
			get
			{
				// Starts from the rounded step that initialize computes from the charge piece
				// count.
				float ret = m_addSkillGaugeAmountPerPiece;
				// is_impact_check_obj keeps the multiplier in force after the timer ends, for as
				// long as the skill's board object is still active. Example: 0.0334 with a ratio
				// of 1.5 gives 0.0501 per piece.
				if( is_impact_check_obj( SkillData.eAbility.ModifySkillChargeRatio ) ){
					ret *= m_currentSkillData.m_allLevelParam.m_modifySkillChargeRatioAllLevelParam.m_ratio;
				}
				return ret;
			}
		}

		/// <summary> スキル発動中のチャージ表現を行っているか否か </summary>
		public static bool isPlayingUseSkillEffect{ get{ return Instance.m_isPlayingUseSkillEffect; } }

		/// <summary> エフェクトプレハブ取得 </summary>
		public static efc_prefab_t efcPrefab{ get{ return Instance.efc_prefab; } }
		private efc_prefab_t efc_prefab
		{
			get
			{
				// Clamps the level to the number of prefab sets and converts it to a zero-based
				// index. Level 1 uses entry 0, and level 5 with 3 sets uses entry 2, the last one.
				int level = Mathf.Min(current_level_param.m_level, m_efcPrefabArray.Length) - 1;
				return m_efcPrefabArray[level];
			}
		}

		/// <summary> スキル中にのみ有効になるスコア倍率を取得。 </summary>
		public static float currentScoreRatioBySkill{ get{ return Instance.current_score_ratio_by_skill; } }
		private float current_score_ratio_by_skill
		{
			// While the ScoreRatioUp ability is in impact this returns 1.0. At any other time it
			// returns the level's m_scoreRatio.
			get{ return is_impact( SkillData.eAbility.ScoreRatioUp ) ? 1.0f : current_level_param.m_scoreRatio; }
		}

		//=========================================================================
		// プライベート制御（内部処理）
		//=========================================================================

		/// <summary> 対象キャラクター画像アトラスファイル名 </summary>
		private string skill_character_filename{ get{ return string.Format( m_skillCharacterFileFormat, m_charaId ); } }

		/// <summary> スキル中のオブジェクトアクティブ状態 </summary>
		private bool is_skill_impact_obj_active
		{
			// A missing impact object counts as inactive. Otherwise the pool manager decides, so a
			// pooled object that was pushed back reads as inactive even while the reference is
			// still held.
			get{ return m_impactObj != null ? PoolManager.IsActive( m_impactObj ) : false; }
		}

		//=========================================================================
		// ユニークスキル用パブリック制御
		//=========================================================================
		/// <summary> スキル中のタイマー </summary>
		public static float impactTimer	{ get{ return Instance.m_impactTimer; } }

		//=========================================================================
		// MonoBehaviour
		//=========================================================================
		protected override void OnSingletonAwake()
		{
		}
		protected override void OnSingletonDestroy()
		{
			// Releases the board object if the singleton is destroyed while an impact is still
			// showing.
			Util.SafeDestroy( ref m_impactObj );
		}
		void Start()
		{
		}
		void Update()
		{
			// The countdown is frozen while the charge-up presentation plays, so the full span
			// only starts once the cut-in ends.
			if( !m_isPlayingUseSkillEffect && m_impactTimer > 0.0f ){
				m_impactTimer -= Util.deltaTime;
				if( m_impactTimer <= 0.0f ){
					// Reaching zero or below ends the impact through the same path as
					// ForceImpactFinish, which zeroes the timer and runs the cleanup callbacks.
					force_impact_finish();
				}
			}

			// 常に実行にする（タッチ検知するため）
			if( is_impact( SkillData.eAbility.EraseByTouch ) )
			{
				// Runs every frame during an EraseByTouch impact so the touch signals are
				// refreshed on their interval.
				on_erase_by_touch();
			}
		}

		//=========================================================================
		// パブリック制御
		//=========================================================================
		static public void LoadRequest()
		{
			// Takes the character, skill id and skill level from PorthosComm's current selection.
			Instance.load_request();
		}
		static public void LoadRequest( int in_charaId, int in_skillId, int in_skillLevel )
		{
			// Explicit overload for callers that already know the character, skill and level.
			Instance.load_request( in_charaId, in_skillId, in_skillLevel );
		}
		public static void Initialize()
		{
			// initialize reads m_currentSkillData, which only load_request sets, so LoadRequest
			// must be called first.
			Instance.initialize();
		}
		public static void UseSkillReq()
		{
			// Returns at once. The effect starts only after the cut-in coroutine finishes.
			Instance.use_skill_req();
		}
		public static bool IsActiveAbility( SkillData.eAbility in_ability )
		{
			return Instance.is_active_ability( in_ability );
		}
		public static bool IsImpact()
		{
			return Instance.is_impact();
		}
		/// <summary>
		/// スキルが有効で、発動中か否か
		/// </summary>
		/// <param name="in_ability">In_ability.</param>
		public static bool IsImpact( SkillData.eAbility in_ability )
		{
			return Instance.is_impact( in_ability );
		}
		public static bool IsImpactCheckObj( SkillData.eAbility in_ability )
		{
			return Instance.is_impact_check_obj( in_ability );
		}
		public static void ForceImpactFinish()
		{
			Instance.force_impact_finish();
		}
		public static void JumpOutKompeitoReq()
		{
			Instance.jump_out_kompeito_req();
		}

		//=========================================================================
		// プライベート制御
		//=========================================================================
		private void load_request()
		{
			// Level 1 is the fallback when the current character is not in the owned list.
			int skill_level = 1;
			List<CharacterData> user_charas = PorthosComm.ownCharacterDataList;
			// FindIndex returns -1 when no owned character matches, which leaves the default level
			// in place.
			int idx = user_charas.FindIndex( (c) => { return c.character_id == PorthosComm.currentCharaId; } );
			if( idx >= 0 ){
				skill_level = user_charas[idx].skill.lv;
			}

			load_request(
				PorthosComm.currentCharaId,
				PorthosComm.currentSkillId,
				skill_level
			);
		}
		private void load_request( int in_charaId, int in_skillId, int in_skillLevel )
		{
			// Stored first because skill_character_filename formats m_charaId into
			// m_skillCharacterFileFormat.
			m_charaId = in_charaId;

			// スキルデータ生成
			m_currentSkillData = SkillData.CreateCurrentSkillData( in_skillId, in_skillLevel );

			// キャライメージファイル
			PuzzleContainer.AssetBundle.AddRequest( skill_character_filename );

			// 演出リソース
			foreach( SkillData.efc_resource_t efc_resource in m_currentSkillData.m_efcResourceArray )
			{
				// Every piece, piece-array and board filename of every level is queued. Null
				// arrays and empty names are skipped.
				safe_asset_bundle_request( efc_resource.m_piece );

				if( efc_resource.m_pieceArray != null ){
					foreach( string filename in efc_resource.m_pieceArray ){
						safe_asset_bundle_request( filename );
					}
				}

				if( efc_resource.m_boardArray != null ){
					foreach( string filename in efc_resource.m_boardArray ){
						safe_asset_bundle_request( filename );
					}
				}
			}
		}
		private void initialize()
		{
			// Flattens the ability flags into a list in enum declaration order, which is the order
			// the use coroutine applies them in.
			m_skillAbilityList = create_skill_ability_list( m_currentSkillData.m_ability );

			// 1po追加可否表現用のゲージ量の設定
			float temp = 1.0f / m_currentSkillData.firstLevelParam.m_chargePieceNum;
			temp = temp * 10000.0f;
			temp = Mathf.Ceil( temp );
			temp = temp / 10000.0f;
			m_addSkillGaugeAmountPerPiece = temp;

			List<efc_prefab_t> efc_prefab_list = new List<efc_prefab_t>();
			// Builds one prefab set per resource entry, in the same order, so efc_prefab can pick
			// a set by level minus one.
			foreach( SkillData.efc_resource_t efc_resource in m_currentSkillData.m_efcResourceArray )
			{
				efc_prefab_t efc_prefab = new efc_prefab_t();

				// アスペクトエフェクトピースのロード
				efc_prefab.m_piece = safe_resource_load( efc_resource.m_piece );

				// レベル攻撃エフェクトピース配列のロード
				List<GameObject> piece_list = new List<GameObject>();
				if( efc_resource.m_pieceArray != null ){
					foreach( string filename in efc_resource.m_pieceArray ){
						// Null results from empty names are still added so prefab indices stay
						// aligned with the resource filename arrays used by GetPiecePrefab.
						piece_list.Add( safe_resource_load( filename ) );
					}
				}
				efc_prefab.m_pieceArray = piece_list.ToArray();


				// レベル攻撃エフェクト盤面配列のロード
				List<GameObject> efc_prefab_list_ = new List<GameObject>();
				if( efc_resource.m_boardArray != null ){
					foreach( string filename in efc_resource.m_boardArray ){
						efc_prefab_list_.Add( safe_resource_load( filename ) );
					}
				}
				efc_prefab.m_boardArray = efc_prefab_list_.ToArray();


				// リスト変換
				efc_prefab_list.Add( efc_prefab );
			}
			// Replaced on every initialize, so a new LoadRequest and Initialize pair switches
			// every effect over to the new skill.
			m_efcPrefabArray = efc_prefab_list.ToArray();


			// スキル発動キャラクター生成
			{
				// Takes a skill-use object from the pool only to set the character atlas on it,
				// then returns it to the pool straight away.
				GameObject obj = PuzzleContainer.CreateByPool( PuzzleContainer.ePrefab.EfcSkillUse, PoolManager.ePOOL_TYPE.NGUI );

				SkillCharacter skill_character = obj.GetComponent<SkillCharacter>();
				skill_character.SetAtlas( skill_character_filename );

				PoolManager.PushInstance( obj );
			}
		}
		private void safe_asset_bundle_request( string in_filename )
		{
			// Null or empty filenames are ignored, so optional resource slots need no checks at
			// the call sites.
			if( string.IsNullOrEmpty( in_filename ) ){ return; }
			PuzzleContainer.AssetBundle.AddRequest( in_filename );
		}
		private GameObject safe_resource_load( string in_filename )
		{
			GameObject ret = null;
			// Returns null for null or empty names instead of calling the loader.
			if( !string.IsNullOrEmpty( in_filename ) ){
				ret = ResourceLoader.Load<GameObject>( in_filename );
			}
			return ret;
		}


		private bool is_active_ability( SkillData.eAbility in_ability )
		{
			// Looks up only the skill's configured flag, whether or not the skill is running.
			return current_skill_data.m_ability[ in_ability ];
		}

		/// <summary>
		/// スキル発動中か否か
		/// </summary>
		private bool is_impact()
		{
			// An impact means the timer is above zero. The charge-up phase alone does not count.
			return m_impactTimer > 0f;
		}

		private bool is_impact( SkillData.eAbility in_ability )
		{
			// True only while the timer runs and this skill has the ability. Effects that must
			// last exactly as long as the timer use this check.
			return ( m_impactTimer > 0f ) && is_active_ability( in_ability );
		}

		/// <summary>
		/// スキル発動中か、スキル中にオブジェクトが生成されたか否か。オブジェクトが消滅するまでtrueになる。
		/// </summary>
		private bool is_impact_check_obj( SkillData.eAbility in_ability )
		{
			// Unlike is_impact, this stays true after the timer ends for as long as the board
			// object created for the impact is still active in the pool.
			return ( is_active_ability( in_ability ) && (m_impactTimer > 0.0f || is_skill_impact_obj_active ) );
		}

		private void use_skill_req()
		{
			// The coroutine belongs to this MonoBehaviour, so it stops if the component is
			// disabled or destroyed.
			StartCoroutine( coroutine_use_skill_req() );
		}

		IEnumerator coroutine_use_skill_req()
		{
			if( PuzzleStatics.PlayData.isRecord ){
				// Skill uses are counted only when play data is being recorded.
				PuzzleStatics.playData.m_useSkill++;
			}
			// Exists is checked first so the flag is set only when a tutorial manager is present.
			if( SingletonBase<PuzzleTutorialManager>.Exists ){ PuzzleTutorialManager.isUseSkill = true; }

			// スキル演出開始
			m_isPlayingUseSkillEffect = true;
			PuzzleFever.SetFeverGaugeDecreaseOff( true );
			PuzzleRiver.SetFlowStopFlag( PuzzleRiver.eFlowStopFlag.UseSkill, true );
			// Auto-execution skills skip the sound and cut-in and go straight to the effect.
			if( !m_currentSkillData.m_autoExecution ){
				// 発動キャラクター生成
				CriSeManager<eSE_ID>.Play( eSE_ID.skill_start );

				GameObject obj = PuzzleContainer.CreateByPool( PuzzleContainer.ePrefab.EfcSkillUse, PoolManager.ePOOL_TYPE.NGUI );
				// Yields once per frame until the pooled cut-in object deactivates itself.
				while( Util.IsActive( obj ) ){
					yield return null;
				}
			}
			// Undoes the three pauses before the effect starts, so the effect runs with flow and
			// fever drain active again.
			PuzzleRiver.SetFlowStopFlag( PuzzleRiver.eFlowStopFlag.UseSkill, false );
			PuzzleFever.SetFeverGaugeDecreaseOff( false );
			m_isPlayingUseSkillEffect = false;

			// True only when no impact is running. Using the skill again during an impact just
			// adds time, and skips the board object and the begin-only abilities ReducePieceKind,
			// EraseByTouch and EraseByClock.
			bool is_impact_begin = ( m_impactTimer <= 0.0f );
			if( is_impact_begin ){
				// スキル中のオブジェクトが生成されているなら強制的に終了
				if( is_skill_impact_obj_active ){
					force_impact_finish();
				}

				// 盤面エフェクト生成（スキル発動中は、常に1個のみにする）
				efc_prefab_t efc_prefab_cache = efc_prefab;
				// Only the first board prefab of the current level's set is used, so at most one
				// board object exists per impact.
				if( efc_prefab_cache.m_boardArray.Length > 0 ){
					GameObject impact_prefab = efc_prefab_cache.m_boardArray[0];
					if( impact_prefab != null ){
						UiManager.ePanel panel;
						// MiddleLow is the panel used when UiManager has no automatic panel for
						// the prefab.
						if( !UiManager.Instance.TryGetAutoPanel( impact_prefab, out panel ) ){
							panel = UiManager.ePanel.MiddleLow;
						}
						m_impactObj = PuzzleContainer.CreateByPool( impact_prefab, PoolManager.ePOOL_TYPE.OBJECT, panel );
					}
				}
			}



			// 効果開始
			m_impactTimer += current_level_param.m_span;


			// スキル効果開始
			foreach( SkillData.eAbility ability in m_skillAbilityList ){

				switch( ability ){

				case SkillData.eAbility.AppleBomb:					// リンゴ型爆弾を一定の場所に降らせる
					// Drops one apple bomb per configured position of the current level.
					impact_create_apple_bomb();
					break;
				case SkillData.eAbility.ForceFever:					// フィーバー強制発動
					impact_force_fever();
					break;
				case SkillData.eAbility.MicroPiece:					// フィールド上に存在するピースを、強化されたピースに変化させる
					impact_micro_piece();
					break;
				case SkillData.eAbility.ReducePieceKind:			// フィールド上のピースごま全て操作できないようにし、リンゴだけ操作できるようにする
					if( is_impact_begin ){
						impact_reduce_piece_kind();
					}
					break;
				case SkillData.eAbility.EraseByTouch:				// 触れているだけで消える。シグナルが表示されているところは消えるタイミングになったら消える
					// 全てのピースにシグナルを表示
					if( is_impact_begin ){
						m_eraseByTouchEffectTimer = 0.0f;
						// Setting the signal timer to 0 makes on_erase_by_touch show the signals
						// on the very next Update.
						PuzzleCursor.EraseByTouchBegin();
					}
					break;
				case SkillData.eAbility.EraseMajorPiece:			// フィールド上で最も多いピースを消去する
					PuzzleRiver.EraseMajorPiece();
					break;
				case SkillData.eAbility.AddSpecialPiece:			// フィールド上のランダムに(追加数上限)個選んで、上/下/左/右に変化させる
					PuzzleRiver.AddSpecialPiece();
					break;
				case SkillData.eAbility.LargePiece:					// フィールド上の全てのピースを、大きくする。ライフは減らない。通常とは違うタイミングで減る
					PuzzleRiver.LargePieceBegin();
					break;
				case SkillData.eAbility.EraseRandomPiece:			// ランダムにピースを消去する
					PuzzleRiver.EraseRandomPiece();
					break;
				case SkillData.eAbility.AutoBomb:					// 爆弾（一定時間で消える）を指定した場所に指定した数だけ生成し、精製したタイミングで爆発してそのまま消す
					impact_auto_bomb();
					break;
				case SkillData.eAbility.ChangeLargeLarge:			// 指定したサイズのピースを選び、スキル中、消えず、レベル別の回数タッチすると全消しになるピースへ変化させる
					PuzzleRiver.ChangeLargeLargePiece();
					break;
				case SkillData.eAbility.Absorption:					// ランダムで位置にスキル効果(リンゴ型爆弾)を生成し、リンゴ型爆弾を生成し続ける演出オブジェクトを指定した場所に指定した数だけ生成し、徐々に移動して風車のように周囲させる
					impact_absorption();
					break;
				case SkillData.eAbility.ErasePeriphery:				// 周辺4マス及び自身のマスを消去する
					impact_erasePeriphery();
					break;
				case SkillData.eAbility.EraseSweep:					// ロケット型爆弾が画面上下左右端から指定した方向に向かって射出される。そのロケット型爆弾が通過したマスを消し去る
					impact_erase_sweep();
					break;
				case SkillData.eAbility.EraseRadially:				// 外側に向かっていく弾が指定の座標から飛び出し、その通過したマスを消し去る
					impact_erase_radially();
					break;
				case SkillData.eAbility.EraseByClock:				// 時計がスキルレベルに応じた時間設置される。アナログ時計の文字盤がメーターの役割、針がだんだん12時から1周して回ってくる。12時に針が巡したらリセットされる。一つの文字盤に表示されているレベルの色と同じ色がタッチされていないとき、針がその色の文字盤列を向くタイミングで削除演出発生する。タッチが発生していた場合は通常の消去を行いコンボは繋げる
					if( is_impact_begin ){
						impact_erase_by_clock();
					}
					break;
				case SkillData.eAbility.MagnetByEffect:				// マグネット演出を全指定位置に完了するまで表示し、終了時に発動
					impact_erase_by_magnet();
					break;
				case SkillData.eAbility.EraseOtherPiece:			// ランダムを除くを消去する
					PuzzleRiver.EraseOtherPiece();
					break;
				case SkillData.eAbility.EraseByDraggableObject:				// ドラッグで色を変えられるオブジェクトを生成する。スキル中の時間は効果時間に応じて時間を増やす。生成数増加なし。
					impact_create_unique_object();
					break;
				case SkillData.eAbility.SelectRandomPiece:			// ランダムにピースを選択する。ランダムにピースを選択する攻撃終了時に咲く攻撃
					PuzzleRiver.SkillImpactSelectRandomPiece();
					break;
				case SkillData.eAbility.EraseRandomPieceKind:		// ランダムでピースの種類(4種類から1色選択)を選んで消去する
					PuzzleRiver.EraseRandomPieceKind();
					break;
				case SkillData.eAbility.ControlOffFixedTime:		// 期間指定でピースが発生しリカバリーが効かないスキル
					impact_control_off_fixed_time();

					break;
				case SkillData.eAbility.ControlOffFixedTimeByLevel:		// スキルレベルで発動時間選択、リカバリー無効も「014」の処理
					impact_control_off_fixed_time_by_level();
					break;

				case SkillData.eAbility.EraseRandomPieceByAnimEvent:	// ランダムでピース消していくスキル
					PuzzleRiver.EraseRandomPieceByAnimEvent();
					break;
				case SkillData.eAbility.EraseByUniquePinballAuto:	// ピンボール演出発生後、消易スキル
					impact_erase_by_unique_pinball_auto();
					break;
				case SkillData.eAbility.EraseAllPiece:				// 全部のピースが消えるスキル
					// The coroutine waits for its own delay, so the erase happens after this loop
					// has finished.
					StartCoroutine( routine_impact_erase_all_piece() );
					break;
				case SkillData.eAbility.EraseByTrace:				// タッチした座標で消易スキル
					StartCoroutine( routine_erase_by_trace() );
					break;
				case SkillData.eAbility.ChangeSpecialPiece:			// スペシャルピース変換
					PuzzleRiver.SkillImpactChangeSpecialPiece();
					break;
				case SkillData.eAbility.BackFlowPiece:
					break;

				case SkillData.eAbility.CreateSweepObjectAuto:		// 軌道演出あり
					break;

				case SkillData.eAbility.EraseByWaveAndDisposeMicroPiece:	// 波演出開始後、マイクロピースを削除する
					break;

				case SkillData.eAbility.AddBombImpactToMicroPiece:			// マイクロピースに爆発コマンド追加
					break;

				case SkillData.eAbility.SelectCasket:				// 大量出現ライン（ピース生成無くす）
					break;
				case SkillData.eAbility.ChageSpecialMatchCount:		// スペシャルピースのマッチ数変更（最小3ピースを2ピースにして同時マッチ数を下げる
					break;

				case SkillData.eAbility.RabbitTrap:					// 選んだピースが１ｐｏを使うと消える
					break;

				case SkillData.eAbility.EraseByFluteNotes:			// タッチした座標で消易スキル　笛の演出
					break;
				default:
					break;
				}
			}
		}

		private void force_impact_finish()
		{
			// Zeroed first so is_impact already reads false while the board object and callbacks
			// are torn down.
			m_impactTimer = 0.0f;

			if( m_impactObj != null ){
				// Objects with a SelfDestructionBase are asked to finish on their own. Any other
				// object is pushed straight back to the pool.
				SelfDestructionBase self_destruction = m_impactObj.GetComponent<SelfDestructionBase>();
				if( self_destruction != null ){
					self_destruction.DestroyReq();
				}
				else{
					PoolManager.PushInstance( m_impactObj );
				}
				// The reference is cleared either way. Later is_impact_check_obj calls then return
				// false until a new board object is created.
				m_impactObj = null;
			}

			// ユニークスキルなどの終了処理ラムダ呼び出し
			m_onImpactFinish();
			m_onImpactFinish = () => { };
		}

		/// <summary>
		/// スキル効果のリストを作る
		/// </summary>
		/// <returns>スキル効果アビリティリスト</returns>
		/// <param name="in_ability">スキル大本のデータ</param>
		private static List<SkillData.eAbility> create_skill_ability_list( SkillData.AbilityFlag in_ability )
		{
			List<SkillData.eAbility> ret = new List<SkillData.eAbility>();
			// Checks each enum value against the flags, so the list holds each enabled ability
			// once, in declaration order.
			foreach( SkillData.eAbility ability in System.Enum.GetValues( typeof ( SkillData.eAbility ) ) ){
				if( in_ability[ ability ] ){ ret.Add( ability ); }
			}
			return ret;
		}


		private void impact_create_apple_bomb()
		{
			// Every bomb uses the current level's single piece prefab.
			GameObject efc_piece = efcPrefab.m_piece;

			SkillData.AppleBombParam param = currentLevelParam.m_appleBombParam;
			foreach( Util.Vector2Serializer pos in param.m_createPosArray ){
				GameObject obj = PuzzleContainer.CreateByPool( efc_piece, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
				obj.transform.position = pos.V2;
			}
		}

		/// <summary> フィーバースキル発動 </summary>
		private void impact_force_fever()
		{
			// When fever is already active it asks PuzzleFever to start again. Otherwise it only
			// sets the gauge's target fill to full.
			if( PuzzleFever.isFever ){
				PuzzleFever.StartReq();
			}
			else{
				UiFeverGauge.targetFillAmount = 1.0f;
			}
		}

		/// <summary> マイクロピース変化 </summary>
		private void impact_micro_piece()
		{
			SkillData.MicroPieceParam param = currentLevelParam.m_microPieceParam;
			// Picks m_changeNum random pieces from the river to convert.
			List<PuzzlePiece> random_piece_list = PuzzleRiver.GetRandomPieceList( param.m_changeNum );

			bool is_play_se = true;
			foreach( PuzzlePiece piece in random_piece_list ){
				// The chosen pieces stop flowing and ignore touches, while the
				// SkillChangeMicroPiece effect, which is given the piece, changes them.
				piece.isNotFlow = true;
				piece.isIgnoreTouch = true;

				GameObject obj = PuzzleContainer.CreateByPool( efcPrefab.m_piece, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
				obj.transform.position = piece.transform.position;
				obj.transform.localScale = Vector3.one;

				SkillChangeMicroPiece change = obj.GetComponentInChildren<SkillChangeMicroPiece>();
				change.m_srcPiece = piece;

				change.m_isPlaySE = is_play_se;
				// Only the first effect plays its sound, so a large batch does not stack sounds.
				is_play_se = false;	// SEは一回しか鳴らさない
			}
		}

		/// <summary> スキル効果内容：ピースの種類を少なくする </summary>
		private void impact_reduce_piece_kind()
		{
			// The piece-kind reduction stays on until the impact ends, when the appended callback
			// switches it off.
			PuzzleRiver.ReducePieceKindBegin();
			m_onImpactFinish += () => {
				PuzzleRiver.ReducePieceKindFinish();
			};
		}

		/// <summary>
		///  スキル効果内容：指定地点に爆弾エフェクトを任意の個数作成し、指定時間経過後爆発する
		/// </summary>
		private void impact_auto_bomb()
		{
			GameObject efc_piece = efc_prefab.m_piece;
			SkillData.AutoBombParam param = current_level_param.m_autoBombParam;

			// 親トランスフォーム
			Transform parent_transform = UiManager.Instance.GetPanel( UiManager.ePanel.MiddleLow ).transform;

			foreach( Util.Vector2Serializer pos in param.m_createPosArray ){
				// The bomb is taken from the pool under the MiddleLow panel, then placed at the
				// configured position at unit scale.
				GameObject obj = PoolManager.PopInstance( efc_piece, parent_transform, PoolManager.ePOOL_TYPE.OBJECT );
				obj.transform.parent = parent_transform;
				obj.transform.position = pos.V2;
				obj.transform.localScale = Vector3.one;

				// コンポーネント追加
				SkillExplodeAutoBomb auto_bomb = obj.GetComponent<SkillExplodeAutoBomb>();
				// The component is added when the prefab lacks it, and Begin is called every time,
				// including on reused pooled objects.
				if( auto_bomb == null ){
					auto_bomb = obj.AddComponent( typeof( SkillExplodeAutoBomb ) ) as SkillExplodeAutoBomb;
				}
				auto_bomb.Begin();
			}
		}

		/// <summary>
		/// スキル効果内容：指定地点にレベルを吸収するエフェクトを任意の個数作成し、指定時間移動しながら指定地点に戻る
		/// </summary>
		private void impact_absorption()
		{
			GameObject efc_piece = efc_prefab.m_piece;
			SkillData.AbsorptionParam param = current_level_param.m_absorptionParam;

			foreach( Util.Vector2Serializer pos in param.m_createPosArray ){
				GameObject obj = PuzzleContainer.CreateByPool( efc_piece, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
				obj.transform.position = pos.V2;
				obj.transform.localScale = Vector3.one;

				// コンポーネント追加
				SkillAbsorption absorption = obj.GetComponent<SkillAbsorption>();
				if( absorption == null ){
					absorption = obj.AddComponent( typeof( SkillAbsorption ) ) as SkillAbsorption;
				}
				absorption.Begin();
			}
		}

		/// <summary>
		/// スキル効果内容：指定した座標を基準に、上下左右1マスを消す
		/// </summary>
		private void impact_erasePeriphery()
		{
			// Outlines the pieces the cursor has captured right now.
			PuzzleCursor.ForEachCapturePiece( p => {
				p.SetOutlineActive( true );
			} );

			// The cleanup walks the pieces captured at the time the impact ends, which need not be
			// the ones outlined here.
			m_onImpactFinish = () => {
				PuzzleCursor.ForEachCapturePiece( p => {
					p.SetOutlineActive( false );
				} );
			};
		}

		/// <summary>
		/// スキル効果内容：指定した範囲(上下4×左右4）のブロックを消去する
		/// </summary>
		private void impact_erase_area()
		{
			// 全てのピースから削除可能なピースをリストアップする
			List<PuzzlePiece> erase_list = new List<PuzzlePiece>();
			// Keeps only the touchable pieces whose position overlaps a 2D collider on the given
			// layer mask.
			foreach( PuzzlePiece piece in PuzzleRiver.GetTouchablePieceList() ){
				Collider2D col = Physics2D.OverlapPoint( piece.transform.position, 131072 );
				if( col != null ){
					erase_list.Add( piece );
				}
			}
			if( erase_list.Count > 0 ){
				// The combo is incremented before erasing, so the score ratio uses the new combo
				// count.
				UiCombo.Increment();
				PuzzlePiece.EraseOnSuccessBySkill( erase_list, current_score_ratio_by_skill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ), PuzzlePiece.eScoreDispType.Individual, 0, true );
			}
		}

		/// <summary>
		/// スキル効果内容：ロケット型爆弾セット
		/// </summary>
		private void impact_erase_sweep()
		{
			GameObject prefab = efc_prefab.m_piece;
			SkillData.EraseSweepParam param = current_level_param.m_eraseSweepParam;

			// 親トランスフォーム
			Transform parent_transform = UiManager.Instance.GetPanel( UiManager.ePanel.MiddleLow ).transform;

			// All rockets share one velocity: the unit direction times the speed. Example:
			// direction (3,4) and speed 2 give (1.2,1.6). A zero direction normalizes to zero, so
			// the rockets do not move.
			Vector2 velocity = param.m_direction.V2.normalized * param.m_speed;

			foreach( Util.Vector2Serializer pos in param.m_startPosArray ){
				// ロケット生成
				GameObject obj = PoolManager.PopInstance( prefab, parent_transform, PoolManager.ePOOL_TYPE.OBJECT );
				SkillEraseSweep sweep = obj.GetComponent<SkillEraseSweep>();
				if( sweep == null ){
					sweep = obj.AddComponent( typeof( SkillEraseSweep ) ) as SkillEraseSweep;
				}

				// One rocket per start position, each given the same velocity and erase radius.
				sweep.Initialize( pos.V2, velocity, param.m_radius );
			}
		}

		/// <summary>
		/// スキル効果内容：外側に向かって飛んでいく弾生成
		/// </summary>
		private void impact_erase_radially()
		{
			SkillData.EraseRadiallyParam param = current_level_param.m_eraseRadiallyParam;
			// Returning on zero or fewer shots also keeps the division below from using m_num = 0.
			if( param.m_num <= 0 ){ return; }

			GameObject prefab = efc_prefab.m_piece;

			// 親トランスフォーム
			Transform parent_transform = UiManager.Instance.GetPanel( UiManager.ePanel.MiddleLow ).transform;

			// Spreads the shots evenly around a circle. Example: 4 shots with an offset of 45 fire
			// at 45, 135, 225 and 315 degrees.
			float step = 360.0f / param.m_num;
			float degree = param.m_degreeOffset;
			for( int i = 0; i < param.m_num; i++ ){
				// ロケット生成
				GameObject obj = PoolManager.PopInstance( prefab, parent_transform, PoolManager.ePOOL_TYPE.OBJECT );
				SkillEraseSweep sweep = obj.GetComponent<SkillEraseSweep>();
				if( sweep == null ){
					sweep = obj.AddComponent( typeof( SkillEraseSweep ) ) as SkillEraseSweep;
				}

				// Rotates the right vector about Z by degree, so angles run counterclockwise from
				// +X.
				Vector2 velocity = Quaternion.Euler( 0.0f, 0.0f, degree ) * Vector2.right;
				sweep.Initialize( param.m_startPos.V2, velocity * param.m_speed, param.m_radius );

				degree += step;
			}
		}

		/// <summary>
		/// スキル効果内容：時計
		/// </summary>
		private void impact_erase_by_clock()
		{
			// Uses the board object created at impact begin, so this only has an effect when a
			// clock component is on that object.
			if( m_impactObj != null ){// 生成物から効果時間を設定
				Skill018_Clock clock = m_impactObj.GetComponent<Skill018_Clock>();
				if( clock != null ){
					// The clock runs for the level span, which is the same amount added to the
					// impact timer at begin.
					clock.Initialize( current_level_param.m_span );
				}
			}
		}

		/// <summary>
		/// 瓶内のこんぺいとうを飛ばすボタンタッチ通知。盤面エフェクトのボタンバウンディングボックスから呼ばれる。
		/// </summary>
		private void jump_out_kompeito_req()
		{
			// Does nothing unless the current board object is a bottle.
			if( m_impactObj != null ){
				Skill006_Bottle bottle = m_impactObj.GetComponent<Skill006_Bottle>();
				if( bottle != null ){
					bottle.JumpOutKompeitoReq();
				}
			}
		}

		/// <summary>
		/// スキル効果内容：マグネットエフェクト再生
		/// </summary>
		private void impact_erase_by_magnet()
		{
			GameObject efc_piece = efc_prefab.m_piece;
			// Skills without a piece prefab create no magnets.
			if( efc_piece != null ){
				SkillData.MagnetByEffectParam param = current_level_param.m_magnetByEffectParam;

				bool is_play_se = true;
				foreach( Util.Vector2Serializer pos in param.m_posArray ){
					GameObject obj = PuzzleContainer.CreateByPool( efc_piece, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
					obj.transform.position = pos.V2;
					obj.transform.localScale = Vector3.one;

					PlaySE play_se = obj.GetComponentInChildren<PlaySE>();
					if( play_se != null ){
						// Only the first PlaySE found is enabled. Objects without one do not use
						// up the single sound.
						play_se.enabled = is_play_se;
						is_play_se = false;	// SEは一回しか鳴らさない
					}
				}
			}
		}

		/// <summary>
		/// スキル効果内容：スキル用ドラッグオブジェクト生成
		/// </summary>
		private void impact_create_unique_object()
		{
			// The creation position comes from the all-level parameters, so it is the same at
			// every skill level.
			SkillEraseByDraggableObject.Create( currentAllLevelParam.m_eraseByDraggableObjectAllLevelParam.m_createPos.V2 );
		}

		// タッチしていると消すスキル用
		public void on_erase_by_touch()
		{
			m_eraseByTouchEffectTimer -= Util.deltaTime;
			if( m_eraseByTouchEffectTimer <= 0.0f ){
				PuzzleRiver.GetTouchablePieceList().ForEach( p => {
					p.AddEraseByTouchEffect();
				} );
				m_eraseByTouchEffectTimer = currentAllLevelParam.m_eraseByTouchAllLevelparam.m_signEfcInterval;
			}
		}

		/// <summary>
		/// 期間指定でピースが発生しリカバリーが効かないスキルのスキル効果
		/// </summary>
		private void impact_control_off_fixed_time()
		{
			// The span comes from the all-level parameters. The ByLevel variant below uses the
			// level span instead. A span of 0 or less skips the lock.
			float in_span = currentAllLevelParam.m_controlOffFixedTimeAllLevelParam.m_span;
			if( in_span > 0.0f ){
				StartCoroutine( routine_impact_control_off_fixed_time( in_span ) );
			}
		}

		/// <summary>
		/// スキルレベルで発動時間選択、リカバリー無効
		/// </summary>
		private void impact_control_off_fixed_time_by_level()
		{
			float in_span = currentLevelParam.m_span;
			if( in_span > 0.0f ){
				StartCoroutine( routine_impact_control_off_fixed_time( in_span ) );
			}
		}

		private IEnumerator routine_impact_control_off_fixed_time( float in_span )
		{
			// Player control is locked for in_span seconds of scaled time, then the lock is
			// released.
			PuzzleCursor.SetControlOffFlag( PuzzleCursor.eControlOffFlag.UseSkill, true );
			yield return new WaitForSeconds( in_span );
			PuzzleCursor.SetControlOffFlag( PuzzleCursor.eControlOffFlag.UseSkill, false );
		}

		/// <summary>
		/// ピンボール演出発生後、消易スキル
		/// </summary>
		private void impact_erase_by_unique_pinball_auto()
		{
			GameObject obj = PuzzleContainer.CreateByPool( efc_prefab.m_piece, PoolManager.ePOOL_TYPE.OBJECT , UiManager.ePanel.MiddleLow );
			// The pinball prefab must carry SkillEraseByUniquePinballAuto, since the result of
			// GetComponent is used without a null check.
			SkillEraseByUniquePinballAuto ubj_script = obj.GetComponent<SkillEraseByUniquePinballAuto>();
			ubj_script.Initialze();
		}

		/// <summary>
		/// 全部のピースが消えるスキル
		/// </summary>
		private IEnumerator routine_impact_erase_all_piece()
		{
			// スキル中は操作禁止、消えない、ライフが減らないかつ、缶詰になる
			List<PuzzlePiece> piece_list = PuzzleRiver.GetTouchablePieceList();
			// With no touchable pieces the coroutine ends before locking, marking or waiting.
			if( piece_list.Count <= 0 ){ yield break; }

			SkillData.EraseAllPieceAllLevelParam all_level_param = currentAllLevelParam.m_eraseAllPieceAllLevelParam;

			// Locks the listed pieces so they can neither be touched nor flow away during the
			// delay.
			piece_list.ForEach( p => {
				p.isIgnoreTouch = true;
				p.isNotFlow = true;
			} );

			// A negative effect id means no per-piece effect. Otherwise the id indexes the level's
			// piece prefab array.
			if( all_level_param.m_pieceEffectId >= 0 ){
				GameObject piece_efc_prefab = efc_prefab.GetPiecePrefab( all_level_param.m_pieceEffectId );
				piece_list.ForEach( p => {
					GameObject piece_efc_obj = PuzzleContainer.CreateByPool( piece_efc_prefab, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
					piece_efc_obj.transform.position = p.transform.position;
					piece_efc_obj.transform.localRotation = Quaternion.identity;
					piece_efc_obj.transform.localScale = Vector3.one;
				} );
			}

			if( all_level_param.m_delay > 0.0f ){
				yield return new WaitForSeconds( all_level_param.m_delay );
			}

			// The score uses the combo count before this erase, and the combo is incremented only
			// afterward.
			float score_ratio = currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );
			PuzzlePiece.EraseOnSuccessBySkill( piece_list, score_ratio, PuzzlePiece.eScoreDispType.Individual, 0, true );
			UiCombo.Increment();
		}

		/// <summary>
		/// 指定タッチした地点を消す
		/// </summary>
		private IEnumerator routine_erase_by_trace()
		{
			erase_by_trace_t erase_by_trace = new erase_by_trace_t();
			// Updates the tracer every frame while the impact lasts. force_impact_finish zeroes
			// the timer, which ends the loop on the next frame.
			while( m_impactTimer > 0.0f ){
				erase_by_trace.Update();
				yield return null;
			}

			// Returns the touch marker to the pool when the impact ends.
			erase_by_trace.Destroy();
		}

		/// <summary>
		/// タッチした地点を消すスキル処理用
		/// </summary>
		private class erase_by_trace_t
		{
			/// <summary>
			/// Number of pieces erased during the current drag. It is reset when a new finger is
			/// picked up.
			/// </summary>
			private int m_matchCount = 0;
			private GameObject m_touchObj = null;
			/// <summary>
			/// True only for the first check, so a finger already on the screen when the skill
			/// starts can be picked up.
			/// </summary>
			private bool m_is1st = true;
			/// <summary>
			/// Invalid means no finger is being tracked, and Update then looks for one.
			/// </summary>
			private int m_fingerId = mouse_touch_t.c_invalidFingerId;
			private Vector2 m_oldPos = Vector2.zero;

			public erase_by_trace_t()
			{
				// Piece prefab 0 of the level is the marker that follows the finger. It is hidden
				// until a touch is found.
				GameObject obj = PuzzleSkill.efcPrefab.GetPiecePrefab( 0 );
				if( obj != null ){
					m_touchObj = PuzzleContainer.CreateByPool( obj, PoolManager.ePOOL_TYPE.OBJECT, UiManager.ePanel.MiddleLow );
					m_touchObj.transform.localScale = Vector3.one;
					m_touchObj.transform.rotation = Quaternion.identity;
					m_touchObj.SetActive( false );
				}
			}

			public void Update()
			{
				// Switches between looking for a finger and following the tracked one.
				if( m_fingerId == mouse_touch_t.c_invalidFingerId ){
					check_touch();
				}
				else{
					move();
				}
			}

			public void Destroy()
			{
				if( m_touchObj != null ){
					PoolManager.PushInstance( m_touchObj );
					m_touchObj = null;
				}
			}

			private void check_touch()
			{
				for( int i = 0; i < Input.touchCount; i++ ){
					Touch touch = Input.touches[ i ];
					if( m_is1st ){	// 初回はフィンガーIDを気にしない
						// On the first frame a touch that is beginning, moving or resting is
						// accepted. After that only new touches are.
						if( touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary ){
							m_fingerId = touch.fingerId;
						}
					}
					else{	// タッチ開始時だけでOK
						if( touch.phase == TouchPhase.Began ){
							m_fingerId = touch.fingerId;
						}
					}
					// Takes the position of the first accepted touch and stops scanning.
					if( m_fingerId != mouse_touch_t.c_invalidFingerId ){
						m_oldPos = (Vector2)UICamera.mainCamera.ScreenToWorldPoint( touch.position );
						break;
					}
				}

				if( m_fingerId != mouse_touch_t.c_invalidFingerId ){
					SkillData.EraseByTraceAllLevelParam all_level_param = currentAllLevelParam.m_eraseByTraceAllLevelParam;
					// Keeps the start point within the allowed area for the erase radius.
					m_oldPos = UiPosition.MoveLimit.Modify( m_oldPos, all_level_param.m_radius );

					m_matchCount = 0;
					if( m_touchObj != null ){
						m_touchObj.transform.position = m_oldPos;
						m_touchObj.SetActive( true );
					}
				}

				// Cleared whether or not a finger was found, so only new touches count from the
				// next frame on.
				m_is1st = false;
			}

			private void move()
			{
				bool is_move = false;
				Vector2 newPos = Vector2.zero;

				for( int i = 0; i < Input.touchCount; i++ ){
					Touch touch = Input.touches[ i ];
					// Only the tracked finger is read. If that finger is not among the touches,
					// tracking continues unchanged.
					if( touch.fingerId == m_fingerId ){
						switch( touch.phase ){
						case TouchPhase.Moved:
							is_move = true;
							newPos = (Vector2)UICamera.mainCamera.ScreenToWorldPoint( touch.position );
							break;
						case TouchPhase.Ended:
						case TouchPhase.Canceled:
							// Lifting or cancelling the tracked finger stops tracking and hides
							// the marker below.
							m_fingerId = mouse_touch_t.c_invalidFingerId;
							break;
						default:
							break;
						}
						break;
					}
				}

				if( m_fingerId == mouse_touch_t.c_invalidFingerId ){
					if( m_touchObj != null ){
						m_touchObj.SetActive( false );
					}
				}
				else{
					if( is_move ){
						SkillData.EraseByTraceAllLevelParam all_level_param = currentAllLevelParam.m_eraseByTraceAllLevelParam;
						newPos = UiPosition.MoveLimit.Modify( newPos, all_level_param.m_radius );
						// Collects the pieces swept along the segment from the last point to the
						// new one, widened by the radius.
						List<PuzzlePiece> erase_list = PuzzleRiver.GetSweepPieceList( m_oldPos, newPos, all_level_param.m_radius );
						int erase_count = erase_list.Count;
						if( erase_count > 0 ){
							m_matchCount += erase_count;
							// The ratio uses the running count for the drag. Example: erasing 2
							// and then 3 pieces scores the second batch with a count of 5.
							float score_ratio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( m_matchCount, UiCombo.Count );
							PuzzlePiece.EraseOnSuccessBySkill( erase_list, score_ratio, PuzzlePiece.eScoreDispType.Individual, 0, true );

							// The combo grows by the number of pieces erased, not by one.
							UiCombo.Add( erase_count );

							// The match count is shown only once a drag has erased 2 or more
							// pieces.
							if( m_matchCount >= 2 ){
								UiFixedMatchDisplay.Show( m_matchCount );
							}
						}

						if( m_touchObj != null ){
							m_touchObj.transform.position = newPos;
						}

						// Updated only on movement, so the next segment starts where this one
						// ended.
						m_oldPos = newPos;
					}

				}
			}
		}
	}
}
