/*
 * Declares the serializable timeline entry: one piece to spawn, given by kind ID, size and
 * position.
 */
using System;
using UnityEngine;

namespace Telrorex
{
	// ピースの出現パターン（タイムライン）の要素
	public static class PieceTimeline
	{
		// エディター（PieceTimelineSetting）だけが持つ設定。実行時は参照しない
		public enum eMappingType
		{
		}

		[Serializable]
		public class Element
		{
			public int				m_kindId;
			public PieceParam.eSize	m_size;
			public Vector3			m_position;	// x:ワールドX  y:タイムライン先頭からの距離
		}
	}
}
