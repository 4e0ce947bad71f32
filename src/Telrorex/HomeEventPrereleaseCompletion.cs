/*
 * Shows the window for a cleared pre-release event round. The result is read from
 * HomeResultManager when preparation starts. The clear message is filled with the localized round
 * name, and the next button is hidden once the event is complete. A cracker effect is added after
 * preparation.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventPrereleaseCompletion : UiWindow
	{
		[Header("- HomeEventPrereleaseCompletion")]
		public UILabel m_labelClear;
		public GameObject m_objNext;
		Network.PreReleaseEventResult m_eventResult = null;
		Network.GameDef.ePRE_RELEASE_EVENT_ROUND round { get { return ((Network.GameDef.ePRE_RELEASE_EVENT_ROUND)m_eventResult.round); } }
		/// <summary>
		/// False when event_base is null.
		/// </summary>
		bool isComplete { get { return (m_eventResult.event_base != null) ? (m_eventResult.event_base.is_complete != 0) : false; } }
		protected override void UiAwake()
		{
			base.UiAwake();
			m_labelClear.text = string.Empty;
		}

		protected override void onStartPreparing()
		{
			m_eventResult = SingletonBase<HomeResultManager>.Instance.prereleaseEventResult;
			StartCoroutine(routine_prepare());
		}

		protected override void onPrepared()
		{
			HomeContainer.CreateCracker(this.rootAnimatorController.transform, base.gameObject);
		}

		System.Collections.IEnumerator routine_prepare()
		{
			m_labelClear.text = string.Format(LocalizationManager.Get("EVENT_PRERELEASE_COMPLETION_MSG_CLEAR"), Constants.Event.Prerelase.GetLocalizedMessage(round));
			m_objNext.SetActive(!isComplete);
			// Wait one frame before reporting the window as prepared.
			yield return null;
			selfPrepared = true;
		}
	}
}
