/*
 * Instantiates each configured prefab through UiManager under the given tag. Each goes under the
 * entry's parent, or under this object when none is set; entries without a prefab are skipped.
 */
using UnityEngine;
using System;

namespace Framework.Tools
{
	// UiWindowの準備完了時に子UIを生成する.
	public class UiInstantiator : MonoBehaviour
	{
		[Serializable]
		public class entry_t
		{
			public GameObject	prefab;
			public Transform	parent;
		}

		[SerializeField]
		entry_t[]	_entries = new entry_t[0];

		public void	Instantiate(string in_tag)
		{
			foreach( entry_t a in _entries )
			{
				if( a.prefab != null ){
					UiManager.Instance.Instantiate(a.prefab, in_tag, a.parent != null ? a.parent : transform);
				}
			}
		}
	}
}
