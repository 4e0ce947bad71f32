/*
 * On Awake, sets the return label to the localized DIALOG_RETURN text. m_return must be assigned
 * in the inspector.
 */
using UnityEngine;
using Framework;

namespace Telrorex {
	public class WindowBase : MonoBehaviour {
		// ==============================
		// serialize members
		// ==============================
		[SerializeField] private UILabel m_return;
		
		void Awake() {
			// ラベルを設定する
			m_return.text = LocalizationManager.Get("DIALOG_RETURN");
		}
	}
}
