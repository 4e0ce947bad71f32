/*
 * Tangent mode of one keyframe side; each value fits in two bits.
 */
namespace Framework.CurveExtended
{
	// Keyframe.m_TangentModeの左右2bitずつの値
	public enum TangentMode
	{
		Editable = 0,
		Smooth = 1,
		Linear = 2,
		Stepped = 3,
	}
}
