/*
 * Passes its OnClick message on to the inspector-assigned onClick event, ignoring a click raised
 * while that event's handlers are still running.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Telrorex
{
	public class PartySearchField : MonoBehaviour {
		/* MEMBER FIELDS
		---------------------------------------------------------------------*/
		public	UnityEvent	onClick;
		private	PartySearchField current = null;

		/* UNITY CALLBACKS
		---------------------------------------------------------------------*/
		void Awake() {}
		void Start() {}
		void Update() {}
		void OnDestroy() {}

		/* MEMBER FUNCTIONS
		---------------------------------------------------------------------*/
		private void OnClick() {
			// 1つしかonClickが発動されないように.
			if (current == null) {
				if (onClick != null) {
					current = this;
					onClick.Invoke();
					current = null;
				}
			}
		}
	}
}
