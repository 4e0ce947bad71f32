/*
 * Drives a curtain animation over the puzzle through a static facade, where each static call
 * forwards to a private method on the singleton instance. Open, OpenImm and Close fire one of
 * three mutually exclusive triggers on the local Animator and, when Start created one, on a
 * UiCurtain. Closing while open hides the score, match display and combo UI under the middle panel
 * by zeroing their UIRect alphas and remembering the old values. The next open or immediate open
 * restores those alphas and empties the list. isOpenAll reports whether the base animator layer is
 * in the "open_lp" state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex
{
	public class PuzzleCurtain : Framework.SingletonBase<PuzzleCurtain>
	{
		public Animator m_animator;

		/// <summary>
		/// Set by open and open_imm and cleared by close; close captures and hides the rects only
		/// while this is true.
		/// </summary>
		private bool m_isOpen;

		public static bool isOpen
		{
			get { return Framework.SingletonBase<PuzzleCurtain>.Instance.m_isOpen; }
		}

		/// <summary>
		/// Stays null when no PuzzleContainer existed at Start; the instance methods check for that
		/// before using it.
		/// </summary>
		private UiCurtain m_uiCurtain;

		private struct rect_data_t
		{
			public UIRect m_rect;
			public float m_alpha;
		}
		/// <summary>
		/// Rects hidden by close, each with the alpha it had at that moment; the next open or
		/// open_imm writes the alphas back and clears the list.
		/// </summary>
		private List<rect_data_t> m_invisibleRectList = new List<rect_data_t>();

		/// <summary>
		/// The curtain's UI part is created in the middle UI panel, and only when a PuzzleContainer
		/// instance exists.
		/// </summary>
		private void Start()
		{
			if(PuzzleContainer.Instance != null)
			{
				GameObject obj = PuzzleContainer.Create( PuzzleContainer.ePrefab.UiCurtain, Framework.UiManager.ePanel.Middle );
				m_uiCurtain = obj.GetComponent<UiCurtain>();
			}
		}

		private void Update()
		{
		}

		public static void SetTitleLabel( string in_str )
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.set_title_label( in_str );
		}

		public static void Open()
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.open();
		}

		public static void OpenImm()
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.open_imm();
		}

		public static void Close()
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.close();
		}


		public static void SetFever( bool in_onoff )
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.set_fever(in_onoff);
		}


		public static void HideStoryBoard()
		{
			// Unlike the other calls, this dereferences m_uiCurtain directly, so it needs the
			// UiCurtain created in Start.
			Framework.SingletonBase<PuzzleCurtain>.Instance.m_uiCurtain.m_storyBoardObj.SetActive(false);
		}

		public static void Show()
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.set_active(true);
		}
		public static void Hide()
		{
			Framework.SingletonBase<PuzzleCurtain>.Instance.set_active(false);
		}

		public static bool isOpenAll
		{
			get { return Framework.SingletonBase<PuzzleCurtain>.Instance.is_open_all; }
		}
		private	bool is_open_all
		{
			get
			{
				// True only while layer 0's current state is named open_lp, so it stays false
				// while the opening animation is still playing.
				return check_current_animator("open_lp");
			}
		}
		private void set_title_label( string in_str )
		{
			if(m_uiCurtain != null)
			{
				m_uiCurtain.m_storyTitleLabel.text = in_str;
			}
		}
		private void open()
		{
			// The other two triggers are reset first so that a trigger left over from an earlier
			// call cannot fire after this one.
			m_animator.ResetTrigger( "close" );
			m_animator.ResetTrigger( "openImm" );
			m_animator.SetTrigger( "open" );
			if(m_uiCurtain != null)
			{
				m_uiCurtain.ResetTrigger( "out" );
				m_uiCurtain.ResetTrigger( "openImm" );
				m_uiCurtain.SetTrigger( "in" );
			}
			// Restores the alphas saved by the last close, so UI hidden by the curtain shows again
			// as the curtain opens.
			if( m_invisibleRectList.Count > 0 )
			{
				m_invisibleRectList.ForEach(
					delegate( rect_data_t alpha_data )
					{
						alpha_data.m_rect.alpha = alpha_data.m_alpha;
					}
				);
				m_invisibleRectList.Clear();
			}
			m_isOpen = true;
		}

		private void open_imm()
		{
			m_animator.ResetTrigger( "close" );
			m_animator.ResetTrigger( "open" );
			m_animator.SetTrigger( "openImm" );
			if(m_uiCurtain != null)
			{
				m_uiCurtain.ResetTrigger( "out" );
				m_uiCurtain.ResetTrigger( "in" );
				m_uiCurtain.SetTrigger( "openImm" );
			}
			if( m_invisibleRectList.Count > 0 )
			{
				m_invisibleRectList.ForEach(
					delegate( rect_data_t alpha_data )
					{
						alpha_data.m_rect.alpha = alpha_data.m_alpha;
					}
				);
				m_invisibleRectList.Clear();
			}
			m_isOpen = true;
		}

		private void close()
		{
			m_animator.ResetTrigger( "open" );
			m_animator.ResetTrigger( "openImm" );
			m_animator.SetTrigger( "close" );

			if(m_uiCurtain != null)
			{
				m_uiCurtain.ResetTrigger( "in" );
				m_uiCurtain.ResetTrigger( "openImm" );
				m_uiCurtain.SetTrigger( "out" );
			}

			// Hiding happens only on a close that follows an open, so a second close in a row
			// records nothing.
			if( m_isOpen )
			{
				Transform tf = Framework.SingletonBase<Framework.UiManager>.Instance.GetPanel( Framework.UiManager.ePanel.Middle ).transform;
				List<GameObject> game_obj_list = new List<GameObject>();
				Array.ForEach<PieceScore>(
					tf.GetComponentsInChildren<PieceScore>(),
					delegate( PieceScore script )
					{
						game_obj_list.Add( script.gameObject );
					}
				);
				Array.ForEach<UiMatchDisplay>(
					tf.GetComponentsInChildren<UiMatchDisplay>(),
					delegate( UiMatchDisplay script )
					{
						game_obj_list.Add( script.gameObject );
					}
				);
				Array.ForEach<UiCombo>(
					tf.GetComponentsInChildren<UiCombo>(),
					delegate( UiCombo script )
					{
						game_obj_list.Add( script.gameObject );
					}
				);
				foreach( var game_obj in game_obj_list )
				{
					UIRect[] rect_array = game_obj.GetComponentsInChildren<UIRect>();
					foreach(var rect in rect_array)
					{
						// Rects already at zero alpha are skipped, so opening never reveals
						// something that was hidden before the close; a rect at 0.6 is stored as
						// 0.6, set to 0, and set back to 0.6 on open.
						if( rect.alpha > 0.0f )
						{
							m_invisibleRectList.Add(
								new rect_data_t() { m_rect = rect, m_alpha = rect.alpha }
							);
							rect.alpha = 0.0f;
						}
					}
				}
			}

			m_isOpen = false;
		}

		private void set_fever( bool in_onoff )
		{
			// The fever flag is a bool parameter rather than a trigger, so it stays set on both
			// animators until it is cleared.
			m_animator.SetBool( "fever", in_onoff );
			if(m_uiCurtain != null)
			{
				m_uiCurtain.SetBool( "fever", in_onoff );
			}
		}

		private void set_active( bool in_onoff )
		{
			// The curtain object and its UI part are shown or hidden together.
			gameObject.SetActive( in_onoff );
			if(m_uiCurtain != null)
			{
				m_uiCurtain.gameObject.SetActive( in_onoff );
			}
		}

		private bool check_current_animator( string in_animName )
		{
			return m_animator.GetCurrentAnimatorStateInfo(0).IsName( in_animName );
		}
	}
}
