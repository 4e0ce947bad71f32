/*
 * Base for NGUI helpers. Component caches GetComponent<T> on first use, and the static UiInstance
 * list is separate for each T.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework {
// NGUIコンポーネントの補助の基底.
public class UiHelper<T> : MonoBehaviour where T : Component {

	// 生成中のインスタンス.
	protected static List<UiHelper<T>> UiInstance = new List<UiHelper<T>>();

	private T _component;
	public T Component{
		get{
			if(_component == null){
				_component = GetComponent<T>();
			}
			return _component;
		}
	}
}
}
