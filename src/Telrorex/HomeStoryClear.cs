/*
 * Shows the fairy tale and character names taken from the result's review stage info.
 */
using UnityEngine;
using System.Collections;

namespace Telrorex {
	public class HomeStoryClear : UiWindow {
		#region INSPECTOR
		[SerializeField] UILabel _labelFairyTale   = null;
		[SerializeField] UILabel _labelCharacter   = null;
		#endregion //INSPECTOR

		protected override void UiAwake() {
			base.UiAwake();
		}

		protected override void onStartPreparing() {
			StartCoroutine( co_Prepare() );
		}

		protected override void UiStart() {
			var _reviewStageInfo = Framework.SingletonBase<HomeResultManager>.Instance.reviewStageInfo;
			_labelFairyTale  .text = _reviewStageInfo.fairytale_name;
			_labelCharacter  .text = _reviewStageInfo.character_name;
		}

		private IEnumerator co_Prepare() {
			// Polls once per frame until both singletons exist, and only then sets selfPrepared.
			// The window is therefore not reported prepared before HomeResultManager can be read.
			while( Framework.SingletonBase<HomeStatics>.Instance == null || Framework.SingletonBase<HomeResultManager>.Instance == null ) {
				yield return null;
			}

			selfPrepared = true;
		}
	}
}
