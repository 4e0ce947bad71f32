/*
 * A MonoBehaviour that holds a serialized UiManager reference; all of its lifecycle methods are
 * empty.
 */
using UnityEngine;

namespace Framework
{
	public class UiMonitor : MonoBehaviour
	{
		// ================ //
		[SerializeField]
		UiManager _uiManager;
		
		// ================ //
		void Awake()
		{
		}
		void Start()
		{
		}
		void Update()
		{
		}
		void OnDestroy()
		{
		}
	}
}
