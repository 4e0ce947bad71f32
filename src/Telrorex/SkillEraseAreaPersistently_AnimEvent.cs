/*
 * Erases each touchable piece whose layer 17 overlap test returns exactly m_collider, on every
 * unpaused frame while the area is switched on, and scores it with the skill ratio times the
 * current combo ratio. Initialize clears both flags, EraseBegin switches erasing on and EraseEnd
 * switches it off, so erasing can repeat over many frames between those calls. Each frame's erased
 * count goes to the linked timer skill when one is set.
 */
using Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Telrorex {
	//============================================================================================
	/**
	 * @brief	スキル消去エリア（消す対象の範囲を設定したいときに使用）
	 *			暴君発現用
	 */
	public class SkillEraseAreaPersistently_AnimEvent : MonoBehaviour {
		public Collider2D					m_collider;					//!< 当たり判定
		public SkillAddGameTimerByNumberOfErase_AnimEvent	m_skillAddGameTimerByNumberOfErase;	//!< 消したコマ数に応じてゲームの残り時間を加算するスキルへの参照

		bool m_isActive;
		bool m_isAddCombo;

		//----------------------------------------------------
		void Awake() { }
		void Start() { }
		void Update() {
			// This is checked first so no piece list is read once the field singleton is gone;
			// pause and the active flag are checked after it.
			if( SingletonBase<PuzzleRiver>.Instance == null ) { //パズルフィールドが破棄されているなら
				return;
			}

			if( PauseManager.isPaused ) { //ポーズ中なら
				return;
			}

			if( !m_isActive ) { //アクティブでないなら
				return;
			}
			//当たり判定処理
			List<PuzzlePiece>		eraseTargetList = null;
			var touchablePieceList	= PuzzleRiver.GetTouchablePieceList(); //タッチ可能なコマを取得
			foreach( var piece in touchablePieceList ) { //リスト分ループ
				//消去エリア内にコマがあるかチェック
				var col = Physics2D.OverlapCircle( piece.transform.position, piece.radius, 1 << 17 ); //見つからなかったら null
				// Only a hit on this area's own collider counts, so other colliders on the same
				// layer do not make this area erase their pieces.
				if( col == m_collider ) { //消去エリア内にある
					// The list is created on the first hit only, so a frame with no hits allocates
					// nothing and skips the erase block below.
					if( eraseTargetList == null ) { //nullなら
						eraseTargetList = new List<PuzzlePiece>();
					}
					eraseTargetList.Add( piece );
				}
			}

			if( eraseTargetList != null ) {
				float scoreRatio = PuzzleSkill.currentScoreRatioBySkill * RuleDefinition.basic.CalcScoreRatio( 1, UiCombo.Count ); //スキルのスコア倍率 * combo倍率をセットしておく
				PuzzlePiece.EraseOnSuccessBySkill( eraseTargetList, scoreRatio, PuzzlePiece.eScoreDispType.Individual );
				// The combo rises at most once between Initialize calls, however many frames erase
				// pieces, because EraseEnd does not clear this flag.
				if (!m_isAddCombo) {
					UiCombo.Increment();
					m_isAddCombo = true;
				}
				if( m_skillAddGameTimerByNumberOfErase != null ) {
					m_skillAddGameTimerByNumberOfErase.AddPieceNum( eraseTargetList.Count );
				}
			}
		}
		void OnDestroy() { }

		public void Initialize() {
			m_isActive = false;
			m_isAddCombo = false;
		}

		public void EraseBegin() {
			m_isActive = true;
		}

		//消去終了通知
		//※MainからAnimatorイベントで呼んでいる
		public void EraseEnd() {
			m_isActive = false;
		}
	}
}
