/*
 * Keeps at most one pooled match-count display under m_root. Each Show returns the previous
 * display to the pool if it is still active, takes a new one, sets its number, and gives it a
 * one-second self-destruct timer.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class UiFixedMatchDisplay : SingletonBase<UiFixedMatchDisplay>
	{
		public Transform m_root;
		GameObject m_matchDisplayObj;

		void Start()
		{
		}

		void Update()
		{
		}

		public static void Show(int in_matchCount)
		{
			Instance.show(in_matchCount);
		}

		void show(int in_matchCount)
		{
			if (m_matchDisplayObj != null)
			{
				// The previous display may already have self-destructed within its second, so it
				// is pushed back only while still active.
				if(PoolManager.IsActive(m_matchDisplayObj))
				{
					PoolManager.PushInstance(m_matchDisplayObj);
				}
				m_matchDisplayObj = null;
			}

			m_matchDisplayObj = PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.UiMatchDisplay, PoolManager.ePOOL_TYPE.NGUI, UiManager.ePanel.Middle);
			// Passing false keeps the prefab's local position, rotation and scale under m_root.
			m_matchDisplayObj.transform.SetParent(m_root, false);

			var matchDisp = m_matchDisplayObj.GetComponent<UiMatchDisplay>();
			matchDisp.number = in_matchCount;

			var selfDestruction = m_matchDisplayObj.GetComponent<Framework.SelfDestructionBase>();
			selfDestruction.timer = 1.0f;
		}
	}
}
