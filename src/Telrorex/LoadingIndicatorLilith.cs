/*
 * Adds a tips mode to the loading indicator. In tips mode, each fade-in shows a localized title
 * and message picked by a random tip key. A mode change is not applied at once: a coroutine waits
 * until the collider is disabled, then records the mode and swaps in that mode's root animator
 * controller. fadeIn reads the applied mode, so a change only affects fade-ins after it lands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;
using static Telrorex.Util;

namespace Telrorex {
	public class LoadingIndicatorLilith : LoadingIndicator {
		// ==============================
		// serialize members
		// ==============================
		[Header("- LoadingIndicatorLilith")]
		[ArrayEnumLabel(typeof(eMode))]
		public UiAnimatorController[] m_rootAnimatorControllerArray;
		
		[Space(8)]
		public UILabel m_tipsTitleLabel;
		public UILabel m_tipsMessageLabel;

		[Space(8)]
		public string m_tipsTitleKeyFormat;
		public string m_tipsMessageKeyFormat;
		public int[] m_tipsKeyArray;

		// ==============================
		// enum, constant
		// ==============================
		public enum eMode {
			Normal,
			Tips,
		}

		// ==============================
		// member
		// ==============================
		private no_reappearance_random_t<int> m_randomTipsKey = new no_reappearance_random_t<int>();
		private eMode m_mode = eMode.Normal;

		protected override void OnSingletonAwake() {
			base.OnSingletonAwake();

			m_tipsTitleLabel.text = string.Empty;
			m_tipsMessageLabel.text = string.Empty;

			m_randomTipsKey.initialize(m_tipsKeyArray);

			set_mode(eMode.Normal);
		}

		public static void SetMode(eMode in_mode) {
			if(SingletonBase<LoadingIndicator>.Instance != null)
				((LoadingIndicatorLilith)SingletonBase<LoadingIndicator>.Instance).set_mode(in_mode);
		}

		protected override void fadeIn() {
			if(m_mode == eMode.Tips) {
				var key = m_randomTipsKey.value;
				// The key fills both format strings, e.g. a format "TIP_TITLE_{0}" with key 7
				// gives "TIP_TITLE_7".
				var title_key = string.Format(m_tipsTitleKeyFormat, key);
				var message_key = string.Format(m_tipsMessageKeyFormat, key);

				m_tipsTitleLabel.text = LocalizationManager.Get(title_key);
				m_tipsMessageLabel.text = LocalizationManager.Get(message_key);

				// When maxIndex reaches zero, the picker is refilled from the full key array minus
				// the key just shown. For example, keys {1,2,3} after showing 2 refill with {1,3}.
				// List.Remove drops only the first match.
				if(m_randomTipsKey.maxIndex == 0) {
					var list = new List<int>(m_tipsKeyArray);
					list.Remove(key);
					m_randomTipsKey.initialize(list.ToArray());
				}
			}

			base.fadeIn();
		}

		private void set_mode(eMode in_mode) {
			// This compares against the applied mode, not a pending one. While a change to Tips is
			// still waiting, SetMode(Normal) returns here and the Tips change still lands.
			if(in_mode != m_mode) {
				StopAllCoroutines();
				StartCoroutine(coroutine_set_mode(in_mode));
			}
		}

		private IEnumerator coroutine_set_mode(eMode in_mode) {
			while(_collider.enabled) {
				yield return null;
			}

			m_mode = in_mode;

			// Indexed by the enum value, so the array needs entry 0 for Normal and entry 1 for
			// Tips.
			_rootAnimatorController = m_rootAnimatorControllerArray[(int)in_mode];
		}

		private void set_tips(string in_message) {
			m_tipsMessageLabel.text = in_message;
		}
	}
}
