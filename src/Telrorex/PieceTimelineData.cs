/*
 * Asset holding one piece timeline's elements and its scroll length.
 */
using UnityEngine;

namespace Telrorex
{
	// ピースの出現パターン 1本分
	public class PieceTimelineData : ScriptableObject
	{
		public PieceTimeline.Element[]	m_elementArray;
		public float					m_length;	// タイムラインの長さ（流れる距離）
	}
}
