/*
 * Holds a kompeito's UISprite reference; its Unity callbacks are empty.
 */
using UnityEngine;

using Framework;

namespace Telrorex
{
	public class Skill006_Kompeito : MonoBehaviour {

		public UISprite m_sprite;

		void Awake() {
		}

		void Start() {
		}

		void Update() {
		}

		void OnDestroy() {
		}
	}
}
