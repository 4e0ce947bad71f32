/*
 * Holds one float height for gacha list cells, set in the inspector.
 */
using UnityEngine;

namespace Telrorex
{
	// ガチャ一覧のセルの高さ(セルを縦に並べる間隔).
	public class HomeGachaCellSize : MonoBehaviour
	{
		public float height;
	}
}
