/*
 * Opens and closes a curtain animation and ties the pause menu button's collider to it. Open and
 * Close do nothing when there is no instance or the curtain is already in that state. Each resets
 * the opposite animator trigger before setting its own. Opening starts a coroutine that enables
 * the pause button collider once the looping open state is reached. Closing stops that coroutine
 * and disables the collider at once.
 */
using UnityEngine;
using System.Collections;

namespace Telrorex
{
	public class TitleCurtain : Framework.SingletonBase<TitleCurtain>
	{
		public Animator m_animator;

		private bool m_isOpen = false;
		public static bool isOpen
		{
			get { return ( Instance != null ) ? Instance.m_isOpen : false; }
		}

		public static bool isOpenAll
		{
			get{ return ( Instance != null ) ? Instance.is_open_all : false; }
		}
		public static bool isCloseAll
		{
			get{ return ( Instance != null ) ? Instance.is_close_all : false; }
		}

		bool is_open_all { get { return check_current_animator("tutorial_open_lp"); } }
		bool is_close_all { get { return check_current_animator("tutorial_close_lp"); } }

		public static void Open()
		{
			if( Instance != null )
			{
				Instance.open();
			}
		}

		public static void Close()
		{
			if( Instance != null )
			{
				Instance.close();
			}
		}

		void open()
		{
			if( !m_isOpen )
			{
				// Resetting the other trigger keeps a close that is still pending from firing
				// after this open.
				m_animator.ResetTrigger( "close" );
				m_animator.SetTrigger( "open" );
				if( Framework.SingletonBase<UiPauseMenuButton>.Instance != null )
				{
					StartCoroutine( routine_pause_menu_button_set_active() );
				}
				m_isOpen = true;
			}
		}

		void close()
		{
			if( m_isOpen )
			{
				m_animator.ResetTrigger( "open" );
				m_animator.SetTrigger( "close" );
				if( Framework.SingletonBase<UiPauseMenuButton>.Instance != null )
				{
					StopAllCoroutines();
					UiPauseMenuButton.SetColliderDisable( UiPauseMenuButton.eColliderEnabledMask.TitleCurtain, true );
				}
				m_isOpen = false;
			}
		}

		IEnumerator routine_pause_menu_button_set_active()
		{
			while( !is_open_all )
			{
				yield return null;
			}
			if( m_isOpen )
			{
				UiPauseMenuButton.SetColliderDisable( UiPauseMenuButton.eColliderEnabledMask.TitleCurtain, false );
			}
		}

		bool check_current_animator( string in_animName )
		{
			// Only animator layer 0 is checked.
			return m_animator.GetCurrentAnimatorStateInfo(0).IsName( in_animName );
		}
	}
}
