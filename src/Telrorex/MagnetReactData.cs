/*
 * A value-type pair of ints, so assigning it copies both fields.
 */
namespace Telrorex
{
	public struct MagnetReactData
	{
		public int	m_idx0;
		public int	m_idx1;
	}
}
