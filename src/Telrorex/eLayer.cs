/*
 * Physics 2D layer masks for the puzzle, each 1 shifted by its layer number, so Piece covers layer
 * 15.
 */
namespace Telrorex
{
	// パズルで使うレイヤのマスク(Physics2Dのlayer mask)
	[System.Flags]
	public enum eLayer
	{
		None = 0,
		SkillGauge = 1 << 8,
		Piece = 1 << 15,
		PieceTouch = 1 << 16,
		KeepCombo = 1 << 17,
	}
}
