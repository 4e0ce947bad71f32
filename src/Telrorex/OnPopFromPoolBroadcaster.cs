using UnityEngine;
using Framework;

namespace Telrorex {
	public class OnPopFromPoolBroadcaster : MonoBehaviour {
		// Use this for initialization
		void Awake () {
		}
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		void OnDestroy() {
		}

		/// <summary>
		/// Forwards the pool pop message to every direct child. Each child's BroadcastMessage also
		/// reaches its descendants. Children with no handler raise no error.
		/// </summary>
		void OnPopFromPool() {
			for(int i=0; i<transform.childCount; ++i) {
				var child_obj = transform.GetChild(i).gameObject;
				child_obj.BroadcastMessage(PoolManager.onPopMsgFuncName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
