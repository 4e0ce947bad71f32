/*
 * Plays sound effects chosen by a count when pieces stick or match. The static SE helpers forward
 * to the singleton only when an instance exists. Each private method clamps the count into its
 * index array, reads the stored number, formats it into the id pattern and passes the resulting id
 * string to SeManagerBase.Play.
 */
using UnityEngine;

using Framework;
using Telrorex.sound;

namespace Telrorex
{
	public class PuzzleSound : SingletonBase<PuzzleSound> {

		public class SE {
			public static void PlayStickCount(int in_count) {
				if (PuzzleSound.Instance != null) {
					PuzzleSound.Instance.se_play_stick_count(in_count);
				}
			}
			public static void PlayMatchCount(int in_count) {
				if (PuzzleSound.Instance != null) {
					PuzzleSound.Instance.se_play_match_count(in_count);
				}
			}
		}

		public string m_seIdStickFormat;
		public string m_seIdMatchFormat;
		public int[] m_seIdStickCountIndexArray;
		public int[] m_seIdMatchCountIndexArray;

		private void se_play_stick_count(int in_count) {
			// A negative count maps to the first entry and a count past the end maps to the last.
			// For example, with a 5-entry array, count 9 reads index 4.
			int index = Mathf.Clamp(in_count, 0, m_seIdStickCountIndexArray.Length - 1);
			int add_count = m_seIdStickCountIndexArray[index];
			string name = string.Format(m_seIdStickFormat, add_count);
			SeManagerBase.Play(name);
		}
		private void se_play_match_count(int in_count) {
			int index = Mathf.Clamp(in_count, 0, m_seIdMatchCountIndexArray.Length - 1);
			int add_count = m_seIdMatchCountIndexArray[index];
			string name = string.Format(m_seIdMatchFormat, add_count);
			SeManagerBase.Play(name);
		}

	}
}
