/*
 * Two options, with Average at 0 and RandomByList implicitly at 1.
 */
namespace Telrorex
{
	public enum eCreateSpecialPiecePosition
	{
		Average = 0,
		RandomByList,
	}
}
