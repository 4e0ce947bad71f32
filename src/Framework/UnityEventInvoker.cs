/*
 * Lets a caller fire a UnityEvent, set up in the Inspector, with one method call.
 */
using UnityEngine;

namespace Framework {
public class UnityEventInvoker : MonoBehaviour {
	public UnityEngine.Events.UnityEvent _unityEvent;

	public void InvokeEvent() {
		_unityEvent.Invoke();
	}
}

}
