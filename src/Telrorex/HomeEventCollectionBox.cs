/*
 * Holds an Inspector-set array of attach-point transforms; its lifecycle methods are empty.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventCollectionBox : MonoBehaviour
	{
		public Transform[] m_attachNodeArray;

		private void Awake(){}
		private void Start(){}
		private void Update(){}
		private void OnDestroy(){}
	}
}
