/*
 * Plays one sound effect, optionally after m_delay seconds. Non-pooled objects play on Start;
 * pooled ones play on each OnPopFromPool message instead. An empty id plays nothing, and a delay
 * of zero or less plays immediately.
 */
using System.Collections;
using UnityEngine;
using Framework;

namespace Telrorex {
	public class SimplePlaySE : MonoBehaviour {
		// ==============================
		// serialize members
		// ==============================
		public string m_seIdName;
		public float m_delay;
		public bool m_isPool;

		// Use this for initialization
		void Awake () {

		}
		// Use this for initialization
		void Start () {
			if (!m_isPool) {
				StartCoroutine(routine_play_se());
			}
		}


		void OnPopFromPool() {
			if (m_isPool) {
				StartCoroutine(routine_play_se());
			}
		}

		private IEnumerator routine_play_se() {
			if(string.IsNullOrEmpty(m_seIdName) != true) {
				if(m_delay > 0) {
					yield return new WaitForSeconds(m_delay);
				}

				SeManagerBase.Play(m_seIdName);
			}
		}
	}
}
