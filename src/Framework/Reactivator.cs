/*
 * Deactivates all targets first, then reactivates them all, which re-runs their enable callbacks.
 */
using UnityEngine;

namespace Framework {
	public class Reactivator : MonoBehaviour {
		public GameObject[] _targets;
		
		public void Do() {
			int count = _targets.Length;
			for(int i = 0; i < count; i++) {
				_targets[i].SetActive(false);
			}
			for(int i = 0; i < count; i++) {
				_targets[i].SetActive(true);
			}
		}
	}
}
