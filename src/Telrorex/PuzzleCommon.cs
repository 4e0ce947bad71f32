/*
 * Cleans up puzzle leftovers. It destroys the game object of each EfcMove found, then runs the
 * river finalizer and then the cut-scene finalizer.
 */
using System;
using UnityEngine;
using Telrorex.Network;

namespace Telrorex {
	public class PuzzleCommon : MonoBehaviour
	{
		public static void DoFinalization() {
			// efc_move
			Array.ForEach(FindObjectsOfType<EfcMove>(),
				(EfcMove efc_move) => {
					Destroy(efc_move.gameObject);
				}
			);

			// river
			PuzzleRiver.DoFinalization();

			// cut_scene_control
			PuzzleCutScene.DoFinalization();
		}
	}
}
