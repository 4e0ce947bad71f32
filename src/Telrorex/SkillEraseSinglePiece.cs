/*
 * Forwards the target piece to its animation event, which erases that piece when the animation
 * reaches the event.
 */
using UnityEngine;

namespace Telrorex {
	/**
	 * @brief	コマ１個だけを消す
	 */
	public class SkillEraseSinglePiece : MonoBehaviour {
		[SerializeField]
		SkillEraseSinglePiece_AnimEvent m_skillEraseSinglePiece_AnimEvent;	//!< スキルの発動で使うanimEvent
		public PuzzlePiece piece {
			// This property is write-only and stores the piece on the animation event, so that
			// reference must be assigned in the inspector.
			set { m_skillEraseSinglePiece_AnimEvent.piece = value; }
		}

		//============================================================================================
		void Awake() { }

		//============================================================================================
		void Start() { }

		//============================================================================================
		void Update() {
		}
		void OnDestroy() { }
	}
}
