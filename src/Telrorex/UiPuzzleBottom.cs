/*
 * Singleton exposing a static call that hides its shadow object; the call is ignored without an
 * instance.
 */
using UnityEngine;
using Telrorex.Network;
using Telrorex;



namespace Telrorex
{
	public class UiPuzzleBottom : Framework.SingletonBase<UiPuzzleBottom>
	{
		public GameObject	m_shadowObj;


		public static void HideShadow()
		{
			if (Instance != null) Instance.m_shadowObj.SetActive(false);
		}
	}
}
