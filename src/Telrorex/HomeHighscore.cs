/*
 * Holds the home screen's weekly high score in a static field so Set can run before any label
 * exists; Awake shows the stored value, and later Set calls update the live instance.
 */
using UnityEngine;

namespace Telrorex
{
	// ホームの週間ハイスコア表示.
	public class HomeHighscore : MonoBehaviour
	{
		public UILabel m_scoreLabel;

		private static HomeHighscore s_instance = null;
		private static long s_score = 0;

		public static void Set(long in_score)
		{
			s_score = in_score;
			if (s_instance != null) { s_instance.apply(); }
		}

		void Awake()
		{
			s_instance = this;
			apply();
		}

		void OnDestroy()
		{
			if (s_instance == this) { s_instance = null; }
		}

		private void apply()
		{
			m_scoreLabel.text = s_score.ToString("#,0");
		}
	}
}
