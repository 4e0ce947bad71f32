/*
 * Open button for the pause menu, whose collider is disabled while any reason bit is set in
 * m_colliderDisabledMask. TitleCurtain and PauseMenu set and clear their own bits independently.
 * Example: with both bits set, clearing PauseMenu still leaves the button disabled until
 * TitleCurtain is cleared too.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class UiPauseMenuButton : SingletonBase<UiPauseMenuButton> 
	{
		[System.Flags]
		public enum eColliderEnabledMask
		{
			TitleCurtain = (1 << 0),
			PauseMenu = (1 << 1),
		}

		[SerializeField]
		private UIButton m_button;
		eColliderEnabledMask m_colliderDisabledMask;

		protected override void OnSingletonAwake()
		{
		}

		protected override void OnSingletonDestroy()
		{
		}


		public void OnClick()
		{
			if(UiPauseMenu.Instance != null)
			{
				UiPauseMenu.Instance.OnClickOpenButton();
			}
		}

		public static void SetColliderDisable(eColliderEnabledMask in_mask, bool in_onoff)
		{
			if(Instance != null)
			{
				Instance.set_collider_disable(in_mask, in_onoff);
			}
		}

		void set_collider_disable(eColliderEnabledMask in_mask, bool in_onoff)
		{
			if(in_onoff)
			{
				m_colliderDisabledMask |= in_mask;
			}
			else
			{
				m_colliderDisabledMask &= ~in_mask;
			}

			// The collider is enabled only when no reason bit remains.
			Instance.m_button.GetComponent<Collider>().enabled = (m_colliderDisabledMask == 0);
		}
	}
}
