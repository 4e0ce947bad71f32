/*
 * Holds only the radius anchor reference for the periphery erase effect.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	周辺のコマを消す
	 */
	public class SkillErasePeripheryPiece : MonoBehaviour {
		[SerializeField] public Transform	m_radiusAnchor;			//!< radiusAnchorのTransformへの参照
	}
}
