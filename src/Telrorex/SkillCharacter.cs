using UnityEngine;
using Framework;

namespace Telrorex {
	/// <summary>
	/// スキルキャラクター
	/// </summary>
	public class SkillCharacter : MonoBehaviour {
		// ****************************************************************
		// public editor
		// ----------------------------------------------------------------
		public UISprite[] m_charaSpriteArray;

		// ****************************************************************
		// function
		// ----------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy() {
		}

		// ----------------------------------------------------------------
		public void SetAtlas( string in_filename ) {
			// If the load fails or the object has no UIAtlas, this stays null. Every sprite then
			// gets a null atlas, which replaces the one it had before.
			UIAtlas	atlas = null;

			GameObject go = ResourceLoader.Load<GameObject>( in_filename );
			if( go != null ) {
				atlas = go.GetComponent<UIAtlas>();
			}
			// m_charaSpriteArray must be set in the editor. A null array throws here.
			foreach( UISprite sprite in m_charaSpriteArray ) {
				sprite.atlas = atlas;
			}
		}
	}
}
