/*
 * Piece sizes and special piece kinds, with an extension method that looks up a special kind's
 * parameters in the rule definition.
 */
namespace Telrorex
{
	// ピースの定義値
	public static class PieceParam
	{
		// サイズ（RuleDefinition.piece.m_sizeParamArray の添字）
		public enum eSize
		{
			Micro,
			Small,
			Middle,
			Large,
			LargeLarge,
		}

		// 特殊ピースの種類（10000以上。サーバーの sp_list の値）
		public enum eSpecialKindID
		{
			TimePlus = 10001,
			/// <summary>
			/// Numbered on from TimePlus, so this is 10002 and Pinball is 10003.
			/// </summary>
			MagnetBomb,
			Pinball,
		}
	}

	public static class PieceParamExtentions
	{
		// 特殊ピースのパラメータ
		public static RuleDefinition.piece_t.special_kind_param_t SpecialKindParam(this PieceParam.eSpecialKindID in_specialKindID)
		{
			return RuleDefinition.piece.SpecialKindParam(in_specialKindID);
		}
	}
}
