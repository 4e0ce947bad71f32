/*
 * Runs a skill effect that picks one ordinary piece kind from the river, shows its sprite, then
 * sends every touchable piece of that kind upward with growing speed, erasing any piece they sweep
 * through. SelectPiece must run before BackFlowBegin because it sets m_pieceKind, which
 * BackFlowBegin uses to choose the pieces. routine_backflow moves them each frame until all have
 * passed UiPosition.appearPosY, and then asks m_selfDestruction to remove this effect;
 * BackFlowBegin asks for that removal at once when no piece of the kind is found.
 */
using UnityEngine;
using Framework;
using static Telrorex.HomeCommon;
using System;
using System.Collections.Generic;

namespace Telrorex {
	public class SkillBackFlowPiece_AnimEvent : MonoBehaviour {
		// ****************************************************************
		// variable
		// ----------------------------------------------------------------
		public SelfDestructionBase	m_selfDestruction = null;
		/// <summary>
		/// SelectPiece gives both its m_add and m_mul sprites the chosen kind's sprite.
		/// </summary>
		public PieceSprite			m_pieceSprite = null;

		// ----------------------------------------------------------------
		private	int	m_pieceKind;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 逆流ピース表示
		/// </summary>
		public void SelectPiece() {
			// Zero means no kind chosen yet; a kind id of zero or below falls through to the
			// random pick further down.
			this.m_pieceKind = 0;
			List<PuzzlePiece> pieceList = PuzzleRiver.GetTouchablePieceList();
			if( pieceList.Count > 0 ) {
				// ピース種類 毎の 個数
				Dictionary<int,int>	piece_kind_dict = new Dictionary<int, int>();
				// Counts non-special pieces per kindId, e.g. three of kind 2 and one of kind 5
				// give {2:3, 5:1}.
				pieceList.ForEach( p => {
					if( p.isSpecialPiece == false ) {
						int num = 0;
						if( piece_kind_dict.TryGetValue( p.kindId, out num ) == true ) {
							piece_kind_dict[ p.kindId ] = num + 1;
						} else {
							piece_kind_dict.Add( p.kindId, 1 );
						}	
					}
				} );
				if( piece_kind_dict.Count > 0 ) {
					List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>( piece_kind_dict );
					// ピースの数ごとにピースを選出
					if( piece_kind_dict.Count >= 3 ) {
						// With three or more kinds the list is sorted by count, largest first, and
						// one of the two most numerous kinds is chosen with even odds; e.g. counts
						// {3:5, 1:2, 7:4} give 3 or 7.
						list.Sort( ( lhs, rhs ) => rhs.Value.CompareTo( lhs.Value ) );
						this.m_pieceKind = UnityEngine.Random.value < 0.5f ? list[0].Key : list[1].Key;
					} else if( list.Count >= 2) {
						// With exactly two kinds either one is chosen with even odds, in the
						// dictionary's order without sorting.
						this.m_pieceKind = UnityEngine.Random.value < 0.5f ? list[0].Key : list[1].Key;
					} else {
						this.m_pieceKind = list[0].Key;
					}
				}
			}
			// 流れているピースがない場合はランダムで選ぶ
			if( this.m_pieceKind <= 0 ) {
				// Used when the river has no ordinary pieces: a random kind from the active kind
				// set.
				List<int> pieceKindList = new List<int>( PuzzleStatics.activePieceKindHashSet );
				this.m_pieceKind = pieceKindList.SimpleRandomItem();
			}

			// ピース情報を取得し、画像差し替え
			PuzzleStatics.PlayData.PieceInfo pieceInfo = PuzzleStatics.FindPieceInfoByPieceKind( m_pieceKind );
			// The sprite id is formatted as three digits with a trailing underscore, e.g. 7 gives
			// 007_, to find the sprite name in each atlas.
			this.m_pieceSprite.m_add.spriteName = Util.FindSpriteName( this.m_pieceSprite.m_add.atlas, "{0:d3}_", pieceInfo.m_spriteId );
			this.m_pieceSprite.m_mul.spriteName = Util.FindSpriteName( this.m_pieceSprite.m_mul.atlas, "{0:d3}_", pieceInfo.m_spriteId );
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 逆流開始
		/// </summary>
		public void BackFlowBegin() {
			List<PuzzlePiece> paintedPieceList = PuzzleRiver.GetTouchablePieceList();
			// Only pieces of the kind chosen by SelectPiece are taken; they are marked for
			// backflow before the coroutine starts moving them.
			List<PuzzlePiece> pieceList = paintedPieceList.FindAll( p => p.kindId == this.m_pieceKind );
			if( pieceList.Count > 0 ) {
				pieceList.ForEach( p => p.SetSkillBackflow() );
				StartCoroutine( this.routine_backflow( pieceList ) );
			} else {
				this.m_selfDestruction.DestroyReq();
			}
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// 逆流中
		/// </summary>
		private System.Collections.IEnumerator routine_backflow( List<PuzzlePiece> in_pieceList ) {
			// The skill score ratio and tuning values are read once, so the whole run uses the
			// same numbers.
			float current_score_ratio_by_skill = PuzzleSkill.currentScoreRatioBySkill;
			float accel = PuzzleSkill.currentAllLevelParam.m_backFlowPieceAllLevelParam.m_moveAccel;
			float radius_scale = PuzzleSkill.currentAllLevelParam.m_backFlowPieceAllLevelParam.m_radiusScale;
			float disappear_pos_y = UiPosition.appearPosY;
			// Records which backflow pieces have already added a combo, so each adds at most one
			// however many pieces it erases.
			HashSet<PuzzlePiece> is_add_combo_hash = new HashSet<PuzzlePiece>();
			float speed = 0;
			Vector3 move_vec;
			while( true ) {
				// Speed grows by accel each second and the step is speed times frame time; with
				// accel 10 and 0.1 s frames the steps are 0.1, then 0.2, then 0.3 upward.
				speed += accel * Util.deltaTime;
				move_vec = new Vector3( 0, speed * Util.deltaTime, 0 );

				// 残りスキルピースの移動処理/ピース消去処理
				in_pieceList.ForEach( p => {
					Vector3 old_pos = p.transform.position;
					p.transform.position += move_vec;
					// 「ピース原点座標の移動前と移動後の間の、ピースの大きさのradius_scale倍までの座標に、ゲーム用ピースが存在した時にピース消し」
					List<PuzzlePiece> erase_piece_list = PuzzleRiver.GetTouchablePieceList( old_pos, p.transform.position, p.radius * radius_scale );
					if( erase_piece_list.Count > 0 ) {
						// The ratio uses the combo count at the moment of each hit, so hits after
						// an increment score with the higher count.
						float score_ratio = current_score_ratio_by_skill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count );
						PuzzlePiece.EraseOnSuccessBySkill( erase_piece_list, score_ratio, PuzzlePiece.eScoreDispType.Individual );
						if( is_add_combo_hash.Contains( p ) == false ) {
							UiCombo.Increment();
							is_add_combo_hash.Add( p );
						}
					}
				} );
				// 画面外に移動したピースの削除
				List<PuzzlePiece> disappear_piece_list = in_pieceList.FindAll( p => p.transform.position.y > disappear_pos_y );
				// Pieces above appearPosY leave the list before being erased, so later frames no
				// longer move them.
				if( disappear_piece_list.Count > 0 ) {
					// リストから削除
					disappear_piece_list.ForEach( p => in_pieceList.Remove( p ) );
					// オブジェクト削除
					PuzzlePiece.EraseImmediate( disappear_piece_list );
				}

				// 残りのスキルピースがなくなったらエンド
				if( in_pieceList.Count <= 0 ) {
					// Ends once every backflow piece has left the screen; hits alone never end the
					// loop.
					break;
				}

				yield return null;
			}
			// Runs only after the loop, so the effect object stays until its last piece is gone.
			this.m_selfDestruction.DestroyReq();
		}
	}
}
