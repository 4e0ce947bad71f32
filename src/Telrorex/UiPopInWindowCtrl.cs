/*
 * Opens and closes a window by setting the Animator's "in" or "out" trigger, resetting the
 * opposite one first.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiPopInWindowCtrl : MonoBehaviour
	{
		public Animator m_animator;

		public void Open()
		{
			m_animator.ResetTrigger("out");
			m_animator.SetTrigger("in");
		}

		public void Close()
		{
			m_animator.ResetTrigger("in");
			m_animator.SetTrigger("out");
		}
	}
}
