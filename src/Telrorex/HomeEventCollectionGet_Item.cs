/*
 * Drives one box's Animator with triggers: appear, then an extra special-appear for special boxes,
 * then open. ShowBoxReq and OpenReq also play sound effects. OpenImm sets every needed trigger in
 * one call and plays no sound.
 */
using UnityEngine;
using Framework;

namespace Telrorex
{
	public class HomeEventCollectionGet_Item : MonoBehaviour
	{
		public Animator m_animator;
		public Transform m_attachNode;

		//! 箱を表示する
		public void ShowBoxReq(bool in_isSpecial)
		{
			appear_req();

			//特殊箱なら
			if( in_isSpecial ){
				sp_appear_req();
				CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.result_treasure_box_add );
			}
		}

		//! 箱を開く
		public void OpenReq()
		{
			open_req();
			CriSeManager<sound.eSE_ID>.Play( sound.eSE_ID.result_treasure_box_open );
		}

		// 即完了
		public void OpenImm(bool in_isSpecial)
		{
			appear_req();

			//特殊箱なら
			if( in_isSpecial ){
				sp_appear_req();
			}

			// Triggers set in the same frame stay set until the animator uses them.
			open_req();
		}

		//! 箱を表示する
		private void appear_req()
		{
			m_animator.SetTrigger("AppearReq");
		}

		//! 特別な箱を表示する
		private void sp_appear_req()
		{
			m_animator.SetTrigger("SPAppearReq");
		}

		//! 箱を開く
		private void open_req()
		{
			m_animator.SetTrigger("OpenReq");
		}

	}
}
