/*
 * One or more animated circles, each made of a center and a radius anchor, erase what they pass
 * over while a mode sequence runs. md_sweep records each circle's starting position and radius.
 * md_sweep_phase2 re-reads them, gathers the touchable pieces inside the movable area from all
 * circles into one set, and erases that set with one of three combo rules. When every animator has
 * finished its layer 0 state, the looping particles are stopped. Once no particle is playing, the
 * object goes back to the pool or is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	スキル・引っ張って消す
	 */
	public class SkillEraseSweepByEffect : MonoBehaviour {
		[Serializable]
		public class move_obj_t {
			public Transform	m_center;			//!< centerのTransformへの参照
			public Transform	m_radiusAnchor;		//!< radiusAnchorのTransformへの参照
		}
		public struct obj_param_elem_t {
			public Vector3		m_position;		//!< 位置
			public float		m_radius;		//!< 半径
		}
		/// <summary>
		/// Holds one circle's current and previous position and radius, plus whether that circle
		/// has already added its combo.
		/// </summary>
		public class obj_param_t : Util.NowOld< obj_param_elem_t > {
			public bool			m_isAddCombo;	//!< コンボを加算したか
			public obj_param_t() {
				now = new obj_param_elem_t();
				old = new obj_param_elem_t();
			}
		} 

		public move_obj_t[] m_moveObjArray;			//!< 移動させるオブジェクトの配列
		[Space(8)]public bool m_isAddComboAtAllTimes;		//!< 全消し時にコンボを増やすかどうか
		public bool m_isAddComboAtEachObject;				//!< オブジェクト１個のコンボ消しでコンボを増やすかどうか
		static readonly float	c_minRadius = 0.01f;

		readonly Framework.TinyMode m_mode = new Framework.TinyMode();
		Animator[]				m_animatorArray;
		ParticleSystem[]		m_particleArray;
		bool					m_isAddCombo;
		obj_param_t[]			m_objParamArray;

		//============================================================================================
		void Awake() {
			//リストを作る
			m_animatorArray		= GetComponentsInChildren< Animator >();
			// Only looping particles are kept, since only those need loop turned off before the
			// effect can end.
			m_particleArray		= Array.FindAll( GetComponentsInChildren< ParticleSystem >(), p => p.loop );
			// This array is indexed in step with m_moveObjArray, so both must keep the same length
			// and order.
			m_objParamArray		= new obj_param_t[ m_moveObjArray.Length ];
			for( int i = 0; i < m_moveObjArray.Length; i++ ) {
				m_objParamArray[ i ]	= new obj_param_t();
			}

			//移動させる対象を調べる
			m_mode.Req( md_sweep );
		}

		//============================================================================================
		void Start() { }

		//============================================================================================
		void Update() {
			// Mode steps advance only here, so a pause, a missing field or disabling this
			// component holds the sequence where it is.
			if( Framework.PauseManager.isPaused ) { //ポーズ中なら
				return;
			}

			if( Framework.SingletonBase<PuzzleRiver>.Instance == null ) { //パズルフィールドが破棄されているなら
				return;
			}

			m_mode.Exec( Util.deltaTime );
		}
		void OnDestroy() { }

		//============================================================================================
		void OnPopFromPool() {
			m_isAddCombo = true;
			Array.ForEach( m_objParamArray, p => { p.m_isAddCombo = true; } );
			m_mode.Req( md_sweep );
		}

		//============================================================================================
		/**
		 * @brief	スイープ
		 */
		void md_sweep() {
			//現在位置、半径をセットしておく
			for( int i = 0; i < m_moveObjArray.Length; i++ ) {
				var moveObj	= m_moveObjArray[ i ];
				var objParam= m_objParamArray[ i ];

				//現在位置
				objParam.now.m_position	= moveObj.m_center.position;

				//半径
				objParam.now.m_radius	= Vector3.Distance( moveObj.m_center.position, moveObj.m_radiusAnchor.position );
			}

			m_mode.Req( md_sweep_phase2 );
		}

		//============================================================================================
		/**
		 * @brief	スイープ２
		 */
		void md_sweep_phase2() {
			//スイープしているRadius毎にループでスイープチェック＆消し
			var eraseSet = new HashSet< PuzzlePiece >();
			int addComboCount = 0;
			for( int i = 0; i < m_moveObjArray.Length; i++ ) {
				var moveObj		= m_moveObjArray[ i ];
				// old is set from now before both are re-read; because the element is a struct,
				// the copy keeps last run's values.
				var objParam	= m_objParamArray[ i ];

				//更新（座標を取る前に過去の座標に更新しておく）
				objParam.old	= objParam.now;

				//座標
				objParam.now.m_position	= moveObj.m_center.position;

				//半径
				objParam.now.m_radius	= Vector3.Distance( moveObj.m_center.position, moveObj.m_radiusAnchor.position );

				// old is already updated, so the next sweep starts from this position even when
				// this one is skipped.
				if( objParam.now.m_radius <= c_minRadius ) { //半径が小さすぎる（０のケースがある）なら
					continue;
				}

				//スイープしている範囲の当たり判定
				var pieceList			= PuzzleRiver.GetTouchablePieceList( objParam.old.m_position, objParam.now.m_position, objParam.now.m_radius );
				foreach( var piece in pieceList ) { //消し
					if( UiPosition.MoveLimit.IsInside( piece.transform.position, 0.0f ) ) { //可動域内にあるなら
						// The set stops a piece hit by two circles from being erased twice.
						eraseSet.Add( piece );

						//１個でも当たっていたらコンボをチェック
						if( m_isAddComboAtEachObject  && objParam.m_isAddCombo ) {
							++addComboCount;
							objParam.m_isAddCombo = false;
						}
					}
				}
			} //for

			//共通処理
			if( eraseSet.Count > 0 ) {
				PuzzlePiece.EraseOnSuccessBySkill( new List< PuzzlePiece >( eraseSet ), PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ), PuzzlePiece.eScoreDispType.Individual );

				// Priority order: one combo per erased piece, or else one per circle hitting for
				// the first time, or else a single step per pop when per-circle combos are off.
				// Example: two circles hitting for the first time with the per-circle option add
				// 2.
				if( m_isAddComboAtAllTimes ) {
					UiCombo.Add( eraseSet.Count );
				}
				else if( addComboCount > 0 ) { //各オブジェクトの当たりでコンボ
					UiCombo.Add( addComboCount );
				}
				else if( m_isAddCombo ) { //単純に１回だけインクリメント
					if( !m_isAddComboAtEachObject ) {
						UiCombo.Increment();
						m_isAddCombo = false;
					}
				}
			}

			//再生が終了していたら
			if( !Array.Exists( m_animatorArray, a => { return a.GetCurrentAnimatorStateInfo( 0 ).normalizedTime < 1.0f; } ) ) {
				// An empty animator array also counts as finished, which sends the effect straight
				// to destruction.
				m_mode.Req( md_destroy );
			}
		}

		//============================================================================================
		/**
		 * @brief	破壊
		 */
		void md_destroy() {
			Array.ForEach( m_particleArray, p => { p.loop = false; } );
			m_mode.Req( md_destroy_phase2 );
		}

		//============================================================================================
		/**
		 * @brief	破壊
		 */
		void md_destroy_phase2() {
			if( !Array.Exists( m_particleArray, p => { return p.isPlaying; } ) ) {
				// Without the pool manager the object is destroyed instead, and the null request
				// ends the sequence.
				if( Framework.SingletonBase<Framework.PoolManager>.Instance != null ) {
					Framework.PoolManager.PushInstance( gameObject );
				}
				else {
					Destroy( gameObject );
				}
				m_mode.Req( null );
			}
		}
	}
}
