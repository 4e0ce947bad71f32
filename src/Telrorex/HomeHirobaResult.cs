/*
 * Copies hirobaPlayResult.text from HomeResultManager into its message label while preparing, then
 * marks itself prepared.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeHirobaResult : UiWindow {
		[SerializeField]
		private UILabel m_message;

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			m_message.text = HomeResultManager.Instance.hirobaPlayResult.text;
			selfPrepared = true;
		}
	}
}
