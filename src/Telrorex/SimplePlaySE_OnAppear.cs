/*
 * Plays its sound effect once, the first frame UiPosition.MoveLimit.IsContact returns true for
 * this position and m_radius. It checks only while a UiPosition singleton exists. Popping the
 * object from the pool re-arms it.
 */
using UnityEngine;
using Framework;
//using Util;

namespace Telrorex {
	public class SimplePlaySE_OnAppear : MonoBehaviour {
		public string m_seIdName;
		public float m_radius;

		private bool m_isPlayed;
		
		// Update is called once per frame
		void Update () {
			if(m_isPlayed == false) {
				if(SingletonBase<UiPosition>.Instance != null) {
					var contact = UiPosition.MoveLimit.IsContact(transform.position, m_radius);
					if(contact == true) {
						SeManagerBase.Play(m_seIdName);
						m_isPlayed = true;
					}
				}
			}
		}

		void OnPopFromPool() {
			m_isPlayed = false;
		}
	}
}
