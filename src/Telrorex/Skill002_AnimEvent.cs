/*
 * Runs a piece-enlarging skill step by step from animation events. SetSrcPiece records a piece's
 * kind and position and blocks it from touch. EraseSrcPiece removes that piece, and CreateDstPiece
 * spawns a LargeLarge piece of the same kind on the same spot. ExplodeDestPiece erases the big
 * piece together with the touchable pieces within the skill's radius. The last two events do
 * nothing without a PuzzleRiver instance.
 */
using UnityEngine;
using System.Collections.Generic;

using Framework;

namespace Telrorex
{
	public class Skill002_AnimEvent : MonoBehaviour {

		//スキルのイベント中に破壊される時にコルーチンで処理するが危険なので

		//スキル中のアニメーションイベントから呼べるように

		PuzzlePiece m_srcPiece;
		PuzzlePiece m_dstPiece;

		int m_kindId;
		Vector3 m_position;

		public void SetSrcPiece(PuzzlePiece in_piece) {
			m_srcPiece = in_piece;

			m_srcPiece.SetCannnotTouch (true);
			m_dstPiece = null;

			// Kind and position are copied now because the source piece is erased before the new
			// one is created.
			m_kindId = m_srcPiece.kindId;
			m_position = m_srcPiece.transform.position;
		}

		//on animメソッド
		public void EraseSrcPiece() {
			if (m_srcPiece != null) {
				m_srcPiece.EraseImmediate ();
				m_srcPiece = null;
			}
		}

		public void CreateDstPiece() {
			if( SingletonBase<PuzzleRiver>.Instance != null ) {
				m_dstPiece = PuzzleRiver.CreatePiece (m_kindId, PieceParam.eSize.LargeLarge, m_position);
				//初期値は最大になっているがこの時点ではUpdte切っているため現存しないマネージャを参照してしまうまずい
				m_dstPiece.m_animator.Update (Util.deltaTime);

				// Keeps the big piece from flowing or taking touches until it explodes.
				m_dstPiece.isNotFlow = true;
				m_dstPiece.isIgnoreTouch = true;
			}
		}

		//on animメソッド
		public void ExplodeDestPiece() {
			if (m_dstPiece == null) {
				return;
			}

			if (SingletonBase<PuzzleRiver>.Instance == null) {
				return;
			}

			float radius = PuzzleSkill.currentAllLevelParam.m_changeLargeLargeAllLevelParam.m_radius;

			List<PuzzlePiece> erase_piece_list = PuzzleRiver.GetTouchablePieceList (m_dstPiece.transform.position, radius);
			// Taken out of the list so the big piece is erased only by its own call below and not
			// scored a second time with its neighbours.
			erase_piece_list.Remove (m_dstPiece);

			PuzzlePiece.EraseOnSuccessBySkill (m_dstPiece, 0, true);

			if (erase_piece_list.Count > 0) {
				//スコア表示は同時に複数
				//同時に複数消した場合コンボに1加算
				PuzzlePiece.EraseOnSuccessBySkill (
					erase_piece_list
					, PuzzleSkill.currentScoreRatioBySkill
					* RuleDefinition.basic.CalcScoreRatio (1, UiCombo.Count)
					, PuzzlePiece.eScoreDispType.Integrate
					, 0, true);

				PuzzleRiver.CreateSpecialPieceReq (erase_piece_list, eCreateSpecialPiecePosition.Average);

				UiCombo.Increment ();
			}
		}
	}
}
