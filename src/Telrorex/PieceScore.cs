/*
 * Spawns a pooled floating score label, in either a normal or a fever style, at a given world
 * position or just above a puzzle piece. Every overload ends in create_common, which takes a
 * pooled object on the middle NGUI panel, moves it to the position and writes the score into its
 * number label.
 */
using UnityEngine;

namespace Telrorex
{
	public class PieceScore : MonoBehaviour
    {
        public UILabel m_number;

        // 通常
        public static GameObject CreateNormal(PuzzlePiece in_piece, int in_score)
        {
            // Raising the point by the piece radius places the label at the piece's top edge.
            return CreateNormal(in_piece.transform.position + new Vector3(0.0f, in_piece.radius , 0.0f)
                                  , in_score);
        }
        public static GameObject CreateNormal(Vector3 in_position, int in_score)
        {
            return create_common(PuzzleContainer.ePrefab.UiPieceScore, in_position, in_score);
        }

        // FEVER TIME
        public static GameObject CreateFever(PuzzlePiece in_piece, int in_score)
        {
            return CreateFever(in_piece.transform.position + new Vector3(0.0f, in_piece.radius, 0.0f)
                                 , in_score);
        }
        public static GameObject CreateFever(Vector3 in_position, int in_score)
        {
            return create_common(PuzzleContainer.ePrefab.UiPieceScoreFever, in_position, in_score);
        }

        public static GameObject create_common(PuzzleContainer.ePrefab in_prefab, Vector3 in_position, int in_score)
        {
            GameObject ps_obj                    = PuzzleContainer.CreateByPool(in_prefab, Framework.PoolManager.ePOOL_TYPE.NGUI,
																				Framework.UiManager.ePanel.Middle);
                                 ps_obj.transform.position  = in_position;
            PieceScore ps                       = ps_obj.GetComponent<PieceScore>();
            // Plain ToString adds no separators: 1200 shows as "1200".
            ps.m_number.text                    = in_score.ToString();

            // The object is returned so the caller can adjust it further.
            return ps_obj;
        }
    }
}
