/*
 * Sets the "flash" bool on an Animator, which is cleared every time the object is taken from the
 * pool.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiFeverShadow : MonoBehaviour
	{
		public Animator m_animator;

		public void SetFlash(bool in_onoff)
		{
			m_animator.SetBool("flash", in_onoff);
		}

		void OnPopFromPool()
		{
			SetFlash(false);
		}
	}
}
