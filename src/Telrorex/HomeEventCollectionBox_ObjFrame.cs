/*
 * Holds one Inspector-set root transform for an object; its lifecycle methods are empty.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventCollectionBox_ObjFrame : MonoBehaviour
	{
		public Transform m_objRoot;

		private void Awake(){}
		private void Start(){}
		private void Update(){}
		private void OnDestroy(){}
	}
}
