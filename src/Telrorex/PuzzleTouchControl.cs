/*
 * Holds one touch or mouse sample as a phase, a finger id and a position, with reserved finger ids
 * at the top of the int range for mouse, magnet bomb, blocked and invalid input.
 */
using UnityEngine;

namespace Telrorex
{
	public class mouse_touch_t {

		public enum ePhase {
			Invalid,
			Began,
			Moved,
			Ended,
		}

		public static readonly int c_invalidFingerId = int.MaxValue;
		public static readonly int c_mouseFingerId = int.MaxValue - 1;
		public static readonly int c_magnetBombFingerId = int.MaxValue - 2;
		public static readonly int c_cannotTouchFingerId = int.MaxValue - 4;

		public ePhase	m_phase;
		public int		m_fingerId;
		public Vector2	m_position;
	}
}
