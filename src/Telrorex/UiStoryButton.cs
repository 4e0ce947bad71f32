/*
 * Pauses the cut scene and opens a story dialog when the button is clicked, then resumes play once
 * the dialog closes.
 */
using UnityEngine;
using Framework;
using System.Collections;

namespace Telrorex
{
	public class UiStoryButton : MonoBehaviour
	{
		public UIButton m_button;

		public GameObject m_storyDialogPrefab;

		public void OnClick()
		{
			// The button's collider stays off until the dialog closes, which blocks repeat clicks.
			while (PauseManager.isPaused == false)
			{
				//演劇内できない処理の許可法
				m_button.GetComponent<Collider>().enabled = false;
				Util.Pause();
				PuzzleCutScene.Pause();
	
				//ダイヤログを出して、takeout待つ
				StartCoroutine(open_dialog());
			}
		}


		private IEnumerator open_dialog()
		{
			UiRuntimeOption option = new UiRuntimeOption();
			option.UntouchableWall.HideBackground = true;
			
			UiDialogHandle handle = UiManager.CreateDialog(m_storyDialogPrefab, UiManager.ePanel.MiddleHigh, false, null, option);
			yield return StartCoroutine(handle.WaitForClose());
			
			// Undoes OnClick's steps in reverse order once the dialog has closed.
			m_button.GetComponent<Collider>().enabled = true;
			PuzzleCutScene.Resume();
			Util.Unpause();
		}
	}
}
