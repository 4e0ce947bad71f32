/*
 * Plays a piece timeline asset against scrolled distance. Load copies the elements sorted by y and
 * resets progress. Each GetFirstSet or GetNextSet call then advances progress and returns copies
 * of the newly reached elements, placed relative to the appear line, with their kinds passed
 * through the replacement dictionaries. Each element is returned once, in y order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
	// PieceTimelineData を流れた距離に合わせて再生し、出現するピースを返す
	public class PieceTimelinePlayer
	{
		private PieceTimelineData				m_data = null;
		private List<PieceTimeline.Element>		m_elementList = new List<PieceTimeline.Element>();
		private int								m_index = 0;		// 次に出す要素
		private float							m_progress = 0f;	// 流れた距離

		/// <summary>
		/// True only when every element has been returned and progress has also passed the asset
		/// length, so the tail after the last element still plays out; with no data loaded it stays
		/// false.
		/// </summary>
		public bool isFinished
		{
			get { return m_data != null && m_index >= m_elementList.Count && m_progress >= m_data.m_length; }
		}

		public void Load(PieceTimelineData in_data)
		{
			m_data = in_data;
			m_elementList.Clear();
			if (in_data != null && in_data.m_elementArray != null)
			{
				m_elementList.AddRange(in_data.m_elementArray);
			}
			// The emit loop stops at the first element not yet reached, so it relies on this
			// ascending y order to return every reached element.
			m_elementList.Sort((lhs, rhs) => lhs.m_position.y.CompareTo(rhs.m_position.y));
			m_index = 0;
			m_progress = 0f;
		}

		// 出現位置から下へ 半画面 × in_screenRatio 分を並べる
		public List<PieceTimeline.Element> GetFirstSet(float in_screenRatio)
		{
			float span = (UiPosition.appearPosY - UiPosition.disapperPosY) * 0.5f * in_screenRatio;
			// The base is taken before progress grows. With appear y 10, disappear y -10 and ratio
			// 1, span is 10 and the base is 0, so elements at distances 0 to 10 fill the upper
			// half of the screen up to the appear line.
			return get_set(span, UiPosition.appearPosY - (m_progress + span), null);
		}

		// in_deltaPos 流れた分に出現するピース（この後 in_deltaPos 分流される）
		public List<PieceTimeline.Element> GetNextSet(float in_deltaPos, Dictionary<int, int>[] in_replaceKindDictArray)
		{
			return get_set(in_deltaPos, UiPosition.appearPosY - m_progress, in_replaceKindDictArray);
		}

		List<PieceTimeline.Element> get_set(float in_deltaPos, float in_baseY, Dictionary<int, int>[] in_replaceKindDictArray)
		{
			if (m_data == null)
			{
				return null;
			}

			m_progress += in_deltaPos;

			var result = new List<PieceTimeline.Element>();
			while (m_index < m_elementList.Count && m_elementList[m_index].m_position.y <= m_progress)
			{
				var src = m_elementList[m_index++];
				var element = new PieceTimeline.Element();
				element.m_kindId = replace_kind(src.m_kindId, in_replaceKindDictArray);
				element.m_size = src.m_size;
				element.m_position = new Vector3(src.m_position.x, in_baseY + src.m_position.y, 0f);
				result.Add(element);
			}
			return result;
		}

		// 不出現中の種類は差し替え先の種類で出す
		static int replace_kind(int in_kindId, Dictionary<int, int>[] in_replaceKindDictArray)
		{
			int kind = in_kindId;
			if (in_replaceKindDictArray != null)
			{
				// Dictionaries apply in array order, each to the kind the one before left, so 3→5
				// in the first and 5→8 in the second turn kind 3 into 8.
				foreach (var dict in in_replaceKindDictArray)
				{
					int replace;
					if (dict.TryGetValue(kind, out replace))
					{
						kind = replace;
					}
				}
			}
			return kind;
		}
	}
}
