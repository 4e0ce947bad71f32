/*
 * A tutorial balloon that steps through localization keys. Each tap, while unlocked and open,
 * shows the next key's text, and a tap on the last key answers Yes unless isKeepOpening is set.
 * Lock and Unlock let outside code freeze tapping at a chosen key.
 */
using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex
{
	// チュートリアルの吹き出し. タップでメッセージを送り, 最後まで読んだら「はい」で閉じる.
	public class DialogTutorialHooBalloon : UiDialog
	{
		public enum ePosition
		{
			Middle,
			Low,
		}

		[Header("- DialogTutorialHooBalloon")]
		public Transform m_balloonRoot;
		[ArrayEnumLabel(typeof(ePosition))]
		public Vector3[] m_positionArray;
		[Space(8)]
		public GameObject m_arrowObj;

		private string[] m_keyArray = new string[0];
		private int m_keyIndex = 0;

		// 最後のメッセージでも閉じない(外から閉じる).
		public bool isKeepOpening { get; set; }
		// ロック中はタップで送らない.
		public bool isLock { get; set; }

		public bool isShowArrow
		{
			set { m_arrowObj.SetActive(value); }
		}

		public string currentKey
		{
			// Returns null once the index is past the array, e.g. for an empty key array.
			get { return m_keyIndex < m_keyArray.Length ? m_keyArray[m_keyIndex] : null; }
		}

		public void InitPosition(ePosition in_position)
		{
			// Indexed by the enum value, so the array needs one entry per ePosition.
			m_balloonRoot.localPosition = m_positionArray[(int)in_position];
		}

		public void InitLocalizationKey(string[] in_keyArray)
		{
			m_keyArray = in_keyArray;
			// The text of the first key is not set here. OnClick shows only keys from index 1 on.
			m_keyIndex = 0;
		}

		// 吹き出しのタップ.
		public void OnClick()
		{
			if (isLock || !Opened) { return; }

			if (m_keyIndex + 1 < m_keyArray.Length)
			{
				m_keyIndex++;
				message = LocalizationManager.Get(m_keyArray[m_keyIndex]);
			}
			else if (!isKeepOpening)
			{
				OnSelectYes();
			}
		}

		// 指定のキーまで進んだらロック.
		public static IEnumerator Lock(UiDialogHandle in_handle, string in_key)
		{
			var dialog = in_handle.Instance as DialogTutorialHooBalloon;
			// The loop also ends when the handle stops waiting for a response, and isLock is set
			// in that case too.
			while (in_handle.IsWaitingForResponse && dialog.currentKey != in_key)
			{
				yield return null;
			}
			dialog.isLock = true;
		}

		public static void Unlock(UiDialogHandle in_handle)
		{
			var dialog = in_handle.Instance as DialogTutorialHooBalloon;
			dialog.isLock = false;
		}
	}
}
