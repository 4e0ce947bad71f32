/*
 * Waits _time seconds after being enabled, then pushes its GameObject back through PoolManager and
 * calls CallDestroyComponent on itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework.Extension;

namespace Framework {

public class PoolAfterDelay : MonoBehaviour {
	public float _time = 1.0f;
	
	void OnEnable()
	{
		StartCoroutine(Pool());
	}
	
	IEnumerator Pool()
	{
		yield return new WaitForSeconds(_time);
		PoolManager.PushInstance(this.gameObject);
		this.CallDestroyComponent();
	}
}
}
